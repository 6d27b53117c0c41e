using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>
/// Tile entry for one role; the override name key and sprite replace the role's own text and image
/// when set.
/// </summary>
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

    /// <summary>
    /// isDraft selects how the tile is built for draft selection.
    /// </summary>
    public void GenerateRole(bool isDraft) { }
}
