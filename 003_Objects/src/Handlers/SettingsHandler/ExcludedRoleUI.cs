/*
 * Sets the role icon image, fading it out and back in when it changes. An override sprite is
 * always applied with the fade. Otherwise the role's frame icon is looked up and applied only when
 * it differs from the current sprite, so an unchanged icon does not flicker.
 */
using UnityEngine;
using UnityEngine.UI;
using Objects.PlayerRoles;

namespace Handlers.SettingsHandler
{
    public class ExcludedRoleUI : MonoBehaviour
    {
        public Image icon, frameIcon1, frameIcon2;

        public void GenerateRole(RoleType roleType, GGDRole roleObject, Sprite overrideSprite, string overrideTranslateNameKey)
        {
            if (overrideSprite != null)
            {
                icon.sprite = overrideSprite;
                icon.CrossFadeAlpha(0, 0.1f, false);
                icon.CrossFadeAlpha(1, 0.1f, false);
            }
            else
            {
                // Comparing first skips the fade when the icon would stay the same.
                if (roleObject.GetFrameIcon(roleType) != icon.sprite)
                {
                    icon.CrossFadeAlpha(0, 0.1f, false);
                    icon.sprite = roleObject.GetFrameIcon(roleType);
                    icon.CrossFadeAlpha(1, 0.1f, false);
                }
            }
        }
    }
}
