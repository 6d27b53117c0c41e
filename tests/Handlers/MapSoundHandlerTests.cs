/*
 * Tests the map sound handler on activation and for delayed effects. The first test stores a music
 * volume of 20 and checks that activation writes -15 to the MusicGlobal mixer parameter. It also
 * checks that the music and ambient sources are routed to their groups, and that emergency on and
 * off switch the alarm sound, lamp, status object and the handler's flag. The second test checks
 * that an effect played with a delay starts on the foley source only after that delay.
 */
using Handlers.CommonHandlers;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class MapSoundHandlerTests
    {
        [Fact]
        public void AtStartABadSavedMusicLevelIsResetAndTheLoopsGoToTheMasterMixerAndTheEmergencyAlarmLightsTheMapsLamps()
        {
            var sounds = UIParts.Prefab<MapSoundHandler>("map sounds");
            var mixer = new AudioMixer();
            // All six groups share one mixer, so the value read back from it below is what the
            // handler set during activation.
            foreach (var (field, name) in new[] { ("masterGlobalMixer", "MasterGlobal"), ("musicGlobalMixer", "MusicGlobal"), ("sfxGlobalMixer", "SFX"),
                         ("masterVoiceMixer", "Voice"), ("heliumVoiceMixer", "HeliumVoice"), ("clownHeliumVoiceMixer", "ClownVoice") })
                Set(sounds, field, new AudioMixerGroup { name = name, audioMixer = mixer });
            var alarm = (AudioSource)Get(sounds, "emergencyAudioSource");
            // A clip of 44100 samples gives the alarm something to play, so isPlaying can become
            // true.
            alarm.clip = new AudioClip { samples = 44100 };
            var lamps = new GameObject("alarm").AddComponent<EmergencyAlarmHandler>();
            // The second lamp is null while EmergencyOn and EmergencyOff run; only the first lamp
            // is asserted on.
            lamps.emergencyLights = new[] { new GameObject("lamp"), null };
            lamps.emergencyLightsStatus = new[] { new GameObject("status") };
            lamps.emergencyLights[0].SetActive(false);
            PlayerPrefs.SetFloat(StorageHandler.VOLUME_Music, 20);
            try
            {
                sounds.gameObject.SetActive(true);
                // A short wait lets the start-up work run before the mixer is read.
                Frames.Wait(0.1f);
                mixer.GetFloat("MusicGlobal", out float music);
                // The stored 20 does not reach the mixer; -15 is written in its place.
                Assert.Equal(-15f, music);
                var musicSource = (AudioSource)Get(sounds, "musicAudioSource");
                Assert.Same(Get(sounds, "musicGlobalMixer"), musicSource.outputAudioMixerGroup);
                var ambient = (AudioSource)Get(sounds, "ambientAudioSource");
                Assert.True(ambient.loop);
                Assert.Same(Get(sounds, "masterGlobalMixer"), ambient.outputAudioMixerGroup);

                sounds.EmergencyOn();
                Assert.True(alarm.isPlaying);
                Assert.True(lamps.emergencyLights[0].activeSelf);
                Assert.True(lamps.emergencyLightsStatus[0].activeSelf);
                Assert.True((bool)Get(sounds, "isEmergencyOn"));

                sounds.EmergencyOff();
                Assert.False(alarm.isPlaying);
                Assert.False(lamps.emergencyLights[0].activeSelf);
                Assert.False((bool)Get(sounds, "isEmergencyOn"));
            }
            finally
            {
                // PlayerPrefs persist beyond the test, so the stored volume is deleted even if an
                // assertion fails.
                PlayerPrefs.DeleteKey(StorageHandler.VOLUME_Music);
            }
        }

        [Fact]
        public void ADelayedSoundEffectPlaysOnTheFoleyOnlyAfterItsDelay()
        {
            var sounds = UIParts.Prefab<MapSoundHandler>("map sounds");
            var mixer = new AudioMixer();
            foreach (var field in new[] { "masterGlobalMixer", "musicGlobalMixer", "sfxGlobalMixer", "masterVoiceMixer", "heliumVoiceMixer", "clownHeliumVoiceMixer" })
                Set(sounds, field, new AudioMixerGroup { audioMixer = mixer });
            var bank = ScriptableObject.CreateInstance<MapSoundBank>();
            // Toggle1 gets a single clip, so the call below has exactly one clip to play.
            bank.specificSfxs = new SoundBankDictionary { [ESoundSFX.Toggle1] = new GenericSoundBank.Sound { clips = new[] { new AudioClip { samples = 44100 } } } };
            Set(sounds, "sounds", bank);
            sounds.gameObject.SetActive(true);
            var foley = (AudioSource)Get(sounds, "foley_source");
            // With a 0.5 second delay the foley source is still silent right after the call and
            // playing by 0.6 seconds.
            sounds.PlaySound_SFX(ESoundSFX.Toggle1, 0.5f);
            Assert.False(foley.isPlaying);
            Frames.Wait(0.6f);
            Assert.True(foley.isPlaying);
        }
    }
}
