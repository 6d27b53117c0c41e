/*
 * Runs a sweeping panel where the player drags a broom over dirt objects until none is active.
 * PickUpBroom starts the drag. Each broom-head contact calls Clean, which hides the hit dirt,
 * sends a collected event, spawns a poof and checks for the clear. FixedUpdate uses two timers:
 * broomUsable, set to now on release, makes the next physics step re-enable the head and drop the
 * drag, and resetBroom, pushed out on enable and on each Clean, puts the broom back at its start
 * when it runs out. A gamepad disconnect also returns the broom to its start.
 */
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;

public class SweepStairs : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{
	/// <summary>
	/// The broom is let go (or a sweep ends): its head rests, and at the next physics step the broom drops back to
	/// its place.
	/// </summary>
	public new void ReleaseMouseButton()
	{
		this.broomHead.enabled = false;
		this.broomUsable = Time.time;
	}

	[SerializeField]
	public UnityEngine.GameObject[] dirts;
    [SerializeField]
    private GameObject broom;
    [SerializeField]
    private Collider2D broomHead;  
    [SerializeField]
    private SfxGroup sfx;

    [SerializeField]
    private Sprite[] broomSprites;
    [SerializeField]
    private GameObject poofPrefab;

    [SerializeField]
    private Color startingColor;
	/// <summary>
	/// Drag handle for the broom, assigned through ClickItem in PickUpBroom. It is null until the
	/// first pickup and is cleared again on a gamepad disconnect.
	/// </summary>
	private DraggableItem broomDrag;
	/// <summary>
	/// Broom start position, read once in Awake before any drag moves the broom, and used by every
	/// reset.
	/// </summary>
	private Vector2 broomPos;
	/// <summary>
	/// Collider cache in the same order as dirts, built once by the first OnEnable. ResetDirt
	/// depends on it.
	/// </summary>
	private BoxCollider2D[] dirtColliders;
	/// <summary>
	/// Time at which FixedUpdate returns the broom to its start. PositiveInfinity means no reset is
	/// pending.
	/// </summary>
	private float resetBroom;
	/// <summary>
	/// Time at which FixedUpdate re-enables the broom head. PositiveInfinity means nothing is
	/// pending; ReleaseMouseButton sets it to now so the next step acts on it.
	/// </summary>
	private float broomUsable;
    protected override void Awake()
	{
		RectTransform broomRect = (RectTransform)this.broom.transform;
		this.broomPos = new Vector2(broomRect.localPosition.x, broomRect.localPosition.y);
	}

	/// <summary>
	/// The reset timer starts at five seconds. The broom snaps back to its start only when it is
	/// more than 0.1 units off on x or y, and it keeps its current z. The custom cursor gets the
	/// six broom sprites, and the head collider is enabled with no release pending.
	/// </summary>
	protected override void OnEnable()
	{
		RectTransform broomRect = (RectTransform)this.broom.transform;
		if (this.dirtColliders == null)
		{
			this.dirtColliders = new BoxCollider2D[this.dirts.Length];
			for (int i = 0; i < this.dirts.Length; i++)
			{
				this.dirtColliders[i] = this.dirts[i].GetComponent<BoxCollider2D>();
			}
		}
		this.resetBroom = Time.time + 5f;
		if (Mathf.Abs(broomRect.localPosition.x - this.broomPos.x) > 0.1f || Mathf.Abs(broomRect.localPosition.y - this.broomPos.y) > 0.1f)
		{
			broomRect.localPosition = new Vector3(this.broomPos.x, this.broomPos.y, broomRect.localPosition.z);
		}
		this.broom.GetComponent<SpriteRenderer>().color = this.startingColor;
		GamepadCursorManager.Instance.ToggleCustomCursor(new Sprite[]
		{
			this.broomSprites[0],
			this.broomSprites[1],
			this.broomSprites[2],
			this.broomSprites[3],
			this.broomSprites[4],
			this.broomSprites[5]
		}, 20f, true, 0.6f);
		GamepadCursorManager.Instance.RegisterGamepadInterface(this);
		this.broomUsable = float.PositiveInfinity;
		this.broomHead.enabled = true;
	}

	private void OnDisable()
	{
		this.broomHead.enabled = false;
	}

	/// <summary>
	/// Handles three cases per step. A release whose time has come re-enables the head, drops any
	/// drag and refreshes the cursor, then places the broom at the mouse. A drag in progress keeps
	/// the broom at the mouse, flipped vertically by the (1, -1) scale. Otherwise the idle broom
	/// shows its first sprite tinted green, and the gamepad interface is registered again.
	/// </summary>
	private void FixedUpdate()
	{
		RectTransform broomRect = (RectTransform)this.broom.transform;
		if (this.broomUsable <= Time.time)
		{
			this.broomHead.enabled = true;
			this.broomUsable = float.PositiveInfinity;
			if (this.broomDrag != null && this.broomDrag.IsDragging)
			{
				this.TryDropItem(this.broomDrag, true, false, false);
				GamepadCursorManager.Instance.ToggleCustomCursor(new Sprite[]
				{
					this.broomSprites[0],
					this.broomSprites[1],
					this.broomSprites[2],
					this.broomSprites[3],
					this.broomSprites[4],
					this.broomSprites[5]
				}, 20f, false, 0f);
			}
			SpriteRenderer broomRenderer = this.broom.GetComponent<SpriteRenderer>();
			this.broom.transform.localScale = new Vector2(1f, -1f);
			broomRenderer.sprite = this.broomSprites[0];
			broomRenderer.color = this.startingColor;
			broomRect.position = ControlHandler.GetMousePos();
		}
		else if (this.broomDrag != null && this.broomDrag.IsDragging)
		{
			SpriteRenderer broomRenderer = this.broom.GetComponent<SpriteRenderer>();
			this.broom.transform.localScale = new Vector2(1f, -1f);
			broomRenderer.sprite = this.broomSprites[0];
			broomRenderer.color = this.startingColor;
			broomRect.position = ControlHandler.GetMousePos();
		}
		else
		{
			GamepadCursorManager.Instance.RegisterGamepadInterface(this);
			this.broom.GetComponent<SpriteRenderer>().color = this.startingColor;
			SpriteRenderer broomRenderer = this.broom.GetComponent<SpriteRenderer>();
			broomRenderer.sprite = this.broomSprites[0];
			broomRenderer.color = Color.green;
		}
		// Runs independently of the cases above. The timer is set back to PositiveInfinity first,
		// so this block runs once each time the timer is set. It then drops any drag and restores
		// the broom's start sprite, colour and position.
		if (this.resetBroom != float.PositiveInfinity && this.resetBroom <= Time.time)
		{
			this.resetBroom = float.PositiveInfinity;
			if (this.broomDrag != null && this.broomDrag.IsDragging)
			{
				this.TryDropItem(this.broomDrag, true, false, false);
			}
			this.broom.GetComponent<SpriteRenderer>().color = this.startingColor;
			this.broom.GetComponent<SpriteRenderer>().sprite = this.broomSprites[0];
			broomRect.localPosition = new Vector3(this.broomPos.x, this.broomPos.y, broomRect.localPosition.z);
		}
	}

	/// <summary>
	/// Rotates the broom 45 degrees about z on pickup; Clean applies the same rotation.
	/// </summary>
	public void PickUpBroom(GameObject item)
	{
		this.ClickItem(item, ref this.broomDrag);
		this.broom.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
		this.sfx.PlaySfx();
	}

	/// <summary>
	/// Each call pushes the broom reset three seconds out. While dragging, a hit or any other dirt
	/// still being active releases the broom, and only a hit dirt is hidden and reported. When not
	/// dragging, only the broom's look changes, and the clear is checked if no other dirt is
	/// active.
	/// </summary>
	public void Clean(GameObject dirt)
	{
		this.resetBroom = Time.time + 3f;
		this.broom.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
		bool othersClean = true;
		if (this.broomDrag != null && this.broomDrag.IsDragging)
		{
			int hitIndex = -1;
			int i = 0;
			// The scan records the index of the dirt that was hit and clears othersClean if any other
			// dirt is still active in the hierarchy.
			while (i < this.dirts.Length)
			{
				GameObject candidate = this.dirts[i];
				if (dirt.transform == candidate.transform)
				{
					hitIndex = i;
				}
				else if (candidate.activeInHierarchy)
				{
					othersClean = false;
				}
				i++;
			}
			if (hitIndex >= 0 || !othersClean)
			{
				this.ReleaseMouseButton();
				if (hitIndex >= 0)
				{
					this.sfx.PlaySfx();
					EventCenter center = EventCenter.getInstance();
					// hitDirt is the dirts entry whose transform matched dirt, and that entry is
					// what the event carries.
					GameObject hitDirt = this.dirts[hitIndex];
					center.send(new TasksObjectStateChangeEvent(hitDirt, "Dirt", "Collected", "Main"));
					dirt.SetActive(false);
					Vector3 position = hitDirt.transform.position;
					GameObject poof = UnityEngine.Object.Instantiate<GameObject>(this.poofPrefab);
					// The poof is placed at the dirt's world x and y, with z set to 0.
					poof.transform.position = new Vector3(position.x, position.y, 0f);
					// The hit dirt is hidden now, so the check sees the stairs clean when it was the last.
					if (othersClean)
					{
						this.CheckWinCondition();
					}
					return;
				}
			}
		}
		else
		{
			// This scan stops at the first other active dirt, because only the othersClean flag is
			// needed.
			int j = 0;
			while (j < this.dirts.Length)
			{
				if (dirt.transform != this.dirts[j].transform && this.dirts[j].activeInHierarchy)
				{
					othersClean = false;
					break;
				}
				j++;
			}
			this.broom.GetComponent<SpriteRenderer>().color = Color.white;
			this.broom.GetComponent<SpriteRenderer>().sprite = this.broomSprites[1];
			if (othersClean)
			{
				this.CheckWinCondition();
			}
		}
	}

	/// <summary>
	/// Reactivates the first inactive dirt in dirts order and re-enables its cached collider, one
	/// dirt per call. It does nothing when every dirt is active.
	/// </summary>
	private void ResetDirt()
	{
		int i = 0;
		while (i < this.dirts.Length)
		{
			if (!this.dirts[i].activeInHierarchy)
			{
				this.dirts[i].SetActive(true);
				this.dirtColliders[i].enabled = true;
				return;
			}
			i++;
		}
	}

	/// <summary>
	/// The scan counts every dirt, including the one passed to Clean. The broom event is sent only
	/// while the panel is active in the hierarchy, but the head is disabled and the progression
	/// coroutine started in either case.
	/// </summary>
	private void CheckWinCondition()
	{
		bool allClean = true;
		int i = 0;
		while (i < this.dirts.Length)
		{
			if (this.dirts[i].activeInHierarchy)
			{
				allClean = false;
			}
			i++;
		}
		if (allClean)
		{
			if (base.gameObject.activeInHierarchy)
			{
				EventCenter.getInstance().send(new TasksObjectStateChangeEvent(this.broom.transform.gameObject, "Broom", "Collected", "Start"));
			}
			this.broomHead.enabled = false;
			base.StartCoroutine(this.RunProgressionSequence(SequenceItemTag.TaskClear, null));
		}
	}

	public void OnGamepadConnected()
	{
	}

	/// <summary>
	/// Only a drag with a cached coroutine is stopped and sent back through
	/// ReturnItemToStartLocation. The broom then gets its start sprite and colour, and unless the
	/// panel is closing it snaps to broomPos, which as a Vector2 sets z to 0.
	/// </summary>
	public void OnGamepadDisconnected(bool closingPanel)
	{
		if (this.broomDrag != null && this.broomDrag.CachedCoroutine != null)
		{
			base.StopCoroutine(this.broomDrag.CachedCoroutine);
			base.StartCoroutine(this.ReturnItemToStartLocation(this.broomDrag, false, false, false));
			this.broomDrag = null;
		}
		this.broom.GetComponent<SpriteRenderer>().color = this.startingColor;
		this.broom.GetComponent<SpriteRenderer>().sprite = this.broomSprites[0];
		if (!closingPanel)
		{
			((RectTransform)this.broom.transform).localPosition = this.broomPos;
		}
	}
}
