/*
 * Runs a panel where a coin is dragged onto a target area. GrabCoin creates the drag once, and
 * Update moves the coin to the mouse each frame and tests a point offset 40 units down and left
 * against the target. A hit sets completeTime half a second ahead, and a later Update then runs
 * the TaskClear sequence. A completeTime of 0 means nothing is pending, and OnEnable resets it
 * together with returning the coin to its start.
 */
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;

public class TitheTask : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
	/// <summary>The coin is let go: it is no longer carried, and goes back to its place (a coin dropped on the target is put there again by Update).</summary>
	public void ReleaseCoin()
	{
		if (this.coin == null)
		{
			return;
		}
		this.coin = null;
		this.sfx.StopSfx();
		this.coinRect.localPosition = new Vector3(this.coinPos.x, this.coinPos.y, this.coinRect.localPosition.z);
	}

	[SerializeField]
	private RectTransform targetArea;
    [SerializeField]
    private RectTransform coinRect;
    [SerializeField]
    private SfxGroup sfx;
    /// <summary>
    /// Non-null while the coin is held. GrabCoin sets it; ReleaseCoin or a gamepad disconnect
    /// clears it.
    /// </summary>
    private DraggableItem coin;
	private Vector2 coinPos;
	private float completeTime;
    protected override void Awake()
	{
		this.coinPos = new Vector2(this.coinRect.localPosition.x, this.coinRect.localPosition.y);
	}

	protected override void OnEnable()
	{
		this.coin = null;
		this.completeTime = 0f;
		this.coinRect.localPosition = new Vector3(this.coinPos.x, this.coinPos.y, this.coinRect.localPosition.z);
		GamepadCursorManager.Instance.RegisterGamepadInterface(this, false);
	}

	private void OnDisable()
	{
		this.sfx.StopSfx();
	}

	private void Update()
	{
		// cursorPosition holds the cursor position and testPoint the point 40 units down and left of it in
		// anchored space, which is what gets tested against the target area.
		UnityEngine.Vector2 cursorPosition;
		Vector2 testPoint;
		if (this.coin != null)
		{
			this.sfx.PlaySfx();
			this.coinRect.position = ControlHandler.GetMousePos();
			cursorPosition = this.coinRect.position;
			this.coinRect.anchoredPosition += new Vector2(-40f, -40f);
			testPoint = this.coinRect.position;
			this.coinRect.position = cursorPosition;
			// On a hit the coin is released, which sends it home, and is then placed at the mouse
			// again and the test repeated. Only the first hit sets completeTime. The early return
			// skips the completion check for this frame.
			if (RectTransformUtility.RectangleContainsScreenPoint(this.targetArea, testPoint))
			{
				this.ReleaseCoin();
				this.coinRect.position = ControlHandler.GetMousePos();
				cursorPosition = this.coinRect.position;
				this.coinRect.anchoredPosition += new Vector2(-40f, -40f);
				testPoint = this.coinRect.position;
				this.coinRect.position = cursorPosition;
				if (this.completeTime == 0f && RectTransformUtility.RectangleContainsScreenPoint(this.targetArea, testPoint))
				{
					this.sfx.PlaySfx();
					this.completeTime = Time.time + 0.5f;
					GamepadCursorManager.Instance.UnregisterGamepadInterface(this, false);
					return;
				}
			}
		}
		else
		{
			// While no coin is held, the gamepad interface is registered again every frame.
			GamepadCursorManager.Instance.RegisterGamepadInterface(this, false);
		}
		if (this.completeTime != 0f && this.completeTime <= Time.time)
		{
			this.completeTime = 0f;
			this.RunProgressionSequence(SequenceItemTag.TaskClear, null);
		}
	}

	public void GrabCoin()
	{
		// The ??= operator keeps an existing drag, so grabbing again while holding the coin does
		// not replace it.
		this.coin ??= new DraggableItem(this, this.coinRect, 1f);
		if (this.sfx)
		{
			this.sfx.PlaySfx();
		}
	}

	public void OnGamepadConnected()
	{
		this.sfx.PlaySfx();
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		this.sfx.StopSfx();
		if (this.coin != null && this.coin.CachedCoroutine != null)
		{
			base.StopCoroutine(this.coin.CachedCoroutine);
			base.StartCoroutine(this.ReturnItemToStartLocation(this.coin, false, false, false));
			this.sfx.StopSfx();
			this.coin = null;
		}
		if (!closingPanel)
		{
			this.coinRect.localPosition = this.coinPos;
		}
	}

	/// <summary>
	/// Places the coin at the gamepad cursor with the same (-40, -40) anchored offset and z set to
	/// 0. The cursor is told it is on a draggable item only while the coin is held and Steam is
	/// initialized.
	/// </summary>
	public void OnGamepadUpdate()
	{
		this.coinRect.position = MainCursor.Instance.CursorObject.transform.position;
		this.coinRect.anchoredPosition += new Vector2(-40f, -40f);
		this.coinRect.localPosition = new Vector3(this.coinRect.localPosition.x, this.coinRect.localPosition.y, 0f);
		if (this.coin != null && SteamManager.Initialized)
		{
			MainCursor.Instance.SetIsOnDraggableItem(true);
		}
	}
}
