/*
 * Holds the settings of one sabotage button: its ids and duration, a UI name key, sprites and
 * position, a sandbox icon, allowed game modes, cooldown options and flags, and a list of
 * incompatible sabotage names.
 */
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using UnityEngine;
public class SabotageButtonData : RaldeTra
{
    /// <summary>
    /// Header attributes only group these fields under titles in the Inspector.
    /// </summary>
    [HeaderAttribute("Sabotage Infos")]
    public string sabotageId;
    public string sabotageTaskId;
    public int sabotageDuration = -1;

    [HeaderAttribute("UI")]

    public string NameTranslationKey;
    public Sprite[] saboSprites;
    public Vector2 buttonAnchoredPosition;
    public string[] sabotageExtraIcons;
    [HeaderAttribute("Sandbox Overrides")]
    public Sprite sandoxIcon;

    [HeaderAttribute("Logic")]
    public EGameMode[] availableGameModes;

    public bool useDoorCooldown;

    public bool useUnlinkedCooldown;

    public SabotageButtonHandler.CooldownType cooldownType;
    public float cooldown;
    public float addAdditionalCooldownToOtherSabotages;

    public bool dependsOnTask;

    public bool doNotResetOnMeeting;

    public bool enableOverride;

    public bool toggledByDefault;

    [Space(10f)]
    public string[] incompatibleSabotagesAtTheSameTime;
}
