using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The level as Bloodhaven and the expert mode play it: its own game mode, the lobby's time and the
    /// rounds, the expert portal, the light masks (day, night) and the lights of its special nights.
    /// </summary>
    public partial class LevelManager
    {
        /// <summary>How long the Bloodhaven lobby lasts before the round.</summary>
        public float bloodhavenLobbyDuration = 30f;

        [SerializeField] private EGameMode levelGamemode;
        [SerializeField] private GameObject expertPortal;
        [SerializeField] private SpriteRenderer lightMask;

        /// <summary>Whether the night's lights, the pumpkins' and the haunted house's are on.</summary>
        public static bool GetNightLights;
        public static bool GetPumpkinHauntLights;
        public static bool GetHauntedHouseLights;

        /// <summary>The rounds played on the level.</summary>
        public int RoundCount { get; private set; }

        public CycleState ExpertCycle { get; private set; }

        /// <summary>The game mode the level is played in.</summary>
        public EGameMode GetCurrentGamemode => levelGamemode;

        public void NewRound() => RoundCount++;

        public void SetExpertPortal(bool open)
        {
            if (expertPortal != null)
                expertPortal.SetActive(open);
        }

        /// <summary>The light mask takes the colour (the fade of the time given is left to the mask's own animation).</summary>
        public void ChangeLightMask(Color mask, float duration)
        {
            if (lightMask != null)
                lightMask.color = mask;
        }

        public void ChangeExpertLightMask(CycleState cycle)
        {
            ExpertCycle = cycle;
            GetNightLights = cycle == CycleState.Night;
        }
    }
}
