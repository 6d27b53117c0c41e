/*
 * Tests that AudioHandler, on its first frame, reads the saved master volume into its own level,
 * the mixer manager's voice level and the mixer's VoiceVolume. It also checks that remote-voice
 * changes scale with the saved voice volume. The mixer manager, a social handler with one queued
 * remote voice user, and the master mixer are set up before the handler. The finally block resets
 * the static mixer and both saved keys.
 */
using Handlers.CommonHandlers;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests.Handlers
{
    public class AudioHandlerTests
    {
        [Fact]
        public void AtStartTheVoiceTakesTheSavedMasterVolumeAndTheFirstRemoteVoiceIsSetFromTheVoiceVolumeOrMuted()
        {
            var mixers = new GameObject("mixers").AddComponent<AudioMixerManager>();
            var social = new GameObject("social").AddComponent<SocialHandler>();
            var remote = new GameObject("remote player").AddComponent<OpusModule>();
            social.remoteVCUsers.Enqueue(remote.gameObject);
            var mixer = new AudioMixer();
            MasterAudioMixer.SetMasterMixer(mixer);
            PlayerPrefs.SetInt(ClientSettings.MASTER_VOLUME_KEY, 10);
            PlayerPrefs.SetInt(ClientSettings.VOICE_VOLUME_KEY, 50);
            try
            {
                var audio = new GameObject("audio").AddComponent<AudioHandler>();
                // The handler's Start runs on this frame and picks up the saved master volume of
                // 10.
                EngineLoop.RunFrame();
                Assert.Equal(10, audio.userVol);
                Assert.Equal(10, mixers.VoiceAudioLevel);
                mixer.GetFloat("VoiceVolume", out float decibels);
                // A level of 10 reads back from the mixer as -20 decibels, compared to three
                // decimals.
                Assert.Equal(-20f, decibels, 3);

                // With a saved voice volume of 50, step 10 gives 50, step 1 gives 5 and 0 mutes,
                // so the override is the step times 50 divided by 10.
                audio.ChangeRemoteUserVolume(10);
                Assert.Equal(50f, remote.remotePlayerVolOverride);
                audio.ChangeRemoteUserVolume(1);
                Assert.Equal(5f, remote.remotePlayerVolOverride);
                audio.ChangeRemoteUserVolume(0);
                Assert.Equal(0f, remote.remotePlayerVolOverride);
            }
            finally
            {
                MasterAudioMixer.SetMasterMixer(null);
                PlayerPrefs.DeleteKey(ClientSettings.MASTER_VOLUME_KEY);
                PlayerPrefs.DeleteKey(ClientSettings.VOICE_VOLUME_KEY);
            }
        }
    }
}
