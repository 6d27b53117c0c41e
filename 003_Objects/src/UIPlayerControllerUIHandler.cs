using UnityEngine;

/// <summary>The controller prompts of a part of the UI (the button hints shown while a controller is used).</summary>
public class UIPlayerControllerUIHandler : MonoBehaviour
{
	[SerializeField]
	private GameObject controllerUI;

	public bool IsControllerUIDisabled { get; private set; }

	/// <summary>Hides the prompts, whatever the controller in use.</summary>
	public void ForceDisableControllerUI()
	{
		IsControllerUIDisabled = true;
		if (controllerUI != null)
			controllerUI.SetActive(false);
	}
}
