/*
 * Holds one control's gamepad navigation data as a component: highlight text, image and colours;
 * the control it triggers, which can be a button, event trigger, toggle, sprite button or
 * callback; an optional info button; slider limits and step; input-field paste settings; a
 * dropdown; and a list of explicit navigations.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public partial class GamepadNavigationHelper : MonoBehaviour
{
	[Header("Highlight")]
	public TMP_Text textHighlight;
	public Image highlight;
	public bool highlightImage;
	public Color highlightedColor;
	public Color unhighlightedColor;
	[Header("Events")]
	public Button onButtonClick;
	public EventTrigger onEventTriggered;
	public Toggle onToggleSelected;
	public SpriteButton spriteButtonTriggered;
	public Action clickAction;
	[Header("Info Button")]
	public bool hasInfo;
	public Button infoButton;
	public EventTrigger infoEventTriggered;
	[Header("Slider Info")]
	public Slider slider;
	public bool canOnlyMoveWhenSelected;
	public float increaseValue;
	public float minValue;
	public float maxValue;
	[Header("Input Field")]
	public bool hasInputField;
	public TMP_InputField inputField;
	public bool canPaste;
	public int maxPasteValue;
	[Header("Dropdown")]
	public bool hasDropdown;
	public TMP_Dropdown dropdown;
	[Header("Navigation")]
	public bool selectItemOnNavigation;
	/// <summary>
	/// A list, so one helper can hold several explicit navigations.
	/// </summary>
	public List<GamepadNavigation> explicitNavigations;
}
