/*
 * Two-state switch version of the setting value handler. Like the checkbox, it maps on and off to
 * 1 and 0 and calls SetValue on each change. It also shows leftObj while off and rightObj while
 * on.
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
    public class ToggleSwitchSettingValueHandler : SettingValueHandler
    {
      public Toggle toggle;
      public GameObject leftObj;
      public GameObject rightObj;

      private void Start() => this.toggle.onValueChanged.AddListener(new UnityAction<bool>(this.OnToggleValueChanged));

      public override float GetValueFromUI() => !this.toggle.isOn ? 0.0f : 1f;

      public override void SetValueToUI(float value)
      {
        // Unlike the checkbox handler, exactly 0.5 counts as on here.
        this.toggle.isOn = value >= 0.5;
        this.SetSwitch();
      }

      private void SetSwitch()
      {
        // Either side object may be absent; each present one is shown or hidden on its own.
        if (this.leftObj != null)
          this.leftObj.SetActive(!this.toggle.isOn);
        if (this.rightObj == null)
          return;
        this.rightObj.SetActive(this.toggle.isOn);
      }

      public override void SetInteractable(bool interactable) => this.toggle.interactable = interactable;

      public override void RefreshSettings() => this.SetSwitch();

      public override string GetValueFromUIString() => !this.toggle.isOn ? "Checkbox_Unchecked".Loc() : "Checkbox_Checked".Loc();

      private void OnToggleValueChanged(bool a) => this.SetValue();
    }
}
