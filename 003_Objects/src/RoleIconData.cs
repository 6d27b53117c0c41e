/*
 * Holds a serialized lookup from each role type to its role icon.
 */
using Objects;
using UnityEngine;
using Utilities;

public partial class RoleIconData : RaldeTra
{
    public SerializableDictionary<RoleType, RoleIcon> roleIcons;
}
