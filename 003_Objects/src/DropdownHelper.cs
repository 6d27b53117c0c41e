/*
 * Pairs with a TMP_Dropdown on the same object, which GetDropdown finds lazily and caches; every
 * public method does nothing while none is found. Option lists are filled from translation keys,
 * TranslationItems or raw strings. A separate label text follows the selected option, and a sound
 * plays on each change. Awake translates the options and subscribes UpdateLabel to onValueChanged,
 * and OnDestroy removes that listener. UpdateDropdown resizes the panel to the option count and
 * can put a fade on the template.
 */
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public partial class DropdownHelper : MonoBehaviour
{
	[Separator("UI", true)]
	[SerializeField]
	public TextMeshProUGUI mirrorLabel;
	[SerializeField]
	public float overrideFadeDuration;
	[SerializeField]
	public bool autoDropdownPanelSize;
	[SerializeField]
	public RectTransform dropdownPanel;
	[SerializeField]
	public float itemHeight;
	[SerializeField]
	public float initialHeight;
	[SerializeField]
	public TextMeshProUGUI labelText;
	[SerializeField]
	public string[] optionTranslateKeys;
	[SerializeField]
	public TranslationItem selectAllTranslation;

	[Separator("Sounds", true)]
	[SerializeField]
	private ESoundUI selectedSound;
	private TMP_Dropdown dropdown;

	void Awake()
	{
		if (this.GetDropdown() != null)
		{
			this.UpdateDropdownLabels();
			this.GetDropdown().onValueChanged.AddListener(new UnityAction<int>(this.UpdateLabel));
		}
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		if (this.GetDropdown() != null)
		{
			// A new delegate for the same method on the same object compares equal, so this
			// removes the one added in Awake.
			this.GetDropdown().onValueChanged.RemoveListener(new UnityAction<int>(this.UpdateLabel));
		}
	}

	public void UpdateLabel(int arg0)
	{
		// An out-of-range arg0 returns before options is indexed.
		if (this.labelText == null || this.GetDropdown() == null || arg0 < 0 || arg0 >= this.GetDropdown().options.Count || this.GetDropdown().options[arg0] == null)
		{
			return;
		}
		this.labelText.SetTextAndTranslate(this.GetDropdown().options[arg0].text, this.mirrorLabel);
		if (this.selectedSound != ESoundUI.None)
		{
			SoundUI.Instance.PlaySound(this.selectedSound);
		}
	}

	public void UpdateDropdownLabels()
	{
		if (this.GetDropdown() == null)
		{
			return;
		}
		// Keys map to options by index; an empty key or one past the option count is skipped, so 3
		// keys over 2 options leave the third unused.
		for (int i = 0; i < this.optionTranslateKeys.Length; i++)
		{
			string key = this.optionTranslateKeys[i];
			if (!string.IsNullOrEmpty(key) && this.GetDropdown().options.Count > i)
			{
				string translation = LocalizationManager.GetTranslation(key);
				this.GetDropdown().options[i].text = translation;
			}
		}
		this.UpdateDropdown();
		this.UpdateLabel(this.GetDropdown().value);
	}

	public void UpdateDropdown()
	{
		if (this.GetDropdown() == null || this.dropdown.template == null)
		{
			return;
		}
		if (this.autoDropdownPanelSize)
		{
			// For example, 4 options, itemHeight 30 and initialHeight 20 give a panel 140 high;
			// the width is kept.
			this.dropdownPanel.sizeDelta = new Vector2(this.dropdownPanel.sizeDelta.x, this.dropdown.options.Count * this.itemHeight + this.initialHeight);
		}
		// Only a positive override adds the fade, and the fade has zero delay.
		if (this.overrideFadeDuration > 0f)
		{
			this.dropdown.template.gameObject.AddOrSetComponent(new CanvasGroupFade
			{
				delay = 0f,
				duration = this.overrideFadeDuration
			});
		}
	}

	public void InsertDropdownValue(int position, TranslationItem translation)
	{
		if (this.GetDropdown() == null)
		{
			return;
		}
		string label = (string.IsNullOrEmpty(translation.key) ? translation.fallbackValue : LocalizationManager.GetTranslation(translation.key));
		List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
		options.Add(new TMP_Dropdown.OptionData(label));
		// Position may range from 0 to the option count, where the count appends; List.InsertRange
		// throws outside that range. The label and panel size are not refreshed here.
		this.GetDropdown().options.InsertRange(position, options);
	}

	public void SetDropdownValues(string[] values, string[] translations)
	{
		if (this.GetDropdown() == null)
		{
			return;
		}
		// Translations are used only when the arrays have equal length, so 3 values with 2
		// translations show the raw values.
		bool useTranslations = translations != null && translations.Length == values.Length;
		List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
		for (int i = 0; i < values.Length; i++)
		{
			string label = values[i];
			if (useTranslations)
			{
				label = LocalizationManager.GetTranslation(translations[i]);
			}
			options.Add(new TMP_Dropdown.OptionData(label));
		}
		// Replaces the whole list; labelText is not touched here.
		this.GetDropdown().options = options;
	}

	public void SetDropdownValues(TranslationItem[] translationItems)
	{
		if (this.GetDropdown() == null || translationItems == null)
		{
			return;
		}
		List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
		for (int i = 0; i < translationItems.Length; i++)
		{
			TranslationItem translationItem = translationItems[i];
			// An empty key falls back to the item's fallbackValue, as in InsertDropdownValue.
			options.Add(new TMP_Dropdown.OptionData(string.IsNullOrEmpty(translationItem.key) ? translationItem.fallbackValue : LocalizationManager.GetTranslation(translationItem.key)));
		}
		this.GetDropdown().options = options;
	}

	public void ClearDropdownValues()
	{
		if (this.GetDropdown() == null)
		{
			return;
		}
		this.GetDropdown().options.Clear();
	}

	public void CheckToGetDropdown()
	{
		if (this.dropdown != null)
		{
			return;
		}
		TMP_Dropdown y;
		// If the object has no TMP_Dropdown, the field stays null and the lookup is tried again on
		// the next call.
		if (this.TryGetComponent<TMP_Dropdown>(out y))
		{
			this.dropdown = y;
		}
	}

	/// <summary>The helper on the dropdown's object, added when it has none.</summary>
	public static DropdownHelper Get(TMP_Dropdown dropdown)
	{
		return dropdown.TryGetComponent(out DropdownHelper helper) ? helper : dropdown.gameObject.AddComponent<DropdownHelper>();
	}

	/// <summary>Takes the dropdown and its labels up again, as after the list is rebuilt.</summary>
	public DropdownHelper Init()
	{
		if (this.GetDropdown() != null)
			this.UpdateDropdownLabels();
		return this;
	}

	public TMP_Dropdown GetDropdown()
	{
		this.CheckToGetDropdown();
		return this.dropdown;
	}
}
