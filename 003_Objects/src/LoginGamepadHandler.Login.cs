using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class LoginGamepadHandler
{
	/// <summary>The button the gamepad selected last on the start panel.</summary>
	public Button lastButton;

	public void SelectLastButton()
	{
		if (lastButton != null && EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(lastButton.gameObject);
	}
}
