/*
 * Applies the user's master volume as the voice level when the object starts, caching it in
 * userVol. It also turns a signed slider step into a per-user voice volume override on the
 * OpusModule of the remote voice-chat user returned by Peek.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Handlers.CommonHandlers;
using Managers;
using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.CommonHandlers
{
    public partial class AudioHandler : Singleton<AudioHandler>
    {
        public int userVol;
        
        void Start()
        {
            SetVolumes();
        }

        public void SetVolumes()
        {
            userVol = AudioMixerManager.Instance.GetUserMasterVol();
            TempSetVoice(userVol);
        }

        public void TempSetVoice(int volume) => 
            AudioMixerManager.Instance.SetVoiceAudioLevel(volume);

        public void ChangeRemoteUserVolume(int vol)
        {
            var remoteUsers = SocialHandler.Instance.remoteVCUsers;
            // With no remote users, opusModule stays null, so the volume is still computed but no
            // override is written.
            var opusModule = remoteUsers.Count is 0 ? null : remoteUsers.Peek()?.GetComponent<OpusModule>();
            
            var voice = ClientSettings.GetVolume(SettingsExtensions.Volume.Voice, out _);

            if (vol != 0)
            {
                // A positive vol divides by 100/Max and a negative one by 100/Min+1, then the
                // result is multiplied by vol. For example, with voice 50, Max 10 and vol 2:
                // 50/10 = 5, then 5*2 = 10.
                voice /= vol switch
                {
                    > 0 => 100f / SettingsSlider.Max,
                    < 0 => 100f / SettingsSlider.Min + 1
                };

                voice *= vol;
                // The scaled value is rounded to the nearest whole value, so 4.6 becomes 5.
                voice = Mathf.RoundToInt(voice);
            }
            else
                voice = 0;
            
            if (opusModule)
                opusModule.remotePlayerVolOverride = voice;   
        }
    }
}
