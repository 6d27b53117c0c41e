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
	}

	private void Update()
	{
	}

	public void OpenDoor()
	{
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
