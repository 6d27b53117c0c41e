using UnityEngine;

namespace Handlers.SettingsHandler;

/// <summary>
/// The role's tile as the draft's ban list builds it: its role, the frame and star pictures each
/// mode gives it, and its button.
/// </summary>
public partial class RoleSquareHandler
{
    /// <summary>The tile's frame picture in each mode, by the mode's number.</summary>
    public Sprite[] specialRoleSprite = new Sprite[0];

    /// <summary>The tile's star picture in each mode, by the mode's number.</summary>
    public Sprite[] starSprites = new Sprite[0];

    /// <summary>Set once the tile was set up.</summary>
    public bool initialized;

    public void SetRoleType(RoleType type) => role = type;

    /// <summary>The tile takes the frame and star pictures of the mode.</summary>
    public void UpdateSquareStyle(EGameMode mode)
    {
        int index = (int)mode;
        if (specialRoleSprite.Length > 0)
        {
            Sprite frame = specialRoleSprite[Mathf.Clamp(index, 0, specialRoleSprite.Length - 1)];
            if (frameIcon1 != null) frameIcon1.sprite = frame;
            if (frameIcon2 != null) frameIcon2.sprite = frame;
        }
        if (starSprites.Length > 0 && star != null)
            star.sprite = starSprites[Mathf.Clamp(index, 0, starSprites.Length - 1)];
    }

    /// <summary>Builds the tile for the draft: the role's picture, then its draft layout.</summary>
    public void Initialize()
    {
        if (icon != null)
            icon.sprite = OverideSprite != null ? OverideSprite : role.GetIconSprite();
        GenerateRole(true);
    }

    /// <summary>The tile's info button can't be pressed while disabled.</summary>
    public void DisableButton(bool disabled)
    {
        if (i != null)
            i.interactable = !disabled;
    }
}
