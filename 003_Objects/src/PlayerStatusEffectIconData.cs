/*
 * Keys the sprite for each player status-effect icon kind by an enum, in a dictionary serialized
 * with the object.
 */
using UnityEngine;
using Utilities;

public class PlayerStatusEffectIconData : RaldeTra
{
    /// <summary>
    /// None is the enum's zero value, so an unset field of this type holds None.
    /// </summary>
    public enum EPlayerStatusEffectIcons
    {
        None,
        Bounty,
        Angel,
        Demon,
        VIP,
        Corrupted,
        UnCorrupted,
        Marked,
        Infected,
        Silenced,
        Helium,
        InvestigationOwl,
        InvestigationAI,
        InvestigationAllies,
        SameCorruption,
        DifferentCorruption,
        PotentialKiller,
        ClownHelium,
        Preached,
        ScientistIndicatorScanningOn,
        ScientistIndicatorScanningOff,
        Cursed,
        Crewmate,
        Impostor
    }

    /// <summary>
    /// An icon kind with no entry here has no sprite.
    /// </summary>
    public SerializableDictionary<EPlayerStatusEffectIcons, Sprite> icons;
}
