using System;
using System.Collections.Generic;
using Objects;
using UnityEngine;

/// <summary>A role's tab on the help panel: the role and the tab's prefab.</summary>
[Serializable]
public class RoleEventTrigger
{
    public RoleType role;
    public GameObject roleTab;
}

/// <summary>A map feature's square on the help panel.</summary>
public class MapHelpSquare : MonoBehaviour
{
    public MapHelpValue Value { get; private set; }

    public void SetMapHelpValue(MapHelpValue value) => Value = value;
}

/// <summary>The role icons as the help panel uses them: icons, colours, the roles never shown, and the role tabs.</summary>
public partial class RoleIconData
{
    public RoleType[] alwaysDiscludedRoles = new RoleType[0];
    public MapHelpSquare mapHelpSquarePrefab;
    public List<RoleEventTrigger> roleEventTriggers = new List<RoleEventTrigger>();

    public Sprite GetIconForRole(RoleType type) => roleIcons != null && roleIcons.TryGetValue(type, out RoleIcon icon) ? icon.sprite : null;

    public Color GetColorForRole(RoleType type) => type.GetColor();
}
