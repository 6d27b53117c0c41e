/*
 * Keeps a stored volume together with the time it was last set. While a round is active, it
 * derives the music volume from the local player's per-round setting instead. SetVolume is the
 * only writer and restamps the time on each call.
 */
using System;
using Handlers.GameHandlers;
using Managers;
using Photon.Pun;
using Photon.Realtime;

namespace Objects
{
    [Serializable]
    public class GlobalVolume
    {
        public int volume;
        public long lastChangeTimestamp;

        public GlobalVolume(int volume)
        {
            SetVolume(volume);
        }

        /// <summary>
        /// The timestamp is refreshed even when newVolume equals the current value, so every call
        /// counts as a change.
        /// </summary>
        public void SetVolume(int newVolume)
        {
            volume = newVolume;
            lastChangeTimestamp = TimeUtils.UnixTimeNow();
        }

        public int GetVolume()
        {
            // Outside a round, or before RoundHandler exists, the stored value is returned
            // unchanged.
            if (RoundHandler.instance == null || RoundHandler.instance.isInNoRoomScene)
                return volume;
            int roundSetting = (int)PhotonNetwork.LocalPlayer.CustomProperties[GameVariables.PlayerDataKey.perRoundMusicVolume];
            int neutralSetting = 50;
            // 50 is the neutral round setting and gives a multiplier of 1. Example: a setting of
            // 100 gives 2.0, and with defaultMusicVolume at 0.4 the result is 0.4 × 2.0 × 100 =
            // 80. The int cast truncates.
            float multiplier = (float)roundSetting / (float)neutralSetting;
            int volumePercent = (int)(AudioManager.defaultMusicVolume * (double)multiplier * 100.0);
            // -1 marks a value already in range. Results under 10 become 0 and results over 100
            // become 100; for example, 9 gives 0, 130 gives 100, and 55 stays 55.
            int clampedPercent = volumePercent < 10 ? 0 : volumePercent > 100 ? 100 : -1;
            return clampedPercent != -1 ? clampedPercent : volumePercent;
        }

        public long GetLastChangeTimestamp() { return lastChangeTimestamp; }
    }
}
