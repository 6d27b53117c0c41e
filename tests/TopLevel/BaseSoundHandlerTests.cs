/*
 * Drives the shared sound-handler base through UISoundHandler. Each test builds a GameHandler and
 * an object with one AudioSource and the handler, activates it, and plays sounds or loops. It then
 * checks which of that object's AudioSources hold the clip and are playing. Both objects are
 * destroyed in finally so nothing carries into later tests.
 */
using System.Linq;
using Handlers.CommonHandlers;
using Handlers.GameHandlers;
using UnityEngine;
using Utilities;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    /// <summary>The sound handlers' base (BaseSoundHandler), as the UI's sound handler plays through it.</summary>
    public class BaseSoundHandlerTests
    {
        [Fact]
        public void ASoundPlaysOnItsOwnSourceAtTheSettingsVolumeOnceAtATimeAndALoopStartsAndStopsOnTheHandlersSource()
        {
            var game = new GameObject("handler").AddComponent<GameHandler>();
            var click = new AudioClip { samples = 44100 };
            var music = new AudioClip { samples = 44100 };
            var bank = ScriptableObject.CreateInstance<UISoundBank>();
            bank.sfxBank = new SerializableDictionary<ESoundUI, GenericSoundBank.Sound>
            {
                [ESoundUI.Click] = new GenericSoundBank.Sound { clips = new[] { click }, volume = 0.5f },
            };
            var loop = new GenericSoundBank.Sound { clips = new[] { music }, volume = 1f };
            // The bank is set on the handler before go.SetActive(true), so whatever runs on
            // activation already finds it.
            GameObject go = Frames.Inactive("ui sounds");
            go.AddComponent<AudioSource>();
            var sounds = go.AddComponent<UISoundHandler>();
            Set(sounds, "sounds", bank);
            go.SetActive(true);
            // Sources on the object that hold the clip and are playing; their count shows how many
            // copies sound at once.
            AudioSource[] Playing(AudioClip clip) => go.GetComponents<AudioSource>().Where(s => s.clip == clip && s.isPlaying).ToArray();
            try
            {
                sounds.PlaySound_UI(ESoundUI.Click);
                // A second click straight after the first still leaves a single source playing it.
                sounds.PlaySound_UI(ESoundUI.Click);
                var source = Assert.Single(Playing(click));
                // The expected volume is the bank's 0.5 times the 0.6 settings volume, 0.3 to
                // three places.
                Assert.Equal(0.5f * 0.6f, source.volume, 3);
                Frames.Wait(0.5f);
                sounds.PlaySound_UI(ESoundUI.Click);
                Assert.Single(Playing(click));
                // After 0.6 s more, 1.1 s after the first click, the next click is again the only
                // one playing, but on a different AudioSource from the first.
                Frames.Wait(0.6f);
                sounds.PlaySound_UI(ESoundUI.Click);
                Assert.Single(Playing(click));
                Assert.NotSame(source, Playing(click)[0]);

                sounds.PlayAudioLoop(loop);
                var loopSource = Assert.Single(Playing(music));
                // The loop's source has loop set, and stopping the loop leaves no source playing
                // the music.
                Assert.True(loopSource.loop);
                Assert.True(sounds.IsAudioLoopPlaying(loop));
                sounds.StopAudioLoop(loop);
                Assert.Empty(Playing(music));
                Assert.False(sounds.IsAudioLoopPlaying(loop));
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(game.gameObject);
            }
        }

        [Fact]
        public void ALoopWithAnIntroFadeStartsSilentAndRisesToTheSettingsVolumeOverTheFade()
        {
            var game = new GameObject("handler").AddComponent<GameHandler>();
            var music = new AudioClip { samples = 44100 };
            var loop = new GenericSoundBank.Sound { clips = new[] { music }, volume = 1f, fadeOutIntroDuration = 1f };
            GameObject go = Frames.Inactive("ui sounds");
            go.AddComponent<AudioSource>();
            var sounds = go.AddComponent<UISoundHandler>();
            go.SetActive(true);
            try
            {
                sounds.PlayAudioLoop(loop);
                var loopSource = Assert.Single(go.GetComponents<AudioSource>().Where(s => s.clip == music && s.isPlaying));
                // With a 1 s intro fade the volume starts at 0. At 0.5 s it lies between 10% and
                // 90% of 0.6, and at 1.2 s, past the fade, it is 0.6.
                Assert.Equal(0f, loopSource.volume);
                Frames.Wait(0.5f);
                Assert.InRange(loopSource.volume, 0.1f * 0.6f, 0.9f * 0.6f);
                Frames.Wait(0.7f);
                Assert.Equal(0.6f, loopSource.volume, 3);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(game.gameObject);
            }
        }
    }
}
