using System;
using System.Collections.Generic;
using System.Linq;
using Objects;

public partial class RoleIconData
{
    /// <summary>
    /// Each role's sprite, read from the role icons.
    /// </summary>
    public List<RoleIconSpriteLookUp> roleIconSpriteLookUp =>
        roleIcons?.Select(pair => new RoleIconSpriteLookUp { roleType = pair.Key, sprite = pair.Value.sprite }).ToList();

    /// <summary>
    /// The role icons by role, at index (int)role - 1 (None has no entry).
    /// </summary>
    public RoleIcon[] roleAbilityInfo
    {
        get
        {
            RoleIcon[] icons = new RoleIcon[Enum.GetValues(typeof(RoleType)).Length];
            foreach (KeyValuePair<RoleType, RoleIcon> pair in roleIcons)
                if (pair.Key != RoleType.None) icons[(int)pair.Key - 1] = pair.Value;
            return icons;
        }
    }
}
