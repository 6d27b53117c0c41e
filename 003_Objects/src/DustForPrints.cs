/*
 * Runs a dusting task in which the player drags a duster over a set of prints. Each Update passes
 * the duster to the base panel, then, on the first frame the duster's collider touches the prints'
 * collider while its tip lies inside the quadrilateral spanned by the four anchors, plays a sweep
 * sound and starts PrintsMovement. wasIntersectingPrint makes one contact trigger once, and
 * requestedSwap spaces reveals at least a second apart.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class DustForPrints : DraggableTaskPanel, GamepadCursor.IGamepadCursor {

    [SerializeField] Image duster;
    [SerializeField] Transform dusterPoint;
    [SerializeField] RectTransform prints;
    [SerializeField] Sprite[] dusterSprites;
	/// <summary>
	/// Exactly four are read, and they must go round the prints in the order the edge tests expect.
	/// </summary>
	[SerializeField] Transform[] printAnchors;
    [SerializeField] SfxGroup sfx;

	Vector3 dusterPos;
	DraggableItem dusterItem;
	bool wasIntersectingPrint;
	float requestedSwap;
	
	protected override void Awake() {
		base.Awake();
	}

    protected override void OnEnable()
    {
        base.OnEnable();

		dusterItem = new DraggableItem (duster.gameObject, true, dusterSprites);
		dusterPos = duster.transform.position;

        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadConnect.AddListener(OnGamepadConnected);
        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadDisconnect.AddListener(OnGamepadDisconnected);
    }

	void OnDisable()
	{
		dusterItem = null;

        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadConnect.RemoveListener(OnGamepadConnected);
        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadDisconnect.RemoveListener(OnGamepadDisconnected);
    }

    void Update() {

		DraggableItem[] items = new DraggableItem[1];
		items [0] = dusterItem;

		Do (items);

		if(dusterItem.Obj != null)
		{
			bool isIntersecting = dusterItem.Obj.GetComponent<BoxCollider2D>().IsTouching(prints.GetComponent<BoxCollider2D>());

			// A touch with the tip outside the shape leaves wasIntersectingPrint false, so the
			// reveal can still fire later in the same contact. Example: after a reveal at 5.0 s,
			// leaving and returning at 5.6 s does nothing since 5.6 is not past 6.0, while
			// returning at 6.2 s reveals again.
			if (isIntersecting && !wasIntersectingPrint && UnscaledTime.time > requestedSwap + 1f && PointContainedByPrints())
			{
				wasIntersectingPrint = true;
				RevealPrints();
			}
			else if (!isIntersecting && wasIntersectingPrint)
			{
				wasIntersectingPrint = false;
			}
		}
	}

	bool PointContainedByPrints()
	{
		Vector2 pos = dusterPoint.position;

		//complex version (used for diagonal orientation)
		Vector2[] otherClockwise = new Vector2[]
		{
			printAnchors[0].position,
			printAnchors[1].position,
			printAnchors[2].position,
			printAnchors[3].position
		};

		// The tip counts as inside only if CCW is false for all four edges, taken 0 to 1, 1 to 2,
		// 2 to 3 and 3 to 0, which also holds for a rotated shape.
		bool firstEdgeCheckPassed = !CCW(otherClockwise[0], otherClockwise[1], pos);
		bool secondEdgeCheckPassed = !CCW(otherClockwise[1], otherClockwise[2], pos);
		bool thirdEdgeCheckPassed = !CCW(otherClockwise[2], otherClockwise[3], pos);
		bool fourthEdgeCheckPassed = !CCW(otherClockwise[3], otherClockwise[0], pos);

		return firstEdgeCheckPassed && secondEdgeCheckPassed && thirdEdgeCheckPassed && fourthEdgeCheckPassed;
	}

	void RevealPrints()
	{
		sfx.PlaySfx("sweep");
		requestedSwap = UnscaledTime.time;
		StartCoroutine (PrintsMovement ());
	}

	#region Button Triggers
	public void GrabDuster()
	{
        DraggableItem x = dusterItem;

        // The duster cannot be picked up while the teacher is being disciplined.
        if (!PanelController.Panel.teacher.BeingDisciplined) PickUpObject(x);
    }
	
	public void ReleaseDuster()
	{
		ReleaseObject (dusterItem);
		// After release the duster goes back to the origin of its parent.
		dusterItem.Obj.transform.localPosition = Vector3.zero;
	}
	#endregion

	#region Gamepad support

	public void OnGamepadConnected() {
        DraggableItem di = dusterItem;
        if (di != null) {
            DraggableTaskPanel.GrabZones brFocus = di.GetFocusedGrabZone();
            // Any of the eight edge or corner flags in the focused zone stops the current drag.
            if ((brFocus & (DraggableTaskPanel.GrabZones.TopLeft | DraggableTaskPanel.GrabZones.TopRight | DraggableTaskPanel.GrabZones.BottomRight | DraggableTaskPanel.GrabZones.BottomLeft | DraggableTaskPanel.GrabZones.Top | DraggableTaskPanel.GrabZones.Bottom | DraggableTaskPanel.GrabZones.Left | DraggableTaskPanel.GrabZones.Right)) != 0) {
                // The duster isn't being gamepad focused
                di.StopDragging();
            }
        }
    }
	public void OnGamepadDisconnected(bool closingPanel) {
        // Closing the panel skips the release.
        if (closingPanel) return;

        DraggableItem di = dusterItem;
        if (di != null) {
            // Do ReleaseObject, because on gamepad dismissal it should be the same as releasing the mouse (will always be over the prints)
            ReleaseDuster();
        }
    }

	#endregion
}
