/*
 * Turns one Unity selectable into a GamepadNavigationGridElement. MakeGridElement casts the
 * serialized selectable to the concrete control that type names. It builds a new element holding
 * that control and the shared highlight text, image and flag. Slider elements also take bounds and
 * a step. The nested EGamepadSelectorType picks the case.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class GamepadSelector : MonoBehaviour
{
	[Header("Selectable")]
	[SerializeField] private EGamepadSelectorType type;
	[SerializeField] private Selectable selectable;
	[Header("Graphic")]
	[SerializeField] private bool hightlightGraphic;
	[SerializeField] private Image graphic;
	[SerializeField] private TMP_Text textGraphic;

	public GamepadNavigationGridElement MakeGridElement()
	{
		switch (type)
		{
			case EGamepadSelectorType.Toggle:
				// The explicit cast throws InvalidCastException when selectable is not the control
				// type that type names, so the two fields must agree.
				Toggle toggle = (Toggle)selectable;
				return new GamepadNavigationGridElement()
				{
					onToggleTriggered = toggle,
					textHighlight = textGraphic,
					highlight = graphic,
					highlightImage = hightlightGraphic
				};

			// CycleButton and Button produce the same element.
			case EGamepadSelectorType.CycleButton:
			case EGamepadSelectorType.Button:
				Button button = (Button)selectable;
				GamepadNavigationGridElement element = new GamepadNavigationGridElement()
				{
					onButtonClick = button,
					textHighlight = textGraphic,
					highlight = graphic,
					highlightImage = hightlightGraphic
				};

				return element;

			case EGamepadSelectorType.Slider:
				Slider slider = (Slider)selectable;
				// Step is 1 for whole-number sliders, otherwise a tenth of the range: min 0 and
				// max 50 give 5.
				return new GamepadNavigationGridElement()
				{
					slider = slider,
					minValue = slider.minValue,
					maxValue = slider.maxValue,
					increaseValue = slider.wholeNumbers ? 1f : (slider.maxValue - slider.minValue) / 10f,
					textHighlight = textGraphic,
					highlight = graphic,
					highlightImage = hightlightGraphic
				};

			case EGamepadSelectorType.Dropdown:
				TMP_Dropdown tmpDropdown = (TMP_Dropdown)selectable;
				return new GamepadNavigationGridElement()
				{
					dropdown = tmpDropdown,
					textHighlight = textGraphic,
					highlight = graphic,
					highlightImage = hightlightGraphic
				};

			case EGamepadSelectorType.InputField:
				TMP_InputField tmpInputField = (TMP_InputField)selectable;
				return new GamepadNavigationGridElement()
				{
					inputField = tmpInputField,
					textHighlight = textGraphic,
					highlight = graphic,
					highlightImage = hightlightGraphic
				};
		}

		// None, or any value no case handles, yields null.
		return null;
	}
	
	[Serializable]
	public enum EGamepadSelectorType
	{
		None,
		Toggle,
		Slider,
		Button,
		CycleButton,
		Dropdown,
		InputField
	}	
}
