using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The button as the card game sets it up: its click, its tooltip, its colours and whether it is shown.
/// </summary>
public partial class SpriteButton
{
	/// <summary>How light the button's colours are drawn from its base colour.</summary>
	public enum ColorVariant
	{
		Normal,
		Light,
		Dark
	}

	public string tooltipTitle;

	public string tooltipBody;

	/// <summary>The button's own rect is the area SpriteButtonHandler tests the pointer against.</summary>
	private void Awake() => this.bounds = this.transform as RectTransform;

	/// <summary>The button's click, which fires on release.</summary>
	public UnityEvent onClick => this.onRelease ??= new UnityEvent();

	/// <summary>Whether the button is shown.</summary>
	public bool active
	{
		get => this.gameObject.activeSelf;
		set => this.gameObject.SetActive(value);
	}

	public void Interactable(bool value)
	{
		this.interactable = value;
	}

	/// <summary>Tints the button's pictures with the colour, lighter or darker as the variant says.</summary>
	public void SetColors(Color color, ColorVariant variant)
	{
		Color tint = variant switch
		{
			ColorVariant.Light => Color.Lerp(color, Color.white, 0.5f),
			ColorVariant.Dark => Color.Lerp(color, Color.black, 0.5f),
			_ => color
		};
		foreach (SpriteRenderer picture in this.GetComponentsInChildren<SpriteRenderer>(true))
		{
			picture.color = tint;
		}
	}

	/// <summary>The button's only click action.</summary>
	public void SetOnClick(UnityAction action)
	{
		this.onClick.RemoveAllListeners();
		this.onClick.AddListener(action);
	}

	/// <summary>Presses and releases the button as a player would.</summary>
	public void ForceClick()
	{
		this.onPress?.Invoke();
		this.onClick.Invoke();
	}
}
