using System;
using HTooltip;
using UnityEngine;

/// <summary>
/// An ability a role has: the icon prefab that shows it.
/// </summary>
[Serializable]
public class AbilityDef
{
    public Transform prefab;
}

/// <summary>
/// Tooltips of the ability icons.
/// </summary>
public static class AbilityTooltipExtensions
{
    /// <summary>Gives an ability icon its tooltip: an icon made for a screen (an instance) shows it on hover.</summary>
    public static void SetupAbilityTooltips(this GameObject icon, bool isInstance)
    {
        if (isInstance && icon.GetComponent<HTooltipEvent>() == null)
            icon.AddComponent<HTooltipEvent>();
    }
}
