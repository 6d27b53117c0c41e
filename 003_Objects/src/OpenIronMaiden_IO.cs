using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from TaskPanel rather than DraggableTaskPanel and has no gamepad cursor hooks.
/// </summary>
public class OpenIronMaiden_IO : TaskPanel
{
	protected override void OnEnable()
	{
		base.OnEnable();
		// The maiden stands shut; nothing has jumped out yet.
		closedDoor.SetActive(true);
		openDoor.SetActive(false);
		jumpscareBird.SetActive(false);
		frame.sprite = regularBg;
		timeSinceJumpscare = -1f;
	}

	private void Update()
	{
		// After the scare, an auto-completing maiden completes once its time has passed.
		if (timeSinceJumpscare < 0f)
			return;
		timeSinceJumpscare += Time.deltaTime;
		if (autoComplete && timeSinceJumpscare >= timeToAutoComplete)
		{
			timeSinceJumpscare = -1f;
			CompleteTask();
		}
	}

	/// <summary>The door opens on the bird's jump scare; without auto-completion the task completes at once.</summary>
	public void OpenDoor()
	{
		if (openDoor.activeSelf)
			return;
		closedDoor.SetActive(false);
		openDoor.SetActive(true);
		jumpscareBird.SetActive(true);
		frame.sprite = jumpscareScreen;
		sfx.Play("Jumpscare");
		timeSinceJumpscare = 0f;
		if (!autoComplete)
			CompleteTask();
	}

	[SerializeField]
	private GameObject openDoor;

	[SerializeField]
	private GameObject closedDoor;

	[SerializeField]
	private GameObject jumpscareBird;

	[SerializeField]
	private Sprite jumpscareScreen;

	[SerializeField]
	private Sprite regularBg;

	[SerializeField]
	private Image frame;

	[SerializeField]
	private SfxGroup sfx;

	[Space]
	[SerializeField]
	private bool autoComplete;

	[SerializeField]
	private float timeToAutoComplete;

	private float timeSinceJumpscare;
}
