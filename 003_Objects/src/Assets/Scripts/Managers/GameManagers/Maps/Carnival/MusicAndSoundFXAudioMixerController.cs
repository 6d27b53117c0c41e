using Handlers.CommonHandlers;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>The carnival's sounds: the bank they are found in (the map's) and their ids.</summary>
    public static class MusicAndSoundFXAudioMixerController
    {
        public const ESoundSFX ROLLERCOASTER_LOOP = ESoundSFX.Map_Carnival_RollercoasterLoop;
        public const ESoundSFX UI_DROPDOWN = ESoundSFX.Map_Carnival_DropDown;
        public const ESoundSFX GEESE_POOF = ESoundSFX.Map_Carnival_GeesePoof;

        /// <summary>The sound bank of the map being played (the carnival's when on the carnival).</summary>
        public static MapSoundBank carnivalSFX =>
            MapManager.Instance != null && MapManager.Instance.mapSoundHandler != null ? MapManager.Instance.mapSoundHandler.Sounds : null;
    }
}
