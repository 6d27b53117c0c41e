/*
 * Drives the role description side panel, which an Animator bool "Open" shows or hides. SetRole
 * fills in the icon, frames, title and description, and rebuilds the info rows. Those rows are
 * faction, rarity and, for each valid role with a positive change chance, its share of
 * RoleAssigningHandler.TotalChance. While the panel is open, gamepad navigation is limited to it
 * by disabling other selectables and enabling its GamepadNavHelper a frame later. Closing or
 * disabling the panel turns navigation off, and animation events finish the close by deactivating
 * the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    public class RoleDescriptionBoxHandler : MonoBehaviour
    {
        [SerializeField] private Animator panelAnimator;
        public Image roleIcon, frameIcon1, frameIcon2;
        public TextMeshProUGUI titleText;
        public TextMeshProUGUI descText;
        public ModularUIButtonHandler changeRoleButton;
        public Image[] starSprites;
        private Color starActiveColor, starUnactiveColor;

        public RoleAbilityInfoHandler infoPrefab;
        public Transform infoParent;

        public ScrollRect roleDescScroll;
        public Action OnOpen;
        public Action OnClose;

        public GamepadNavHelper gamepadNavHelper;

        public Image scrollHandle;
        public Color scrollHandleColor;

        /// <summary>
        /// Roles whose chance is never listed among SetRole's info rows, even when they are valid
        /// and have a positive chance.
        /// </summary>
        private readonly List<RoleType> nonSettingsKeysToIgnore = new List<RoleType>
        {
            RoleType.Pickup,
            RoleType.Scientist,
            RoleType.Child,
            RoleType.Guard,
            RoleType.MTFCadet,
            RoleType.Sergeant,
            RoleType.MTFCaptain,
            RoleType.ChaosCADET,
            RoleType.FacilityManager,
            RoleType.Supervisor,
            RoleType.CustomRole,
            RoleType.Medic,
            RoleType.Engineer,
            RoleType.Observer,
            RoleType.VoiceAgent,
            RoleType.DevRole,
            RoleType.Commander,
            RoleType.CommanderE5,
        };

        public void Init()
        {
            // Caches the scroll handle color so that SetGamepadNavigation(true) can restore it
            // after it was made transparent; this must run before navigation is enabled.
            scrollHandleColor = scrollHandle.color;
        }

        #region Panel Interaction

        /// <summary>
        /// Hides the advanced debug panel, sets Open, stops any pending coroutine on this object
        /// and starts a fresh navigation setup, then raises OnOpen.
        /// </summary>
        public void OpenPanel()
        {
            Debug.Log("Gamepad Navigation enabled for the role description box");
            
            Popup_GlobalHandler.GetAdvancedDebugPanel().gameObject.SetActive(false);
            
            panelAnimator.SetBool("Open", true);
            StopAllCoroutines();
            StartCoroutine(EnableGamepadNavigation());

            OnOpen?.Invoke();

            APIHandler.MethodLog("RoleDescriptionBoxHandler - Panel Opened");
        }

        /// <summary>
        /// This method is called to close the role description panel.
        /// </summary>
        public void ClosePanel()
        {
            panelAnimator.SetBool("Open", false);

            SetGamepadNavigation(false);

            // A value of 1 scrolls the description back to the top for the next opening.
            roleDescScroll.verticalNormalizedPosition = 1f;

            OnClose?.Invoke();

            APIHandler.MethodLog("RoleDescriptionBoxHandler - Panel Closed");
        }

        /// <summary>
        /// Resets the Open flag and navigation whenever the object is deactivated, including by
        /// AnimationEvent_DisablePanel.
        /// </summary>
        private void OnDisable()
        {
            panelAnimator.SetBool("Open", false);
            SetGamepadNavigation(false);
        }

        /// <summary>
        /// Reads the Animator flag, so it reports the panel as open as soon as OpenPanel sets the
        /// flag, before any animation plays.
        /// </summary>
        public bool IsOpen()
        {
            return panelAnimator.GetBool("Open");
        }

        #endregion

        /// <summary>
        /// Method to set various properties, icons, and descriptions based on a given role type.
        /// </summary>
        /// <param name="type">The role type to set properties for.</param>
        /// <param name="isSetting">Determines whether to set properties for a role or a role setting.</param>
        public void SetRole(RoleType type, bool isSetting)
        {
            RoleConfigMapping config;

            // Setting entries and ordinary roles come from separate config tables; a missing
            // config logs an error and leaves the panel showing its previous role.
            if (isSetting)
            {
                config = GameDataManager.SettingsRoleConfigs.GetConfig(type);
                if (config == null)
                {
                    Debug.LogError($"No setting config found for {type}");
                    return;
                }
            }
            else
            {
                config = GameDataManager.RoleConfigs.GetConfig(type);
                if (config == null)
                {
                    Debug.LogError($"No role config found for {type}");
                    return;
                }
            }

            string rarityText = "";
            string factionText = "Default";

            if (type != RoleType.RandomRole)
            {
                roleIcon.sprite = Resources.Load<Sprite>(config.Icon);
                if(config.Frame2Icon != "")
                    frameIcon2.sprite = Resources.Load<Sprite>(config.Frame2Icon);

                // A role found in WireframeHandler.SelectableScpConfigs under "scp" plus its enum
                // number (for example "scp12" for value 12) uses that entry with " SCP" appended
                // for both faction and rarity. Other roles use their config's own Rarity and
                // Faction.
                if (WireframeHandler.SelectableScpConfigs.ContainsKey($"scp{((int)type).ToString()}"))
                {
                    rarityText = WireframeHandler.SelectableScpConfigs[$"scp{((int)type).ToString()}"].ToString() + " SCP";
                    factionText = WireframeHandler.SelectableScpConfigs[$"scp{((int)type).ToString()}"].ToString() + " SCP";
                }
                else
                {
                    rarityText = config.Rarity.ToString();
                    factionText = config.Faction.ToString();
                }
                

                changeRoleButton.CurrentControlType = ModularUIButtonHandler.ControlType.interactable;
            }
            else
            {
                // A random role shows a question mark, has every star dimmed with the first star's
                // parent hidden, and cannot be changed.
                roleIcon.sprite = Resources.Load<Sprite>("Sprites/QuestionMark");
                frameIcon2.sprite = Resources.Load<Sprite>("");

                for (int i = 0; i < starSprites.Length; i++)
                {
                    starSprites[i].color = starUnactiveColor;

                    if (i == 0)
                    {
                        starSprites[i].transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        starSprites[i].transform.parent.gameObject.SetActive(true);
                    }
                }
                changeRoleButton.CurrentControlType = ModularUIButtonHandler.ControlType.disabled;
            }

            // A role without screenshots also falls back to the question mark icon.
            if (config.RoleScreenshots.Count <= 0)
                roleIcon.sprite = Resources.Load<Sprite>("Sprites/QuestionMark");

            titleText.text = config.RoleName;
            descText.text = config.LongDescription;
            frameIcon1.sprite = Resources.Load<Sprite>(config.IconFrame);

            // Destroy takes effect at the end of the frame, so indexing children by position in
            // this loop still reaches each old row.
            for (int i = 0; i < infoParent.childCount; i++)
            {
                Destroy(infoParent.GetChild(i).gameObject);
            }

            HashSet<RoleType> validRoleTypes = RoleAssigningHandler.ValidRoleTypes;
            var randomObj = Instantiate(infoPrefab, infoParent);
            randomObj.transform.localScale = Vector3.one;
            randomObj.title.text = $"Faction: ";
            randomObj.value.text = factionText;

            var rarityObj = Instantiate(infoPrefab, infoParent);
            rarityObj.title.text = $"Rarity: ";
            rarityObj.transform.localScale = Vector3.one;
            rarityObj.value.text = rarityText;

            foreach (RoleType r in validRoleTypes)
            {
                Debug.Log("Checking valid role: " + r);
                RoleConfigMapping validConfig = GameDataManager.SettingsRoleConfigs.GetConfigOrDefault(r);
                if (validConfig == null || validConfig.ChangeChance <= 0 || nonSettingsKeysToIgnore.Contains(r))
                    continue;

                var chanceObj = Instantiate(infoPrefab, infoParent);
                chanceObj.transform.localScale = Vector3.one;
                chanceObj.title.text = $"{validConfig.RoleName} Chance:";

                // A zero TotalChance ends SetRole here, so no percentage divides by zero; the
                // remaining rows and the navigation restart are skipped.
                if (RoleAssigningHandler.TotalChance == 0)
                    return;

                // The share is rounded to a whole percent and kept as a fraction. For example, a
                // chance of 5 out of a total of 30 gives 16.67, which rounds to 17, is stored as
                // 0.17 and shows as "17%". A share that rounds to 0 shows "< 1%".
                float percentage = Mathf.Round(validConfig.ChangeChance / RoleAssigningHandler.TotalChance * 100.0f) * 0.01f;

                if (percentage < 0.01f)
                    chanceObj.value.text = $"< 1%";
                else
                    chanceObj.value.text = $"{Mathf.RoundToInt(percentage * 100)}%";
            }

            // Coroutines cannot start on an inactive object, so navigation is refreshed only while
            // the panel is active.
            if(gameObject.activeInHierarchy)
                StartCoroutine(EnableGamepadNavigation());
        }

        /// <summary>
        /// Navigation is switched off before the preferred roles panel opens, so this panel stops
        /// taking gamepad input.
        /// </summary>
        public void OpenChangeRolePanel()
        {
            APIHandler.MethodLog("RoleDescriptionBoxHandler - Opened change panel");

            SetGamepadNavigation(false);
            
            PreferredRolesHandler.Instance.OpenPreferredRolesPanel();
        }

        #region Navigation

        public void AnimationEvent_PanelNonInteractable()
        {
            // While the panel closes, its gamepad navigation is off.
            SetGamepadNavigation(false);
        }

        //Desc: Disables active state on panel object, called from animation event
        public void AnimationEvent_DisablePanel()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Enabling restores the handle color and restarts navigation if the panel is active.
        /// Disabling does nothing unless the helper is active and enabled; it then hides the
        /// handle, clears the grid, ticks the helper once, leaves popup mode and disables the
        /// helper.
        /// </summary>
        private void SetGamepadNavigation(bool enable)
        {
            if (enable)
            {
                scrollHandle.color = scrollHandleColor;

                if(gameObject.activeInHierarchy)
                    StartCoroutine(EnableGamepadNavigation());
            }
            else
            {
                if (!gamepadNavHelper.isActiveAndEnabled)
                    return;

                scrollHandle.color = new Color(0, 0, 0, 0);

                GamepadNavHelper.SetGridEmpty();
                GamepadNavHelper.Tick();
                gamepadNavHelper.inPopup = false;

                gamepadNavHelper.enabled = false;
            }
        }

        /// <summary>
        /// Makes every Selectable in the scene non-interactable, except those whose parent is named
        /// "PreferredRolesList", and sets the change role button to match the Open flag. The helper
        /// is enabled one frame after the grid is cleared and reinitialised, and focus then moves
        /// to the change role button. A disabled button or an inactive panel resets navigation
        /// instead of targeting the panel.
        /// </summary>
        IEnumerator EnableGamepadNavigation()
        {
            StopCoroutine(EnableGamepadNavigation());

            foreach (Selectable selectable in FindObjectsOfType<Selectable>())
            {
                if(selectable.transform.parent.name != "PreferredRolesList")
                    selectable.interactable = false;
            }

            Debug.Log($"Setting interactable to {panelAnimator.GetBool("Open")}");
            changeRoleButton.SetGamepadNavHighlightState(panelAnimator.GetBool("Open"));
            changeRoleButton.interactable = panelAnimator.GetBool("Open");
            changeRoleButton.CurrentControlType = panelAnimator.GetBool("Open") ? ModularUIButtonHandler.ControlType.interactable : ModularUIButtonHandler.ControlType.disabled;

            GamepadNavHelper.SetGridEmpty();
            GamepadNavHelper.InitComponent(false);
            yield return null;
            gamepadNavHelper.enabled = panelAnimator.GetBool("Open");
            
            GamepadNavHelper.SelectGridItem(changeRoleButton.transform);
            
            if (changeRoleButton.CurrentControlType == ModularUIButtonHandler.ControlType.disabled)
                GamepadNavHelper.Reset();
            else if (gameObject.activeInHierarchy)
                GamepadNavHelper.ResetToPanelTarget();
            else
                GamepadNavHelper.Reset();

            StopCoroutine(EnableGamepadNavigation());
        }

        #endregion
    }
}
