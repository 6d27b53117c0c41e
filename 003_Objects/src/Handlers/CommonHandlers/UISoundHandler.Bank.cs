/*
 * Bank-based helpers on the UI sound handler. Each looks the sound up in a UISoundBank and passes
 * the entry to the internal player, doing nothing when the bank, its table or the entry is
 * missing.
 */
using System.Collections;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    public partial class UISoundHandler
    {
        /// <summary>Plays the bank's entry for the sound; a sound the bank lacks plays nothing.</summary>
        private void PlaySound(UISoundBank bank, ESoundUI sound, float volumeScale = 1, int forcedIndex = -1, bool cutPreviousSfxClips = false, bool skipCache = false)
        {
            if (bank != null && bank.sfxBank != null && bank.sfxBank.TryGetValue(sound, out GenericSoundBank.Sound entry))
                Internal_PlaySound(sound, entry, 0, volumeScale, forcedIndex, cutPreviousSfxClips, skipCache);
        }

        private void PlayPitchedSound(UISoundBank bank, ESoundUI sound, float volumeScale, float pitch, bool cutPreviousSfxClips, bool skipCache)
        {
            if (bank != null && bank.sfxBank != null && bank.sfxBank.TryGetValue(sound, out GenericSoundBank.Sound entry))
                Internal_PlayPitchedSound(sound, entry, pitch, volumeScale, cutPreviousSfxClips, skipCache);
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time, so the delay stretches or stops with
        /// Time.timeScale. The sound then plays from this handler's sounds bank with default
        /// volume.
        /// </summary>
        private IEnumerator PlayDelayedCoroutine_UI(ESoundUI sound, float delay)
        {
            yield return new WaitForSeconds(delay);
            PlaySound(sounds, sound);
        }
    }
}
