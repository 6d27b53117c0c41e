/*
 * Holds gamepad-navigable UI entries as data. GamepadNavigationGridCollection groups grid elements
 * with extra helpers and a column length. GamepadNavigationGridElement keeps one entry's highlight
 * text, image and colours, the control it drives, an optional info button, slider bounds and step,
 * and a grid position.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class GamepadNavigationGridCollection
{
	public List<GamepadNavigationGridElement> elements;
	public List<GamepadNavigationHelper> otherHelpers;
	public int columnLength;

	/// <summary>
	/// Stores the given lists by reference, so later changes to them show through this collection.
	/// </summary>
	public GamepadNavigationGridCollection(List<GamepadNavigationGridElement> _elements,
		List<GamepadNavigationHelper> _helpers, int _length)
	{
		elements = _elements;
		otherHelpers = _helpers;
		columnLength = _length;
	}
}

[Serializable]
public partial class GamepadNavigationGridElement : MonoBehaviour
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
	public Toggle onToggleTriggered;
	public Action clickAction;
	[Header("Info Button")]
	public bool hasInfo;
	public Button infoButton;
	public EventTrigger infoEventTriggered;
	[Header("Slider Info")]
	public Slider slider;
	public bool canOnlyMoveWhenSelected;
	/// <summary>
	/// Step for each slider move; GamepadSelector sets it from the slider's range.
	/// </summary>
	public float increaseValue;
	public float minValue;
	public float maxValue;
	[Header("InputField")] 
	public TMP_InputField inputField;
	[Header("Dropdown")] 
	public TMP_Dropdown dropdown;
	[Header("Grid Position")] 
	public float x;
	public float y;
	[Header("Navigation")] 
	public bool selectItemOnNavigation;
}
