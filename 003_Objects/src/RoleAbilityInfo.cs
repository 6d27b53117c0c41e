using UnityEngine;

// A role's ability as its info panel shows it, apart from Role.cs's panels so that the role icons build without them.
[System.Serializable]
public class RoleAbilityInfo
{
    public Sprite icon;
    public string description;
    public string descriptionKey;
}
