using System;
using Handlers.GameHandlers;
using Managers;
using Photon.Pun;
using Photon.Realtime;

namespace Objects
{
    /// <summary>
    /// Music volume whose every change is stamped with the current Unix time.
    /// </summary>
    [Serializable]
    public class GlobalVolume
    {
        public int volume;
        public long lastChangeTimestamp;

        public GlobalVolume(int volume)
        {
            SetVolume(volume);
        }

        public void SetVolume(int newVolume)
        {
            volume = newVolume;
            lastChangeTimestamp = TimeUtils.UnixTimeNow();
        }

        /// <summary>
        /// Outside a round the stored volume is returned; inside one it comes from the per-round
        /// property, where 50 means 1x the default. E.g. default 0.8 with setting 25 gives 0.8 ×
        /// 0.5 × 100 = 40.
        /// </summary>
        public int GetVolume()
        {
            if (RoundHandler.instance == null || RoundHandler.instance.isInNoRoomScene)
                return volume;
            // Throws if the local player lacks this custom property or it is not a boxed int.
            int num1 = (int)PhotonNetwork.LocalPlayer.CustomProperties[GameVariables.PlayerDataKey.perRoundMusicVolume];
            int num2 = 50;
            float num3 = (float)num1 / (float)num2;
            int num4 = (int)(AudioManager.defaultMusicVolume * (double)num3 * 100.0);
            // Results below 10 become 0 and results above 100 become 100; -1 marks that no clamp
            // applied.
            int num5 = num4 < 10 ? 0 : num4 > 100 ? 100 : -1;
            return num5 != -1 ? num5 : num4;
        }

        public long GetLastChangeTimestamp() { return lastChangeTimestamp; }
    }
}
