/*
 * Slider version of the setting value handler. While a value label exists, it polls every 0.1 s to
 * refresh the label and, if a change was flagged, to check opposing settings and call SetValue;
 * slider events run the same routine at once. SetValueToUI widens the range to fit incoming values
 * and flags the change. SyncMinMaxValues either restores the range recorded in Awake or replaces
 * it.
 */
using Velnodex;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    #nullable disable
    public class SliderSettingValueHandler : SettingValueHandler
    {
      public Slider slider;
      public TextMeshProUGUI valueText;
      /// <summary>
      /// Set by SetValueToUI when it moves the slider, and cleared by the next
      /// SetValueWithoutSending, so each flagged change is sent once.
      /// </summary>
      private bool ValueChanged;
      /// <summary>
      /// With DefaultMax, holds the slider range from Awake; SyncMinMaxValues falls back to it when
      /// given -1.
      /// </summary>
      private float DefaultMin;
      private float DefaultMax;

      private void Awake()
      {
        this.DefaultMin = this.slider.minValue;
        this.DefaultMax = this.slider.maxValue;
      }

      private void Start()
      {
        // The first call comes after 0.1 s and then repeats every 0.1 s; there is no polling
        // without a label.
        if (this.valueText != null)
          this.InvokeRepeating(nameof (SetValueWithoutSending), 0.1f, 0.1f);
        this.slider.onValueChanged.AddListener(new UnityAction<float>(this.OnSliderValueChanged));
      }

      private new void SetValueWithoutSending()
      {
        // The label shows (int)(value × valueMultiplier + valueOffset), truncated toward zero;
        // e.g. value 0.75 with multiplier 100 and offset 0 shows 75.
        if (this.valueText != null)
          this.valueText.text = ((int) (this.slider.value * this.valueMultiplier + this.valueOffset)).ToString();
        // Without a flagged change, only the label is updated.
        if (!this.ValueChanged)
          return;
        this.ValueChanged = false;
        this.CheckOpposingSettings(this.slider.value);
        this.SendSettings();
      }

      public void SendSettings() => this.SetValue();

      private void OnSliderValueChanged(float a) => this.SetValueWithoutSending();

      public void UpdateSliderRange(float minValue, float maxValue)
      {
        this.slider.minValue = minValue;
        this.slider.maxValue = maxValue;
      }

      public override void SyncMinMaxValues(int overrideMinValue, int overrideMaxValue)
      {
        // -1 keeps the default bound; e.g. (-1, 200) restores the Awake minimum, sets the maximum
        // to 200 and clamps the value into the new range.
        if (overrideMinValue == -1)
          this.slider.minValue = this.DefaultMin;
        else
          this.slider.minValue = overrideMinValue;
        if (overrideMaxValue == -1)
          this.slider.maxValue = this.DefaultMax;
        else
          this.slider.maxValue = overrideMaxValue;
        this.slider.value = Mathf.Clamp(this.slider.value, this.slider.minValue, this.slider.maxValue);
      }

      public override void SetValueToUI(float value)
      {
        // Before the network player config is initialized, the value is dropped and only
        // receivedNewSettings is cleared.
        if (!NetworkConfigMonoBehaviour<PlayerMonoBehaviour>.IsInitialized)
        {
          this.receivedNewSettings = false;
        }
        else
        {
          // The range grows to fit the value instead of clamping it; e.g. 150 on a 0 to 100 slider
          // raises the maximum to 150.
          if (this.slider.minValue > value)
            this.slider.minValue = value;
          if (this.slider.maxValue < value)
            this.slider.maxValue = value;
          // An equal value is skipped unless new settings were flagged as received.
          if (!this.receivedNewSettings && this.slider.value == value)
            return;
          if (this.slider != null)
          {
            // The flag is set before the assignment, so the onValueChanged event raised by a
            // differing value sends it through SetValue at once. An equal value raises no event,
            // and the next poll sends it.
            this.ValueChanged = true;
            this.slider.value = value;
            // The target graphic is culled while the slider is not interactable.
            this.slider.targetGraphic.canvasRenderer.cull = !this.slider.interactable;
          }
          else
            this.ValueChanged = false;
          this.receivedNewSettings = false;
        }
      }

      public override float GetValueFromUI() => this.slider.value;

      public override void SetInteractable(bool interactable) => this.slider.interactable = interactable;

      public override void RefreshSettings()
      {
        // The text shows the slider's value as the setting counts it.
        if (this.valueText != null)
          this.valueText.text = ((int) (this.slider.value * this.valueMultiplier + this.valueOffset)).ToString();
      }

      /// <summary>
      /// A negative valueMultiplier marks a percentage and uses the raw slider value; e.g. 40.7
      /// gives "40%".
      /// </summary>
      public override string GetValueFromUIString() => this.valueMultiplier < 0.0 ? ((int) this.GetValueFromUI()).ToString() + "%" : ((int) this.GetValueFromUI()).ToString();
    }
}
