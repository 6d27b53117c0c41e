using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public class GetBookBasement_IO : DraggableTaskPanel, IGamepadCursor
{
	protected override void Awake()
	{
	}

	protected override void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Unity calls this when a 2D trigger collider touches this object's 2D collider and at least
	/// one of the two has a Rigidbody2D.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collision)
	{
	}

	public void PickUpEvidence(GameObject obj)
	{
	}

	public void ReleaseEvidence()
	{
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	[SerializeField]
	private GameObject[] books;

	[SerializeField]
	private GameObject poofPrefab;

	[SerializeField]
	private AudioClip poofNoise;

	private DraggableTaskPanel.DraggableItem evidenceDraggable;

	private Vector2[] evidencePos;

	private GameObject draggingBook;
}
