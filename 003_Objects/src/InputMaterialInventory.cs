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

    [SerializeField] private Color[] colors;
    [SerializeField] private Color disabledColor;
    private System.Random rng;
    private List<MaterialInventoryIcon> allIcons;
	private float requestedRestart;


    protected override void OnEnable()
	{
		this.StartTask();
	}

	private void StartTask()
	{
		// Enabling sets a three second restart deadline; FixedUpdate fades icons only while it is
		// pending.
		this.requestedRestart = Time.time + 3f;
		this.rng = new System.Random();
		this.GenerateRandomCanisters();
		this.PopulateComputerIcons();
	}

	private void FixedUpdate()
	{
		if (this.requestedRestart > Time.time && this.allIcons != null)
		{
			foreach (MaterialInventoryIcon x in this.allIcons)
			{
				// Alpha drops by 0.05 per fixed step and is clamped to 0 to 1.
				float num = x.Canister.color.a - 0.05f;
				Color color = x.Canister.color;
				color.a = Mathf.Clamp(num, 0f, 1f);
				x.Canister.color = color;
				float num2 = x.Computer.color.a - 0.05f;
				Color color2 = x.Computer.color;
				color2.a = Mathf.Clamp(num2, 0f, 1f);
				x.Computer.color = color2;
				// IsFading clears only when both alphas are at 1, which the decreasing fade above
				// reaches only if they already were.
				if (color.a >= 1f && color2.a >= 1f)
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

	private void PopulateComputerIcons()
	{
		List<Sprite> usedIcons = new List<Sprite>();
		for (int i = 0; i < this.computerIcons.Length; i++)
		{
			GameObject gameObject = this.computerIcons[i];
			Image component = gameObject.GetComponent<Image>();
			// The last computer slot is left blank and ends the fill, so it never takes a sprite.
			if (i == this.computerIcons.Length - 1)
			{
				component.sprite = null;
				component.color = Color.white;
				return;
			}
			Sprite sprite = null;
			List<Sprite> list = new List<Sprite>(this.iconSprites);
			// Candidates are drawn at random without replacement until one not used yet is found;
			// if all are used, the sprite stays null.
			while (list.Count > 0)
			{
				int index = this.rng.Next(0, list.Count);
				Sprite sprite2 = list[index];
				list.RemoveAt(index);
				if (!usedIcons.Contains(sprite2))
				{
					sprite = sprite2;
					break;
				}
			}
			component.sprite = sprite;
			// The colour comes from colors at the sprite's index in iconSprites; a null sprite
			// gives index -1 and throws.
			component.color = this.colors[System.Array.FindIndex(this.iconSprites, delegate(Sprite x)
			{
				return x != null && component.sprite != null && x == component.sprite;
			})];
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0f);
			usedIcons.Add(sprite);
		}
	}

	private void GenerateRandomCanisters()
	{
		List<int> list = new List<int>();
		// Seven distinct indexes are drawn from 0 to 14, so iconSprites needs at least fifteen
		// entries.
		while (list.Count < 7)
		{
			int item = this.rng.Next(0, 15);
			if (!list.Contains(item))
			{
				list.Add(item);
			}
		}
		for (int i = 0; i < this.iconSprites.Length; i++)
		{
			// The canisterIcons array is split in halves of iconSprites.Length / 2; each entry
			// dims its partner in the other half to 0.1 alpha.
			if (i > this.iconSprites.Length / 2 - 1)
			{
				this.canisterIcons[i - this.iconSprites.Length / 2].canvasRenderer.SetAlpha(0.1f);
			}
			else
			{
				this.canisterIcons[i + this.iconSprites.Length / 2].canvasRenderer.SetAlpha(0.1f);
			}
			// With i from the upper half this reaches past iconSprites.Length, so canisterIcons
			// must be at least one and a half times that long.
			this.canisterIcons[i + this.iconSprites.Length / 2].sprite = null;
			this.canisterIcons[i].sprite = null;
			this.canisterIcons[i].color = Color.white;
		}
		this.allIcons = new List<MaterialInventoryIcon>();
		for (int j = 0; j < 7; j++)
		{
			int num = list[j];
			Sprite sprite = this.iconSprites[num];
			Image image = null;
			Image image2 = null;
			// Picks 0 to 2 map to the start of the upper half; picks 3 to 6 start again at that
			// same point, so both map to upper half slots 0 onward.
			if (j >= 3)
			{
				image = this.canisterIcons[j - 3 + this.iconSprites.Length / 2];
				image2 = this.computerIcons[j].GetComponent<Image>();
			}
			else
			{
				image = this.canisterIcons[j + this.iconSprites.Length / 2];
				image2 = this.computerIcons[j].GetComponent<Image>();
			}
			image.canvasRenderer.SetAlpha(0.1f);
			image.sprite = sprite;
			image.color = Color.white;
			image2.color = this.colors[0];
			this.allIcons.Add(new MaterialInventoryIcon { Canister = image, Computer = image2 });
		}
		// The computer starts on the first icon.
		this.allIcons[0].IsOnComputer = true;
	}

	public void SelectActiveIcon()
	{
		this.ChangeSelectButtonColor(true);
		// The icon on the computer is deselected first; it is selected again only when it was not
		// selected, so the button toggles it.
		MaterialInventoryIcon materialInventoryIcon = this.allIcons.Find((MaterialInventoryIcon x) => x.IsOnComputer);
		MaterialInventoryIcon materialInventoryIcon2 = this.allIcons.Find((MaterialInventoryIcon x) => x.IsSelected && x.IsOnComputer);
		if (materialInventoryIcon != null)
		{
			this.SelectIcon(materialInventoryIcon, false);
		}
		if (materialInventoryIcon2 != null)
		{
			this.SelectIcon(materialInventoryIcon2, false);
		}
		// With no icon on the computer, selections are cleared and nothing new is chosen.
		if (materialInventoryIcon == null)
		{
			return;
		}
		if (materialInventoryIcon == null || materialInventoryIcon2 == null || materialInventoryIcon != materialInventoryIcon2)
		{
			this.SelectIcon(materialInventoryIcon, true);
			return;
		}
		this.SelectIcon(materialInventoryIcon, false);
	}

	public void ChangeSelectButtonColor(bool on)
	{
		RectTransform rectTransform = (RectTransform)this.selectBtn.transform;
		// The select button is pulled to z of -20 each time its colour changes.
		Vector3 vector = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, -20f);
		this.selectBtn.transform.localPosition = vector;
		this.selectBtn.color = (on ? this.colors[0] : this.disabledColor);
	}

	private void SelectIcon(MaterialInventoryIcon icon, bool match)
	{
		if (match)
		{
			icon.IsSelected = true;
			Image canister = icon.Canister;
			// Selection darkens the canister to 70 percent per channel; repeated selection
			// compounds the darkening.
			canister.color *= new Color(0.7f, 0.7f, 0.7f);
		}
		else
		{
			Image canister2 = icon.Canister;
			icon.IsSelected = false;
			canister2.color = this.colors[0];
		}
		this.CheckWinCondition();
	}

	private void CheckWinCondition()
	{
		bool flag = true;
		foreach (MaterialInventoryIcon materialInventoryIcon in this.allIcons)
		{
			// The task clears when every icon is either selected or shown on the computer.
			if (!materialInventoryIcon.IsSelected && !materialInventoryIcon.IsOnComputer)
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			base.RunProgressionSequence(SequenceItemTag.TaskClear, null);
		}
	}

	public void SelectNewIcon(int idx)
	{
		// A negative index scrolls down, zero or positive scrolls up.
		this.ChangeComputerIcon(idx < 0);
	}

	private void ChangeComputerIcon(bool down)
	{
		GameObject gameObject = this.computerIcons[this.computerIcons.Length - 1];
		if (gameObject != null)
		{
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0f);
		}
		MaterialInventoryIcon materialInventoryIcon = null;
		foreach (MaterialInventoryIcon materialInventoryIcon2 in this.allIcons)
		{
			materialInventoryIcon2.Computer.transform.localPosition = new Vector3(materialInventoryIcon2.Computer.transform.localPosition.x, materialInventoryIcon2.Computer.transform.localPosition.y, 0f);
			if (materialInventoryIcon2.IsOnComputer)
			{
				materialInventoryIcon = materialInventoryIcon2;
			}
		}
		// Scrolling happens only if the last computer slot belongs to some icon and one icon is
		// currently on the computer.
		if (this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == gameObject) != null && materialInventoryIcon != null)
		{
			if (!down)
			{
				// Scrolling up from the first slot wraps to the last slot.
				if (materialInventoryIcon.Computer.gameObject == this.computerIcons[0])
				{
					int num = this.computerIcons.Length - 1;
					MaterialInventoryIcon materialInventoryIcon3 = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[num]);
					materialInventoryIcon.IsOnComputer = false;
					materialInventoryIcon.IsFading = true;
					materialInventoryIcon.Canister.gameObject.SetActive(true);
					materialInventoryIcon.Computer.gameObject.SetActive(false);
					materialInventoryIcon3.IsOnComputer = true;
					materialInventoryIcon3.IsFading = true;
					materialInventoryIcon3.Canister.gameObject.SetActive(false);
					materialInventoryIcon3.Computer.gameObject.SetActive(true);
					this.sfx[1].PlaySfx();
					return;
				}
				int i = 0;
				while (i < this.computerIcons.Length)
				{
					if (!(this.computerIcons[i] != materialInventoryIcon.Computer.gameObject))
					{
						// Otherwise the icon in the slot before the current one takes over the
						// computer.
						MaterialInventoryIcon materialInventoryIcon4 = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[i - 1]);
						materialInventoryIcon.IsOnComputer = false;
						materialInventoryIcon.IsFading = true;
						materialInventoryIcon.Canister.gameObject.SetActive(true);
						materialInventoryIcon.Computer.gameObject.SetActive(false);
						materialInventoryIcon4.IsOnComputer = true;
						materialInventoryIcon4.IsFading = true;
						materialInventoryIcon4.Canister.gameObject.SetActive(false);
						materialInventoryIcon4.Computer.gameObject.SetActive(true);
						this.sfx[1].PlaySfx();
						return;
					}
					i++;
				}
				return;
			}
			// Scrolling down from the last slot wraps to the first.
			if (materialInventoryIcon.Computer.gameObject == this.computerIcons[this.computerIcons.Length - 1])
			{
				MaterialInventoryIcon materialInventoryIcon5 = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[0]);
				materialInventoryIcon.IsOnComputer = false;
				materialInventoryIcon.IsFading = true;
				materialInventoryIcon.Canister.gameObject.SetActive(true);
				materialInventoryIcon.Computer.gameObject.SetActive(false);
				materialInventoryIcon5.IsOnComputer = true;
				materialInventoryIcon5.IsFading = true;
				materialInventoryIcon5.Canister.gameObject.SetActive(false);
				materialInventoryIcon5.Computer.gameObject.SetActive(true);
				this.sfx[1].PlaySfx();
				return;
			}
			for (int j = 0; j < this.computerIcons.Length; j++)
			{
				if (this.computerIcons[j] == materialInventoryIcon.Computer.gameObject)
				{
					// Otherwise the icon in the next slot takes over.
					MaterialInventoryIcon materialInventoryIcon6 = this.allIcons.Find((MaterialInventoryIcon x) => x.Computer.gameObject == this.computerIcons[j + 1]);
					materialInventoryIcon.IsOnComputer = false;
					materialInventoryIcon.IsFading = true;
					materialInventoryIcon.Canister.gameObject.SetActive(true);
					materialInventoryIcon.Computer.gameObject.SetActive(false);
					materialInventoryIcon6.IsOnComputer = true;
					materialInventoryIcon6.IsFading = true;
					materialInventoryIcon6.Canister.gameObject.SetActive(false);
					materialInventoryIcon6.Computer.gameObject.SetActive(true);
					this.sfx[1].PlaySfx();
					return;
				}
			}
		}
	}

	private void DisableAllCanisters()
	{
		Image[] array = this.canisterIcons;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].gameObject.SetActive(false);
		}
	}

	public void ReleaseScrollButton()
	{
		Image[] array = this.scrollBtns;
		// Each scroll button's first child shows the sprite; index 0 gets the first button sprite
		// and index 1 the second.
		Image component = array[0].transform.GetChild(0).GetComponent<Image>();
		Image component2 = array[1].transform.GetChild(0).GetComponent<Image>();
		component.sprite = this.btnSprites[0];
		component2.sprite = this.btnSprites[1];
	}

	/// <summary>
	/// Pairs a canister image with its computer image and tracks selection, fading and which one is
	/// on the computer.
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
