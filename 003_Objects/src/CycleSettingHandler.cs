using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public partial class CycleSettingHandler : MonoBehaviour {
    [HeaderAttribute("UI")]
    public Button button;

    public Image backgroundImage;

    public Image highlight;

    [HeaderAttribute("Text")] [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField] protected String[] possibleValues;
    [SerializeField] private String[] possibleValuesTranslationKeys;

    [HeaderAttribute("Icon")] [SerializeField]
    private bool isIconCycle;

    [SerializeField] private Image icon;
    [SerializeField] private Sprite[] possibleIcons;

    [HeaderAttribute("Options")] [SerializeField]
    private bool manualLoad;
    
    protected int internalState;
    private bool loaded;

    public void SetPossibleValues(String[] values) {
        possibleValues = values;
    }

    public void SetPossibleValuesTranslationKeys(String[] values) {
        possibleValuesTranslationKeys = values;
    }

    public int GetInternalState() {
        return internalState;
    }

    protected virtual void Start() {
        // Unless set to manual, load the values
        if (!manualLoad) {
            Load();
        }
    }

    /// <summary>
    /// Runs once per instance; later calls do nothing, even if the values have changed.
    /// </summary>
    public void Load() {
        //was throwing errors if there are too many calls (ex: when you switch in and out of main menu on PC)
        if (loaded) return;
        // Set the UI text to the default value
        SetValueToUI(internalState);
        loaded = true;
    }

    public void IncrementValueAndSetUI() {
        // The state is not wrapped here. SetValueToUI resets anything past the end to 0, which
        // makes the cycle wrap.
        internalState++;
        SetValueToUI(internalState);
    }

    public void SetValueToUI(int value) {
        if (isIconCycle) {
            // Safety clause
            if (icon == null) {
                return;
            }

            // Safety clause
            if (possibleIcons == null || possibleIcons.Length == 0) {
                return;
            }

            // If the value we receive is invalid, then set it to the first valid possible value
            if (value < 0 || value >= possibleIcons.Length) {
                value = 0;
            }

            // Between the range for internalState
            internalState = value % possibleIcons.Length;

            // Replace the icon inside UI
            icon.sprite = possibleIcons[internalState];
        }
        else {
            // Safety clause
            if (text == null) {
                return;
            }

            // Safety clause
            if (possibleValues == null || possibleValues.Length == 0) {
                return;
            }

            // Safety clause
            if (possibleValuesTranslationKeys == null || possibleValuesTranslationKeys.Length == 0) {
                return;
            }

            // If the value we receive is invalid, then set it to the first valid possible value
            if (value < 0 || value >= possibleValues.Length) {
                value = 0;
            }

            // Between the range for internalState
            internalState = value % possibleValues.Length;

            // Replace the text translation inside UI
            text.text = Loc.GetUIString(possibleValuesTranslationKeys[internalState]);
            // Turns the two literal characters backslash and n from the translation into real line
            // breaks.
            text.text = text.text.Replace(@"\n", Environment.NewLine);
        }
    }
    
    public int GetValueFromUI() {
        return internalState;
    }

    public void SetInteractable(bool interactable) {
        button.interactable = interactable;
    }
}
