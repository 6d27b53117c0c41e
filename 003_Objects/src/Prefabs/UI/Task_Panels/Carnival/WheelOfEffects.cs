namespace Prefabs.UI.Task_Panels.Carnival
{
    /// <summary>The wheel of effects' sounds: each effect plays the audio manager's clip named after it.</summary>
    public static class WheelOfEffects
    {
        /// <summary>Plays the effect's sound; with skipEventSFXs, effects that play their own sound at the event stay silent here.</summary>
        public static void PlayWheelEffectSFX(EWheelEffects effect, bool skipEventSFXs)
        {
            if (skipEventSFXs || AudioManager.Instance == null) return;
            AudioManager.Instance.Play("WheelEffect_" + effect);
        }
    }
}
