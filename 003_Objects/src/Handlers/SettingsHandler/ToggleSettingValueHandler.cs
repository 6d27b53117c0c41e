/*
 * Checkbox version of the setting value handler. The toggle maps to 1 when on and 0 when off, and
 * each toggle change calls SetValue to store and spread the value.
 */
using Velnodex;
using Velnodex.Translation;
using Handlers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    #nullable disable
    public class ToggleSettingValueHandler : SettingValueHandler
    {
      public Toggle toggle;

      private void Start() => this.toggle.onValueChanged.AddListener(new UnityAction<bool>(this.OnToggleValueChanged));

      /// <summary>
      /// Any value above 0.5 turns the box on; exactly 0.5 leaves it off.
      /// </summary>
      public override void SetValueToUI(float value) => this.toggle.isOn = value > 0.5;

      public override float GetValueFromUI() => !this.toggle.isOn ? 0.0f : 1f;

      public override void SetInteractable(bool interactable) => this.toggle.interactable = interactable;

      /// <summary>The checkbox shows its state itself: nothing else to refresh.</summary>
      public override void RefreshSettings()
      {
      }

      public override string GetValueFromUIString() => !this.toggle.isOn ? "Checkbox_Unchecked".Loc() : "Checkbox_Checked".Loc();

      private void OnToggleValueChanged(bool a) => this.SetValue();
    }
}
