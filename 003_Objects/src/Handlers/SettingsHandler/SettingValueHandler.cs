/*
 * Base for settings controls whose value is a float; subclasses read and write their widget
 * through GetValueFromUI and SetValueToUI. SetValue stores the widget's value on the attached
 * SettingObjectHandler and in SettingsController, checks opposing settings, mirrors keyboard
 * sensitivity to the other active sensitivity rows, then passes the value to the handler.
 * CheckOpposingSettings puts a linked control back to its stored setting when the two sides meet
 * its match conditions, and always ends with the subclass's RefreshSettings.
 */
using System;
using Velnodex;
using Handlers;
using Managers;
using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    #nullable disable
    public abstract class SettingValueHandler : MonoBehaviour
    {
      [Header("Gamepad")]
      public Image highlight;
      /// <summary>
      /// The slider subclass shows value × valueMultiplier + valueOffset as its label, and a
      /// negative multiplier adds a percent sign in GetValueFromUIString.
      /// </summary>
      [Header("UI")]
      public float valueMultiplier;
      public float valueOffset;
      private SettingObjectHandler _SettingObjectHandler;
      /// <summary>
      /// Lets the slider's SetValueToUI push a value even when it equals the current one; it is
      /// cleared after each such call.
      /// </summary>
      public bool receivedNewSettings;

      /// <summary>
      /// Looked up on first use, so calls made before Awake still find the component.
      /// </summary>
      protected SettingObjectHandler settingObjectHandler
      {
        get
        {
          if (this._SettingObjectHandler == null)
            this._SettingObjectHandler = this.GetComponent<SettingObjectHandler>();
          return this._SettingObjectHandler;
        }
        set => this._SettingObjectHandler = value;
      }

      private void Awake() => this.settingObjectHandler = this.GetComponent<SettingObjectHandler>();

      public void SetValue()
      {
        // Storing comes first, so settingValue already equals the UI value when
        // CheckOpposingSettings compares the two.
        this.SetValueWithoutSending();
        this.CheckOpposingSettings(this.GetValueFromUI());
        this.SyncValue(this.GetValueFromUI());
        this.settingObjectHandler.SetValue(this.GetValueFromUI());
      }

      protected void SetValueWithoutSending()
      {
        this.settingObjectHandler.settingValue = this.GetValueFromUI();
        SettingsController.SetFloatSetting((this.settingObjectHandler.type, this.settingObjectHandler.focus, this.settingObjectHandler.controlMode), this.settingObjectHandler.settingValue);
      }

      public void SyncValue(float value)
      {
        if (this.settingObjectHandler == null)
          return;
        if (this.settingObjectHandler.mainTabButton != null)
          this.settingObjectHandler.mainTabButton.UpdateButton();
        // Settings whose parent toggle is General never mirror their value.
        if (this.settingObjectHandler.parentToToggle == BaseSetting.SettingType.General)
          return;
        if (this.settingObjectHandler.type == BaseSetting.SettingType.SensitivityXK)
        {
          // Copied to an array first. Every other active XK or YK row gets the same value in its
          // object, in SettingsController and on screen; e.g. setting X sensitivity to 5 also sets
          // Y to 5.
          SettingObjectHandler[] objs = SingletonMonoBehaviour<SettingsUIController>.instance.SettingObjects.ToArray();
          foreach (SettingObjectHandler setting in objs)
          {
            // Only other active sensitivity setting objects receive the value.
            if (setting.gameObject != this.settingObjectHandler.gameObject && (setting.type == BaseSetting.SettingType.SensitivityXK || setting.type == BaseSetting.SettingType.SensitivityYK) && setting.settingHandler.gameObject.activeInHierarchy)
            {
              setting.settingValue = value;
              SettingsController.SetFloatSetting((setting.type, setting.focus, setting.controlMode), value);
              setting.settingHandler.SetValueToUI(value);
            }
          }
          // Then every setting object, updated or not, rechecks its opposing pair using its stored
          // value.
          foreach (SettingObjectHandler settingObject in objs)
            settingObject.settingHandler.CheckOpposingSettings(settingObject.settingValue);
        }
        else
        {
          // The YK branch mirrors in the same way, so a change on either axis reaches the other.
          if (this.settingObjectHandler.type != BaseSetting.SettingType.SensitivityYK)
            return;
          SettingObjectHandler[] objs = SingletonMonoBehaviour<SettingsUIController>.instance.SettingObjects.ToArray();
          foreach (SettingObjectHandler setting in objs)
          {
            if (setting.gameObject != this.settingObjectHandler.gameObject && (setting.type == BaseSetting.SettingType.SensitivityXK || setting.type == BaseSetting.SettingType.SensitivityYK) && setting.settingHandler.gameObject.activeInHierarchy)
            {
              setting.settingValue = value;
              SettingsController.SetFloatSetting((setting.type, setting.focus, setting.controlMode), value);
              setting.settingHandler.SetValueToUI(value);
            }
          }
          foreach (SettingObjectHandler settingObject in objs)
            settingObject.settingHandler.CheckOpposingSettings(settingObject.settingValue);
        }
      }

      /// <summary>
      /// Does nothing here; the slider handler overrides it to reset or replace its range.
      /// </summary>
      public virtual void SyncMinMaxValues(int overrideMinValue, int overrideMaxValue)
      {
      }

      public void CheckOpposingSettings(float value)
      {
        if (this.settingObjectHandler.oppositeSettingObject != null)
        {
          // Reset only when the opposite control shows its oppositeSettingValue (within 1e-5) and
          // value equals this setting's stored value. The opposite control then returns to the
          // value SettingsController holds for it.
          if (Math.Abs(this.settingObjectHandler.oppositeSettingObject.settingHandler.GetValueFromUI() - this.settingObjectHandler.oppositeSettingValue) <= 1E-05 && value == this.settingObjectHandler.settingValue)
            this.settingObjectHandler.oppositeSettingObject.settingHandler.SetValueToUI(SettingsController.GetFloatSetting(this.settingObjectHandler.oppositeSettingObject.parentToToggle, this.settingObjectHandler.oppositeSettingObject.type, this.settingObjectHandler.oppositeSettingObject.focus, this.settingObjectHandler.oppositeSettingObject.controlMode));
        }
        else
        {
          // Without a direct opposite, any control-scheme setting whose oppositeSettingValue
          // equals value, and whose control shows this setting's stored value, is reset the same
          // way.
          foreach (SettingObjectHandler settingObject in Managers.SettingsManagers.SettingsController.ControlScheme.SettingObjects)
          {
            if (value == settingObject.oppositeSettingValue && Math.Abs(settingObject.settingHandler.GetValueFromUI() - this.settingObjectHandler.settingValue) <= 1E-05)
              settingObject.settingHandler.SetValueToUI(SettingsController.GetFloatSetting(settingObject.parentToToggle, settingObject.type, settingObject.focus, settingObject.controlMode));
          }
        }
        // Runs whether or not anything was reset.
        this.RefreshSettings();
      }

      public abstract void SetValueToUI(float value);

      public abstract float GetValueFromUI();

      public abstract void SetInteractable(bool interactable);

      public abstract void RefreshSettings();

      public abstract string GetValueFromUIString();
    }
}
