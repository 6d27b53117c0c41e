using System;
using Newtonsoft.Json;
using Objects.PlayerRoles;

/// <summary>
/// The cosmetics picked for a role's character (each "prefab_unlockable"), as saved.
/// </summary>
[Serializable]
public class SelectedCosmetics
{
    public RoleType role;
    public string[] cosmetics;

    public SelectedCosmetics(GGDRole role, string[] cosmetics)
    {
        this.role = EntityRoleHandlers.eGetRoleType(role);
        this.cosmetics = cosmetics ?? new string[0];
    }

    public string JsonSerialize() => JsonConvert.SerializeObject(this);
}

/// <summary>
/// The goose's cosmetic choices kept in the player prefs.
/// </summary>
public static class GooseCosmeticPrefHandler
{
    private const string SANDBOX_SELECTED_COSMETICS_PREF = "SandboxSelectedCosmetics";

    public static void SetSandboxSelectedCosmetics(string json) => UnityEngine.PlayerPrefs.SetString(SANDBOX_SELECTED_COSMETICS_PREF, json);

    public static string GetSandboxSelectedCosmetics() => UnityEngine.PlayerPrefs.GetString(SANDBOX_SELECTED_COSMETICS_PREF, "");
}

/// <summary>
/// The hats' sprites (headgear and formal wear), by hat id, from the resources.
/// </summary>
public static class UnlockableHats
{
    public static UnityEngine.Sprite Headgear(string hatId, bool fallBackToDefault) => Load("Cosmetics/Headgear/", hatId, fallBackToDefault);

    public static UnityEngine.Sprite FormalWear(string hatId, bool fallBackToDefault) => Load("Cosmetics/FormalWear/", hatId, fallBackToDefault);

    private static UnityEngine.Sprite Load(string folder, string hatId, bool fallBackToDefault)
    {
        UnityEngine.Sprite sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>(folder + hatId);
        return sprite == null && fallBackToDefault ? UnityEngine.Resources.Load<UnityEngine.Sprite>(folder + "0") : sprite;
    }
}

/// <summary>
/// What any unlockable says of itself (its gender).
/// </summary>
public static class UnlockableGenerals
{
    public static EGenderType GetUnlockableGender(Objects.UnlockableInfo unlockable) => (EGenderType)unlockable.unlockableGender;
}
