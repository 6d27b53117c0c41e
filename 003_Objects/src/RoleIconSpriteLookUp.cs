using UnityEngine;

/// <summary>
/// A role and the sprite its icon shows.
/// </summary>
public class RoleIconSpriteLookUp
{
    public RoleType roleType;
    public Sprite sprite;
}
