/*
 * Fills one square role tile of a gamepad-navigable grid. GenerateRole writes the tile's localized
 * name, icon and star sprite, taken from the override fields when set and otherwise from the role.
 * It shows the info button only outside drafts when showSettingsDesc is set, then flags the tile
 * as initialized.
 */
using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Translation;

namespace Handlers.SettingsHandler;

public partial class RoleSquareHandler : GamepadNavigationGridElement
{
    public bool isSetting;

    public bool showSettingsDesc;

    public RoleType role;

    public Image frameIcon1;

    public Image frameIcon2;

    public string OverideTranslateNameKey;

    public Sprite OverideSprite;

    public Sprite StarSprite;

    public TextMeshProUGUI titleText;

    public Image icon;

    public Image star;

    public Button i;

    public Image highlight;

    public void GenerateRole(bool isDraft)
    {
        // The tile shows the role's name and picture (or their overrides); a draft tile has no info button.
        if (titleText != null)
            titleText.text = !string.IsNullOrEmpty(OverideTranslateNameKey) ? OverideTranslateNameKey.Loc() : role.ToString().Loc();
        if (icon != null)
            icon.sprite = OverideSprite != null ? OverideSprite : role.GetIconSprite();
        // The star keeps its scene sprite unless both the image and a StarSprite are assigned.
        if (star != null && StarSprite != null)
            star.sprite = StarSprite;
        if (i != null)
            i.gameObject.SetActive(!isDraft && showSettingsDesc);
        initialized = true;
    }
}
