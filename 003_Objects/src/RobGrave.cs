/*
 * Runs a grave-robbing task in which the lid opens and each treasure is carried to a loot
 * container; the task is won once every treasure is collected. OnEnable resets the count, the lid
 * and the grave-top images, scatters the treasures sideways and gives each one a DraggableItem
 * whose drop clears selectedTreasure. Update follows the mouse's dragged item and glides it toward
 * lootParent, reparenting and counting it on arrival, while unheld treasures slide home. The
 * gamepad methods open the grave on connect, reset on disconnect and send treasures to the cursor,
 * nearest to the loot first.
 */
using Managers.GameManagers;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RobGrave : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	[SerializeField]
	private Transform lootParent;

	[SerializeField]
	private GameObject poofPrefab;

	[SerializeField]
	private Image topTrigger;

	[SerializeField]
	private Image[] treasures;

	[SerializeField]
	private GameObject[] graveTops;

	[SerializeField]
	private SfxGroup sfx;

	[SerializeField]
	private bool desert;

	private Vector3[] treasureLocalPositions;

	private DraggableTaskPanel.DraggableItem[] treasureItems;

	private DraggableTaskPanel.DraggableItem treasureItem;

	private Image selectedTreasure;

	private int collectedTreasure;

	private bool graveOpen;

	protected override void Awake()
	{
		base.Awake();
		// Both arrays are sized from treasures and indexed alike, so a treasure's start position
		// and its item share its index.
		this.treasureLocalPositions = new Vector3[this.treasures.Length];
		this.treasureItems = new DraggableTaskPanel.DraggableItem[this.treasures.Length];
		for (int i = 0; i < this.treasureLocalPositions.Length; i++)
		{
			this.treasureLocalPositions[i] = this.treasures[i].transform.localPosition;
		}
	}

	protected override void OnEnable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().PlaySound(99);
		}
		base.OnEnable();
		if (base.Registered)
		{
			this.collectedTreasure = 0;
			// An already-open grave shows the lid's first child again and eases the lid to y=-150
			// over 1s; a closed grave hides that child and sets y=-150 directly.
			if (this.graveOpen)
			{
				this.graveTops[0].transform.GetChild(0).GetComponent<Image>().enabled = true;
				this.graveTops[0].transform.DOLocalMoveY(-150f, 1f, false).SetEase(Ease.OutBack);
			}
			else
			{
				this.graveTops[0].transform.GetChild(0).GetComponent<Image>().enabled = false;
				Vector3 localPosition = this.graveTops[0].transform.localPosition;
				localPosition.y = -150f;
				this.graveTops[0].transform.localPosition = localPosition;
			}
			foreach (GameObject graveTop in from x in this.graveTops
			where x != null
			select x)
			{
				// Images in the grave top that are not the last child of their parent become
				// transparent, and the last direct child turns black; the loop below then disables
				// every direct child's Image.
				foreach (Image image in from x in graveTop.GetComponentsInChildren<Image>()
				where !x.transform.GetSiblingIndex().Equals(x.transform.parent.childCount - 1)
				select x)
				{
					image.color = image.color.WithAlpha(0f);
				}
				graveTop.transform.GetChild(graveTop.transform.childCount - 1).GetComponent<Image>().color = Color.black;
				for (int i = 0; i < graveTop.transform.childCount; i++)
				{
					Image childImage = graveTop.transform.GetChild(i).GetComponent<Image>();
					if (childImage != null)
					{
						childImage.enabled = false;
					}
				}
			}
			for (int j = 0; j < this.treasures.Length; j++)
			{
				if (!(this.treasures[j] == null))
				{
					// Treasures start offset by (j+1)*120, left for even j and right for odd j, so
					// j=0 sits at -120 and j=1 at +240. No pick-up callback is given; the
					// selection comes from mouseItem in Update or from GrabTreasure.
					this.treasures[j].transform.localPosition = this.treasureLocalPositions[j] + new Vector3((float)((j + 1) * ((j % 2 != 0) ? 120 : -120)), 0f, 0f);
					this.treasureItem = this.treasureItems[j] = new DraggableTaskPanel.DraggableItem(base.Panel, this.treasures[j].GetComponent<RectTransform>(), null, delegate
					{
						this.ReleaseTreasure();
					}, null, null, new Canvas[0]);
				}
			}
		}
	}

	private void OnDisable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().StopSound(99);
		}
	}

	private void Update()
	{
		// The win check waits until the count reaches the treasure total and the mouse holds no
		// item.
		if (this.collectedTreasure >= this.treasures.Length && (this.mouseItem == null || (this.mouseItem != null && this.mouseItem.Item == null)))
		{
			this.CheckWin();
		}
		else
		{
			if (this.mouseItem != null && this.mouseItem.Item != null)
			{
				this.selectedTreasure = this.mouseItem.Item.GetComponent<Image>();
			}
			if (!(this.selectedTreasure == null))
			{
				// Treasures aim at lootParent pushed 2 units along forward. Farther than 1.25 they
				// glide 5% of the gap per frame, so a gap of 2.0 shrinks by 0.1.
				Vector3 dropTarget = this.lootParent.transform.position + Vector3.forward * 2f;
				if (this.ReducedMotion)
				{
					this.selectedTreasure.transform.position = dropTarget;
				}
				else
				{
					if (Vector3.Distance(this.selectedTreasure.transform.position, dropTarget) > 1.25f)
					{
						this.selectedTreasure.transform.position = Vector3.MoveTowards(this.selectedTreasure.transform.position, dropTarget, Vector3.Distance(this.selectedTreasure.transform.position, dropTarget) * 0.05f);
					}
					else
					{
						// ease is fixed at OutCubic, so clip 81 is the one played.
						Ease ease = Ease.OutCubic;
						SoundManager soundManager = SoundManager.GetInstance();
						int clip;
						if (ease != Ease.OutBack)
						{
							clip = 81;
						}
						else
						{
							clip = 82;
						}
						soundManager.PlayClip(clip);
						// On arrival the collider is turned off and the treasure moves under
						// lootParent, which keeps it out of the return-home pass and out of
						// GamepadGrabNextTreasure.
						this.selectedTreasure.GetComponent<Collider2D>().enabled = false;
						base.Panel.Dragged = false;
						this.selectedTreasure.transform.SetParent(this.lootParent);
						this.selectedTreasure = null;
						this.collectedTreasure++;
					}
				}
			}
			else
			{
				if (this.mouseItem == null)
				{
					for (int i = 0; i < this.treasures.Length; i++)
					{
						// The return-to-start step only applies to treasures not yet moved into
						// the loot parent.
						if (!(this.treasures[i] == null || this.treasures[i].transform.parent.Equals(this.lootParent)))
						{
							if (this.ReducedMotion)
							{
								this.treasures[i].transform.localPosition = this.treasureLocalPositions[i];
							}
							else
							{
								if (this.treasures.isValid(i))
								{
									// Treasures more than 0.05 from home on x slide back over
									// 0.4s; closer ones take 0.15s.
									if (Mathf.Abs(this.treasures[i].transform.position.x - this.treasureLocalPositions[i].x) > 0.05f)
									{
										this.treasures[i].transform.DOLocalMoveX(this.treasureLocalPositions[i].x, 0.4f, false).SetEase(Ease.OutCubic);
									}
									else
									{
										this.treasures[i].transform.DOLocalMoveX(this.treasureLocalPositions[i].x, 0.15f, false).SetEase(Ease.OutCubic);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public void OpenGrave()
	{
		// graveOpen is set at once in both branches, before any tween finishes; OnEnable reads it
		// to decide how to show the lid.
		if (this.ReducedMotion)
		{
			this.graveTops[0].transform.localPosition = new Vector3(0f, -150f, 0f);
			this.topTrigger.enabled = false;
			this.graveTops[0].transform.GetChild(0).GetComponent<Image>().enabled = true;
			this.graveOpen = true;
		}
		else
		{
			this.topTrigger.enabled = false;
			// The lid lifts 100 units while shaking for 0.4s, then bounces down to -150.
			Vector3 raisedPosition = this.graveTops[0].transform.localPosition + new Vector3(0f, 100f, 0f);
			this.graveTops[0].transform.GetChild(0).GetComponent<Image>().enabled = true;
			this.graveTops[0].transform.DOLocalMoveY(raisedPosition.y, 0.4f, false).SetEase(Ease.OutCubic);
			// The first child is enabled again when the shake ends, and the lid then eases to -150
			// with an overshoot over 1s.
			this.graveTops[0].transform.DOShakePosition(0.4f, 20f, 20, 90f, false, true).OnComplete(delegate
			{
				this.graveTops[0].transform.GetChild(0).GetComponent<Image>().enabled = true;
				this.graveTops[0].transform.DOLocalMoveY(-150f, 1f, false).SetEase(Ease.OutBack);
			});
			this.graveOpen = true;
		}
	}

	public void GrabTreasure(Image treasure)
	{
		this.selectedTreasure = treasure;
		int index = Array.IndexOf(this.treasures, treasure);
		// A treasure found in the array selects its own item; otherwise mouseItem falls back to
		// treasureItem, the item built last in OnEnable.
		this.mouseItem = (index >= 0 && this.treasureItems[index] != null) ? this.treasureItems[index] : this.treasureItem;
	}

	public void ReleaseTreasure()
	{
		this.selectedTreasure = null;
	}

	public void OnGamepadConnected()
	{
		for (int i = 0; i < this.treasures.Length; i++)
		{
			this.treasures[i].transform.localPosition = this.treasureLocalPositions[i];
		}
		// With motion allowed and at least one grave top, the lid shakes for 1s before OpenGrave
		// runs; otherwise the grave opens at once.
		if (!this.ReducedMotion && this.graveTops != null && this.graveTops.Length != 0)
		{
			this.graveTops[0].transform.DOShakePosition(1f, 7f, 20, 90f, false, true).OnComplete(delegate
			{
				if (this.graveTops != null)
				{
					this.OpenGrave();
				}
			});
		}
		else
		{
			this.OpenGrave();
		}
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		for (int i = 0; i < this.treasures.Length; i++)
		{
			this.treasures[i].transform.localPosition = this.treasureLocalPositions[i] + new Vector3((float)((i + 1) * ((i % 2 != 0) ? 120 : -120)), 0f, 0f);
		}
		try
		{
			DraggableTaskPanel.DraggableItem draggableItem;
			// The item on top of the panel's Dragging stack loses its Item and has its release
			// action run, and a NullReferenceException along the way is swallowed.
			if (base.Panel.Dragging.TryPeek(out draggableItem))
			{
				draggableItem.Item = null;
				draggableItem.ReleasedAction();
			}
		}
		catch (NullReferenceException)
		{
		}
		if (this.graveTops[0].transform.localPosition.y > -150f)
		{
			this.graveTops[0].transform.localPosition = new Vector3(0f, -150f, 0f);
		}
	}

	public void OnGamepadUpdate()
	{
		if (GameManager.ShowGamepadUI)
		{
			this.selectedTreasure = this.GamepadGrabNextTreasure();
			if (this.selectedTreasure != null)
			{
				if (this.ReducedMotion)
				{
					// The chosen treasure moves to the gamepad cursor, instantly under reduced
					// motion and otherwise by a 0.4s tween.
					this.selectedTreasure.transform.position = base.Panel.GamepadCursor.transform.position + Vector3.forward * this.selectedTreasure.rectTransform.position.z;
				}
				else
				{
					this.selectedTreasure.transform.DOMove(base.Panel.GamepadCursor.transform.position + Vector3.forward * this.selectedTreasure.rectTransform.position.z, 0.4f, false).SetEase(Ease.OutCubic).OnComplete(delegate
					{
						Vector3 mousePosition = InputHandler.MousePosition;
						// After the move, mouseItem takes the DraggableItem component of the
						// treasure that ClosestIndex picks from the mouse x; a result of 0 or less
						// becomes a random index of 0 or 1.
						int index = this.treasureLocalPositions.ClosestIndex(mousePosition.x, (float xx) => Mathf.Abs(xx), 1);
						if (index <= 0)
						{
							index = UnityEngine.Random.Range(0, 2);
						}
						this.mouseItem = this.treasures[index].GetComponent<DraggableTaskPanel.DraggableItem>();
						this.selectedTreasure = null;
					});
				}
			}
			else
			{
				// With nothing left to hand over, every treasure is sent back toward its start
				// position.
				if (this.ReducedMotion)
				{
					for (int i = 0; i < this.treasures.Length; i++)
					{
						this.treasures[i].transform.localPosition = this.treasureLocalPositions[i];
					}
				}
				else
				{
					for (int j = 0; j < this.treasures.Length; j++)
					{
						if (!(this.treasures[j] == null))
						{
							if (Mathf.Abs(this.treasures[j].transform.localPosition.x - this.treasureLocalPositions[j].x) > 0.05f)
							{
								this.treasures[j].transform.DOLocalMoveX(this.treasureLocalPositions[j].x, 0.4f, false).SetEase(Ease.OutCubic);
							}
							else
							{
								this.treasures[j].transform.DOLocalMoveX(this.treasureLocalPositions[j].x, 0.15f, false).SetEase(Ease.OutCubic);
							}
						}
					}
				}
			}
		}
	}

	private Image GamepadGrabNextTreasure()
	{
		// Treasures are sorted by 2D distance to lootParent, nearest first, and the first one not
		// yet under lootParent is returned; null means all are collected.
		List<Image> nearestFirst = new List<Image>(this.treasures.OrderBy((Image tt) => Vector2.Distance(tt.transform.position, this.lootParent.transform.position)));
		foreach (Image image in nearestFirst)
		{
			if (image != null && !image.transform.parent.Equals(this.lootParent))
			{
				return image;
			}
		}
		return null;
	}
}
