/*
 * Runs a matching panel. Through StartTask it puts seven distinct random sprites into canister
 * slots, gives the computer slots distinct random sprites tinted from colors, and marks the first
 * of the seven icons as the one on the computer. Scroll input goes through SelectNewIcon to
 * ChangeComputerIcon, which moves the on-computer mark to the neighbouring slot, wrapping at the
 * ends, and swaps which of each icon's two images is shown. The select button toggles the icon on
 * the computer, and each selection change checks for the clear. All of this works on the shared
 * allIcons list that GenerateRandomCanisters builds, and on the rng that StartTask creates before
 * either generator runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine.UI;

public class InputMaterialInventory : TaskPanel
{
    [SerializeField] private Sprite[] iconSprites;
    [SerializeField] private Image[] canisterIcons;
    [SerializeField] private GameObject[] computerIcons;
    [SerializeField] private AudioClip[] sfx;
    [SerializeField] private Sprite[] btnSprites;
    [SerializeField] private Image[] scrollBtns;
    [SerializeField] private Image selectBtn;

    /// <summary>
    /// Indexed in parallel with iconSprites when tinting computer icons. colors[0] is also the
    /// default tint for computer icons, for deselected canisters and for the active select button.
    /// </summary>
    [SerializeField] private Color[] colors;
    [SerializeField] private Color disabledColor;
    /// <summary>
    /// Created anew by StartTask. Both generators draw from it, so they must run after it is set.
    /// </summary>
    private System.Random rng;
    /// <summary>
    /// Holds one entry per picked sprite, seven after GenerateRandomCanisters. It is null until the
    /// first StartTask, and FixedUpdate checks for that before touching it.
    /// </summary>
    private List<MaterialInventoryIcon> allIcons;
	/// <summary>
	/// FixedUpdate runs its fade pass only while this value is later than Time.time. StartTask sets
	/// it three seconds ahead.
	/// </summary>
	private float requestedRestart;


    protected override void OnEnable()
	{
		this.StartTask();
	}

	/// <summary>
	/// Order matters here. The deadline and rng are set first. GenerateRandomCanisters then builds
	/// allIcons and tints computer icons with colors[0], and PopulateComputerIcons afterwards
	/// overwrites those computer sprites and tints.
	/// </summary>
	private void StartTask()
	{
		this.requestedRestart = Time.time + 3f;
		this.rng = new System.Random();
		this.GenerateRandomCanisters();
		this.PopulateComputerIcons();
	}

	/// <summary>
	/// Each physics step lowers the Image colour alpha of every canister and computer image by
	/// 0.05, clamped to [0, 1]. From full alpha that is 0.95 after the first step and 0 after
	/// twenty steps.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.requestedRestart > Time.time && this.allIcons != null)
		{
			foreach (MaterialInventoryIcon x in this.allIcons)
			{
				float canisterAlpha = x.Canister.color.a - 0.05f;
				Color canisterColor = x.Canister.color;
				canisterColor.a = Mathf.Clamp(canisterAlpha, 0f, 1f);
				x.Canister.color = canisterColor;
				float computerAlpha = x.Computer.color.a - 0.05f;
				Color computerColor = x.Computer.color;
				computerColor.a = Mathf.Clamp(computerAlpha, 0f, 1f);
				x.Computer.color = computerColor;
				// An icon stops counting as fading only once both of its images are back at full
				// alpha.
				if (canisterColor.a >= 1f && computerColor.a >= 1f)
				{
					x.IsFading = false;
				}
			}
			// Once no icon is fading, the task regenerates and the deadline is disarmed (the
			// regeneration arms it again, so it is disarmed after).
			if (this.allIcons.TrueForAll((MaterialInventoryIcon x) => !x.IsFading))
			{
				this.StartTask();
				this.requestedRestart = float.PositiveInfinity;
			}
		}
	}

	/// <summary>
	/// Every computer slot except the last gets a sprite from iconSprites that no earlier slot
	/// used, tinted with the colors entry at that sprite's index. The last slot is blanked to a
	/// null sprite and white, and the method returns there.
	/// </summary>
	private void PopulateComputerIcons()
	{
		List<Sprite> usedIcons = new List<Sprite>();
		for (int i = 0; i < this.computerIcons.Length; i++)
		{
			GameObject iconObject = this.computerIcons[i];
			Image iconImage = iconObject.GetComponent<Image>();
			if (i == this.computerIcons.Length - 1)
			{
				iconImage.sprite = null;
				iconImage.color = Color.white;
				return;
			}
			Sprite sprite = null;
			// Candidates are drawn at random and removed from a fresh copy for each slot, so a
			// slot tries every sprite at most once before ending with null.
			List<Sprite> candidates = new List<Sprite>(this.iconSprites);
			while (candidates.Count > 0)
			{
				int index = this.rng.Next(0, candidates.Count);
				Sprite candidate = candidates[index];
				candidates.RemoveAt(index);
				if (!usedIcons.Contains(candidate))
				{
					sprite = candidate;
					break;
				}
			}
			iconImage.sprite = sprite;
			// FindIndex gives the chosen sprite's position in iconSprites. For example, a sprite
			// stored at iconSprites[4] gets the tint colors[4].
			iconImage.color = this.colors[System.Array.FindIndex(this.iconSprites, delegate(Sprite x)
			{
				return x != null && iconImage.sprite != null && x == iconImage.sprite;
			})];
			iconObject.transform.localPosition = new Vector3(iconObject.transform.localPosition.x, iconObject.transform.localPosition.y, 0f);
			usedIcons.Add(sprite);
		}
	}

	/// <summary>
	/// Picks seven distinct indices from 0 to 14, so iconSprites needs at least 15 entries.
	/// Duplicates are rejected and drawn again until seven are found.
	/// </summary>
	private void GenerateRandomCanisters()
	{
		List<int> picks = new List<int>();
		while (picks.Count < 7)
		{
			int pick = this.rng.Next(0, 15);
			if (!picks.Contains(pick))
			{
				picks.Add(pick);
			}
		}
		// Canister slots are handled as two halves split at iconSprites.Length / 2. Each pass dims
		// the partner slot in the other half to CanvasRenderer alpha 0.1 and clears the sprites of
		// slots i and i + half. With 16 sprites, passes 0 to 7 dim slots 8 to 15, passes 8 to 15
		// dim slots 0 to 7, and slots 0 to 23 are cleared, so canisterIcons needs at least one and
		// a half times as many entries as iconSprites.
		for (int i = 0; i < this.iconSprites.Length; i++)
		{
			if (i > this.iconSprites.Length / 2 - 1)
			{
				this.canisterIcons[i - this.iconSprites.Length / 2].canvasRenderer.SetAlpha(0.1f);
			}
			else
			{
				this.canisterIcons[i + this.iconSprites.Length / 2].canvasRenderer.SetAlpha(0.1f);
			}
			this.canisterIcons[i + this.iconSprites.Length / 2].sprite = null;
			this.canisterIcons[i].sprite = null;
			this.canisterIcons[i].color = Color.white;
		}
		this.allIcons = new List<MaterialInventoryIcon>();
		// The seven picks fill canister slots in the second half. With 16 sprites, picks 0 to 2 go
		// to slots 8 to 10 and picks 3 to 6 go to slots 8 to 11. Pick j always pairs with
		// computerIcons[j], so computerIcons needs at least seven entries.
		for (int j = 0; j < 7; j++)
		{
			Sprite sprite = this.iconSprites[picks[j]];
			Image canister = null;
			Image computer = null;
			if (j >= 3)
			{
				canister = this.canisterIcons[j - 3 + this.iconSprites.Length / 2];
				computer = this.computerIcons[j].GetComponent<Image>();
			}
			else
			{
				canister = this.canisterIcons[j + this.iconSprites.Length / 2];
				computer = this.computerIcons[j].GetComponent<Image>();
			}
			// The CanvasRenderer alpha of 0.1 is separate from the Image colour alpha, which the
			// white colour below sets to 1.
			canister.canvasRenderer.SetAlpha(0.1f);
			canister.sprite = sprite;
			canister.color = Color.white;
			computer.color = this.colors[0];
			this.allIcons.Add(new MaterialInventoryIcon { Canister = canister, Computer = computer });
		}
		// The computer starts on the first icon.
		this.allIcons[0].IsOnComputer = true;
	}

	/// <summary>
	/// Both lookups match only icons marked IsOnComputer, so selectedOnComputer is either null or
	/// an icon on the computer. Each SelectIcon call below runs the win check, so one press can run
	/// it up to three times.
	/// </summary>
	public void SelectActiveIcon()
	{
		this.ChangeSelectButtonColor(true);
		// The icon on the computer is deselected first; it is selected again only when it was not
		// selected, so the button toggles it.
		MaterialInventoryIcon onComputer = this.allIcons.Find((MaterialInventoryIcon x) => x.IsOnComputer);
		MaterialInventoryIcon selectedOnComputer = this.allIcons.Find((MaterialInventoryIcon x) => x.IsSelected && x.IsOnComputer);
		if (onComputer != null)
		{
			this.SelectIcon(onComputer, false);
		}
		if (selectedOnComputer != null)
		{
			this.SelectIcon(selectedOnComputer, false);
		}
		if (onComputer == null)
		{
			return;
		}
		// This point is reached only when onComputer is set. The icon is selected unless it was
		// already the selected one on the computer, in which case it stays deselected.
		if (onComputer == null || selectedOnComputer == null || onComputer != selectedOnComputer)
		{
			this.SelectIcon(onComputer, true);
			return;
		}
		this.SelectIcon(onComputer, false);
	}

	/// <summary>
	/// Also pushes the button to z = -20. It takes colors[0] when on is true and disabledColor when
	/// it is false; SelectActiveIcon always passes true.
	/// </summary>
	public void ChangeSelectButtonColor(bool on)
	{
		RectTransform rectTransform = (RectTransform)this.selectBtn.transform;
		this.selectBtn.transform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, -20f);
		this.selectBtn.color = (on ? this.colors[0] : this.disabledColor);
	}

	/// <summary>
	/// Selecting multiplies the canister tint by 0.7 in red, green and blue. Alpha stays as it was,
	/// because the three-argument Color has alpha 1. A white canister becomes (0.7, 0.7, 0.7), and
	/// selecting it again darkens it to 0.49. Deselecting resets the tint to colors[0].
	/// </summary>
	private void SelectIcon(MaterialInventoryIcon icon, bool match)
	{
		if (match)
		{
			icon.IsSelected = true;
			Image canister = icon.Canister;
			canister.color *= new Color(0.7f, 0.7f, 0.7f);
		}
		else
		{
			Image canister = icon.Canister;
			icon.IsSelected = false;
			canister.color = this.colors[0];
		}
		this.CheckWinCondition();
	}

	/// <summary>
	/// The task clears when every icon is either selected or the one on the computer. The icon on
	/// the computer counts whatever its selection state, so with the other six selected, the check
	/// passes even during a deselect call.
	/// </summary>
	private void CheckWinCondition()
	{
		bool allCleared = true;
		foreach (MaterialInventoryIcon materialInventoryIcon in this.allIcons)
		{
			if (!materialInventoryIcon.IsSelected && !materialInventoryIcon.IsOnComputer)
			{
				allCleared = false;
				break;
			}
		}
		if (allCleared)
		{
			base.RunProgressionSequence(SequenceItemTag.TaskClear, null);
		}
	}

	/// <summary>
	/// A negative idx moves to the next slot (down). Zero or a positive idx moves to the previous
	/// slot.
	/// </summary>
	public void SelectNewIcon(int idx)
	{
		this.ChangeComputerIcon(idx < 0);
	}

	/// <summary>
	/// First zeroes z on the last computer slot and on every icon's computer image, and takes as
	/// current the last icon, in list order, that is marked on the computer. Up moves to the
	/// previous slot and wraps from slot 0 to the last; down moves to the next slot and wraps from
	/// the last to slot 0. Each move clears the mark and shows the canister on the old icon, sets
	/// the mark and shows the computer image on the new icon, flags both as fading and plays
	/// sfx[1].
	/// </summary>
	private void ChangeComputerIcon(bool down)
	{
		GameObject lastSlot = this.computerIcons[this.computerIcons.Length - 1];
		if (lastSlot != null)
		{
			lastSlot.transform.localPosition = new Vector3(lastSlot.transform.localPosition.x, lastSlot.transform.localPosition.y, 0f);
		}
		MaterialInventoryIcon current = null;
		foreach (MaterialInventoryIcon icon in this.allIcons)
		{
			icon.Computer.transform.localPosition = new Vector3(icon.Computer.transform.localPosition.x, icon.Computer.transform.localPosition.y, 0f);
			if (icon.IsOnComputer)
			{
				current = icon;
			}
		}
		// Moving happens only when some icon owns the last computer slot and an icon is on the
		// computer. With the seven icons paired to computerIcons[0] to [6], that holds for a
		// seven-entry computerIcons.
		if (this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == lastSlot) != null && current != null)
		{
			if (!down)
			{
				if (current.Computer.gameObject == this.computerIcons[0])
				{
					int lastIndex = this.computerIcons.Length - 1;
					MaterialInventoryIcon last = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[lastIndex]);
					current.IsOnComputer = false;
					current.IsFading = true;
					current.Canister.gameObject.SetActive(true);
					current.Computer.gameObject.SetActive(false);
					last.IsOnComputer = true;
					last.IsFading = true;
					last.Canister.gameObject.SetActive(false);
					last.Computer.gameObject.SetActive(true);
					this.sfx[1].PlaySfx();
					return;
				}
				// Slot 0 was handled above, so a match here is at i of at least 1 and slot i - 1
				// exists. Find runs immediately, so the lambda reads the current i.
				int i = 0;
				while (i < this.computerIcons.Length)
				{
					if (!(this.computerIcons[i] != current.Computer.gameObject))
					{
						MaterialInventoryIcon previous = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[i - 1]);
						current.IsOnComputer = false;
						current.IsFading = true;
						current.Canister.gameObject.SetActive(true);
						current.Computer.gameObject.SetActive(false);
						previous.IsOnComputer = true;
						previous.IsFading = true;
						previous.Canister.gameObject.SetActive(false);
						previous.Computer.gameObject.SetActive(true);
						this.sfx[1].PlaySfx();
						return;
					}
					i++;
				}
				return;
			}
			if (current.Computer.gameObject == this.computerIcons[this.computerIcons.Length - 1])
			{
				MaterialInventoryIcon first = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[0]);
				current.IsOnComputer = false;
				current.IsFading = true;
				current.Canister.gameObject.SetActive(true);
				current.Computer.gameObject.SetActive(false);
				first.IsOnComputer = true;
				first.IsFading = true;
				first.Canister.gameObject.SetActive(false);
				first.Computer.gameObject.SetActive(true);
				this.sfx[1].PlaySfx();
				return;
			}
			// The last slot was handled above, so a match here always has a slot j + 1 to move to.
			for (int j = 0; j < this.computerIcons.Length; j++)
			{
				if (this.computerIcons[j] == current.Computer.gameObject)
				{
					MaterialInventoryIcon next = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[j + 1]);
					current.IsOnComputer = false;
					current.IsFading = true;
					current.Canister.gameObject.SetActive(true);
					current.Computer.gameObject.SetActive(false);
					next.IsOnComputer = true;
					next.IsFading = true;
					next.Canister.gameObject.SetActive(false);
					next.Computer.gameObject.SetActive(true);
					this.sfx[1].PlaySfx();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Deactivates every canister image's GameObject, including slots that none of the seven icons
	/// uses.
	/// </summary>
	private void DisableAllCanisters()
	{
		Image[] canisters = this.canisterIcons;
		for (int i = 0; i < canisters.Length; i++)
		{
			canisters[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Restores the first child Image of the first two scrollBtns entries to btnSprites[0] and
	/// btnSprites[1].
	/// </summary>
	public void ReleaseScrollButton()
	{
		Image[] scrollButtons = this.scrollBtns;
		Image firstIcon = scrollButtons[0].transform.GetChild(0).GetComponent<Image>();
		Image secondIcon = scrollButtons[1].transform.GetChild(0).GetComponent<Image>();
		firstIcon.sprite = this.btnSprites[0];
		secondIcon.sprite = this.btnSprites[1];
	}

	/// <summary>
	/// Holds per-icon state pairing a canister Image with a computer Image. GenerateRandomCanisters
	/// sets IsOnComputer on one icon, and ChangeComputerIcon moves it between icons. SelectIcon
	/// sets or clears IsSelected. IsFading is set on both icons of a move and cleared by
	/// FixedUpdate once both images reach full alpha.
	/// </summary>
	private class MaterialInventoryIcon
	{
		private Image canister;
		private Image computer;
		private bool isSelected;
		private bool isFading;
		private bool isOnComputer;

		public Image Canister
		{
			get { return this.canister; }
			set { this.canister = value; }
		}

		public Image Computer
		{
			get { return this.computer; }
			set { this.computer = value; }
		}

		public bool IsSelected
		{
			get { return this.isSelected; }
			set { this.isSelected = value; }
		}

		public bool IsFading
		{
			get { return this.isFading; }
			set { this.isFading = value; }
		}

		public bool IsOnComputer
		{
			get { return this.isOnComputer; }
			set { this.isOnComputer = value; }
		}
	}
}
