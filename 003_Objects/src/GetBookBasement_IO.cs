/*
 * A panel where books are dragged from their shelves, one at a time. The first held book whose
 * collider meets this panel's trigger vanishes in a poof and completes the task. Awake records
 * each book's home position by index, and OnEnable shows every book and puts it back.
 * PickUpEvidence takes up a book and Update moves it. ReleaseEvidence returns a book let go
 * elsewhere.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public class GetBookBasement_IO : DraggableTaskPanel, IGamepadCursor
{
	protected override void Awake()
	{
		base.Awake();
		// Only x and y are kept; restoring assigns z as zero.
		evidencePos = new Vector2[books.Length];
		for (int i = 0; i < books.Length; i++)
			evidencePos[i] = books[i].transform.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every book is back on its shelf.
		for (int i = 0; i < books.Length; i++)
		{
			books[i].SetActive(true);
			books[i].transform.localPosition = evidencePos[i];
		}
		// Positions were already restored above, so the hold is simply dropped.
		draggingBook = null;

		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();
	}

	private void OnDisable()
	{
		// A book held when the panel closes is sent back to its shelf.
		ReleaseEvidence();
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
	}

	private void Update()
	{
		// The held book follows the pointer.
		if (draggingBook != null && evidenceDraggable != null && evidenceDraggable.dragging)
			evidenceDraggable.DragItem();
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// The held book brought to the panel's drop zone is taken, in a poof: the task is done.
		if (draggingBook == null || collision.gameObject != draggingBook)
			return;
		GameObject book = draggingBook;
		// Cleared first, so a later ReleaseEvidence from OnDisable leaves the hidden book alone.
		draggingBook = null;
		evidenceDraggable.StopDragging(false);
		if (poofPrefab != null)
			Instantiate(poofPrefab, book.transform.position, Quaternion.identity, transform).SetActive(true);
		if (poofNoise != null)
			audioSource.PlayOneShot(poofNoise);
		book.SetActive(false);
		// One book is enough to finish.
		CompleteTask();
	}

	public void PickUpEvidence(GameObject obj)
	{
		// A second pick-up while holding a book is ignored.
		if (draggingBook != null)
			return;
		draggingBook = obj;
		UnityEngine.UI.Image book = obj.GetComponent<UnityEngine.UI.Image>();
		evidenceDraggable = new DraggableTaskPanel.DraggableItem(book);
		setupDraggableItem(evidenceDraggable, book.rectTransform, (RectTransform)transform);
		evidenceDraggable.StartDragging(book, true);
	}

	/// <summary>Let go anywhere but the drop zone, the book goes back to its shelf.</summary>
	public void ReleaseEvidence()
	{
		if (draggingBook == null)
			return;
		evidenceDraggable.StopDragging(false);
		// An object not in books gives minus one and keeps its current position.
		int index = System.Array.IndexOf(books, draggingBook);
		if (index >= 0)
			draggingBook.transform.localPosition = evidencePos[index];
		draggingBook = null;
	}

	public void OnGamepadConnected()
	{
		// The cursor starts on the first book, so at least one book is needed.
		gamepadCursor.OnBeginGamepadInteraction(((RectTransform)books[0].transform).anchoredPosition, this);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		gamepadCursor.OnEndGamepadInteraction();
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
