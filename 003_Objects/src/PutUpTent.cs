/*
 * Runs a tent-building task in which parts are dragged one at a time and snapped into stage slots.
 * Awake records each slot's starting position. OnEnable shuffles the parts, spreads them sideways
 * and wraps each one in a DraggableItem whose callbacks set or clear heldPartIndex. Update steers
 * the held part to its stage image, and each snap advances stage through SetStage, which paints
 * finished stages solid and marks the next one with a hologram; Update calls CheckWin once the
 * stage count is reached.
 */
using Managers.GameManagers;
using System;
using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PutUpTent : DraggableTaskPanel, IGamepadCursor
{
	[SerializeField]
	private Image[] tentStages;

	[SerializeField]
	private Sprite[] holoSprites;

	[SerializeField]
	private Sprite[] solidSprites;

	[SerializeField]
	private GameObject[] tentParts;

	[SerializeField]
	private SfxGroup sfx;

	/// <summary>The part carried now; -1 while none is.</summary>
	private int heldPartIndex = -1;

	private int stage;

	private DraggableTaskPanel.DraggableItem tentPartItem;

	private Vector3[] partLocalPositions;

	protected override void Awake()
	{
		base.Awake();
		// Positions are stored per array slot, so after the shuffle in OnEnable each slot keeps
		// its place and only the part in it changes.
		this.partLocalPositions = new Vector3[this.tentParts.Length];
		for (int i = 0; i < this.partLocalPositions.Length; i++)
		{
			this.partLocalPositions[i] = this.tentParts[i].transform.localPosition;
		}
	}

	protected override void OnEnable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().PlaySound(99);
		}
		base.OnEnable();
		bool unregistered = !base.Registered;
		if (!unregistered)
		{
			this.stage = 0;
			if (this.tentParts.Length > 1)
			{
				this.tentParts.Shuffle<GameObject>();
			}
			bool offsetByOne = false;
			for (int i = 0; i < this.tentParts.Length; i++)
			{
				if (!(this.tentParts[i] == null))
				{
					// Copying i gives each callback its own index, and the slot filter accepts
					// only a Collider2D named with that index, such as "2" for slot 2.
					int index = i;
					// offsetByOne is always false here, so the offset is i*±120. Even slots go left and
					// odd slots go right; for example, slot 3 moves +360 and slot 2 moves -240.
					this.tentParts[i].transform.localPosition = this.partLocalPositions[i] + new Vector3((float)((i + ((!offsetByOne) ? 0 : 1)) * ((i % 2 != 0) ? 120 : -120)), 0f, 0f);
					// tentPartItem keeps only the item built last.
					this.tentPartItem = new DraggableTaskPanel.DraggableItem(base.Panel, this.tentParts[i].GetComponent<RectTransform>(), delegate
					{
						this.PickupTentPart(this.tentParts[index]);
					}, delegate
					{
						this.ReleaseTentPart();
					}, null, delegate(Collider2D slot)
					{
						return !(slot == null) && slot.name.Equals(index.ToString());
					}, new Canvas[]
					{
						base.Panel.Button.canvas,
						base.TabletPanel.canvas,
						this.canvas
					});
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
		// With nothing held, the task is won when stage equals the part count, or when stage is
		// one short and the last part's child Image has no sprite.
		if (this.heldPartIndex < 0)
		{
			if (this.stage == this.tentParts.Length)
			{
				this.CheckWin();
			}
			else
			{
				if (this.stage == this.tentParts.Length - 1 && this.tentParts[this.tentParts.Length - 1].GetComponentInChildren<Image>().sprite == null)
				{
					this.CheckWin();
				}
			}
		}
		else
		{
			if (!(this.tentParts[this.heldPartIndex] == null))
			{
				int targetStage = this.stage;
				// Picking the part for the current stage aims it at the next stage slot. targetStage can
				// reach tentStages.Length only if tentStages is not longer than the part count.
				if (this.stage == this.heldPartIndex)
				{
					targetStage++;
				}
				// The stage image's world position is used, with its z added a second time along
				// forward.
				Vector3 targetPosition = this.tentStages[targetStage].transform.position + Vector3.forward * this.tentStages[targetStage].rectTransform.position.z;
				if (this.ReducedMotion)
				{
					this.tentParts[this.heldPartIndex].transform.position = targetPosition;
				}
				else
				{
					// Farther than 0.13, the part moves 15% of the gap here and again below, so a
					// gap of 1.0 becomes 0.85 and then 0.7225 in one frame.
					if (Vector3.Distance(this.tentParts[this.heldPartIndex].transform.position, targetPosition) > 0.13f)
					{
						this.tentParts[this.heldPartIndex].transform.position = Vector3.MoveTowards(this.tentParts[this.heldPartIndex].transform.position, targetPosition, Vector3.Distance(this.tentParts[this.heldPartIndex].transform.position, targetPosition) * 0.15f);
					}
					else
					{
						// Snapped into place, the part is put up and let go: one stage a part.
						this.tentParts[this.heldPartIndex].transform.position = targetPosition;
						this.SetStage(this.stage + 1);
						this.ReleaseTentPart();
						return;
					}
					this.tentParts[this.heldPartIndex].transform.position = Vector3.MoveTowards(this.tentParts[this.heldPartIndex].transform.position, targetPosition, Vector3.Distance(this.tentParts[this.heldPartIndex].transform.position, targetPosition) * 0.15f);
				}
			}
			else
			{
				if (this.heldPartIndex > -1)
				{
					this.ReleaseTentPart();
				}
			}
		}
	}

	/// <summary>The player picks a part up: it is the one carried.</summary>
	public void PickupTentPart(GameObject part)
	{
		// IndexOf yields -1 for an object not in the array, which Update treats as nothing held.
		this.heldPartIndex = Array.IndexOf(this.tentParts, part);
		this.sfx.PlaySfx();
	}

	public void ReleaseTentPart()
	{
		this.heldPartIndex = -1;
	}

	private void SetStage(int stage)
	{
		this.stage = stage;
		// Stage 0 clears every stage image; any later stage paints stages 0 to stage-1 solid,
		// capped by the image count.
		if (this.stage == 0)
		{
			for (int i = 0; i < this.tentStages.Length; i++)
			{
				this.tentStages[i].sprite = null;
			}
		}
		if (this.stage != 0)
		{
			for (int j = 0; j < this.tentStages.Length; j++)
			{
				if (j > stage - 1)
				{
					break;
				}
				this.tentStages[j].sprite = this.solidSprites[j];
			}
		}
		// The slot after the current stage shows its hologram and, with gamepad UI, scales toward
		// EnlargeModifier in an endless yoyo. With four parts, stage 1 marks slot 2, while stage 3
		// marks none.
		if (this.stage + 1 < this.tentParts.Length)
		{
			if (GameManager.ShowGamepadUI)
			{
				this.tentStages[this.stage + 1].transform.DOScale(base.Panel.GamepadCursor.EnlargeModifier, (!this.ReducedMotion) ? 0.5f : 0f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
			}
			this.tentStages[this.stage + 1].sprite = this.holoSprites[this.stage + 1];
		}
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		// This needs at least four parts and three stage images. If part 1's collider still covers
		// its saved spot and the panel stays open, part 1 is attached to part 0 and the stage
		// images are set as if stage 1 were done.
		if (this.currentGame.Equals(Games.PutUpTent) && this.tentParts[1].GetComponent<Collider2D>().bounds.Contains(new Vector3(this.partLocalPositions[1].x, this.partLocalPositions[1].y, base.Panel.GamepadCursor.transform.position.z)) && !closingPanel)
		{
			this.tentParts[1].transform.SetParent(this.tentParts[0].transform);
			this.tentStages[1].sprite = this.solidSprites[1];
			this.tentParts[1].transform.localScale = Vector3.one;
			this.tentStages[2].sprite = this.holoSprites[2];
			this.tentStages[2].transform.DOScale(base.Panel.GamepadCursor.EnlargeModifier, (!this.ReducedMotion) ? 0.5f : 0f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
			this.tentParts[2].transform.localScale = Vector3.one;
			this.tentParts[2].transform.localPosition = new Vector3(this.tentParts[2].transform.localPosition.x, this.partLocalPositions[2].y - 37.5f, this.tentParts[2].transform.localPosition.z);
		}
		else
		{
			// Otherwise everything resets: stage images are cleared, part 1 goes back under
			// Panel.Puzzle, and parts 2 and 3 are hidden at scale 0.
			for (int i = 0; i < this.tentStages.Length; i++)
			{
				this.tentStages[i].sprite = null;
			}
			this.ReleaseTentPart();
			this.tentParts[1].transform.localScale = Vector3.one;
			this.tentParts[1].transform.SetParent(base.Panel.Puzzle);
			this.tentParts[2].transform.localScale = (this.tentParts[3].transform.localScale = Vector3.zero);
			this.stage = 0;
			for (int j = 0; j < this.partLocalPositions.Length; j++)
			{
				// Here the offset uses j+1, so slot 0 also moves: -120 for slot 0 and +240 for
				// slot 1.
				this.tentParts[j].transform.localPosition = this.partLocalPositions[j] + new Vector3((float)((j + 1) * ((j % 2 != 0) ? 120 : -120)), 0f, 0f);
				Collider2D partCollider = this.tentParts[j].GetComponent<Collider2D>();
				if (partCollider != null)
				{
					partCollider.enabled = true;
				}
			}
		}
	}
}
