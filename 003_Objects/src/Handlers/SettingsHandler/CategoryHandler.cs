/*
 * Shows or hides one settings category and keeps its toggle in step. Start hides every category,
 * and ChangeSelectedCategory routes a toggle-style on/off value to EnableCategory or
 * DisableCategory, which activate or deactivate the container and then set the toggle to match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    public partial class CategoryHandler : MonoBehaviour
    {
        [Header("UI")] public string id;
        public Toggle toggle;
        public GameObject container;

        [Header("Gamepad")] public Transform contentContainer;
        public ScrollRect scrollRect;

        [Header("This array defines the settings for this specific category.")]
        [Space(-10)]
        [Header("All settings added to this array will be displayed")]
        [Space(-10)]
        [Header("when the current category is selected")]
        [Space(10)]
        [Space(25)]
        public SettingObjectHandler[] settingObjectHandlers;

        public ModularUIButtonHandler buttonHandler;

        private void Start()
        {
            ChangeSelectedCategory(false);
        }

        /// <summary>
        /// True enables the category and false disables it, so this fits as a listener for a
        /// boolean event such as a toggle change.
        /// </summary>
        public void ChangeSelectedCategory(bool isOn)
        {
            if (isOn)
            {
                EnableCategory(true);
            }
            else
            {
                DisableCategory();
            }
        }

        public void EnableCategory(bool forceResetOfSelectedState = false)
        {
            container.SetActive(true);

            SetToggle(true);
        }

        public void DisableCategory()
        {
            container.SetActive(false); // turn off before the toggle state changed

            SetToggle(false);
        }

        private void SetToggle(bool isOn)
        {
            // Setting isOn raises the toggle's onValueChanged only when the value actually
            // changes, so listeners run on real state changes only.
            toggle.isOn = isOn;
        }
    }
}
