/*
 * Checks that the mic-volume slider's sound, played at half while the lobby scene is active,
 * reaches its audio source at the volume expected of any slider at half. The test builds a game
 * handler, a settings menu with a mic slider, a one-clip sound bank and the sound handler, loads
 * the lobby additively and makes it active, then plays the sound and finds the source by its clip.
 * The finally block restores the starting scene and destroys every object the test made.
 */
using System.Linq;
using Handlers;
using Handlers.CommonHandlers;
using Handlers.GameHandlers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class UISoundHandlerTests
    {
        [Fact]
        public void TheLobbysMicSliderAtHalfPlaysItsSoundAtTheVolumeOfAnyOtherSliderAtHalf()
        {
            var game = new GameObject("handler").AddComponent<GameHandler>();
            var settings = new GameObject("settings").AddComponent<SettingsMenu>();
            settings.ingameMicrophoneSlider = new GameObject("mic").AddComponent<Slider>();
            // With a maximum of 2, the value 1 passed to PlaySliderSound sits at the slider's
            // half.
            settings.ingameMicrophoneSlider.maxValue = 2;
            var clip = new AudioClip { samples = 44100 };
            var bank = ScriptableObject.CreateInstance<UISoundBank>();
            bank.sfxBank = new SerializableDictionary<ESoundUI, GenericSoundBank.Sound>
            {
                [ESoundUI.ui_account_gear_micVolume] = new GenericSoundBank.Sound { clips = new[] { clip }, volume = 1f },
            };
            // The object stays inactive until the private sounds field is set through reflection,
            // so the handler is enabled only once its bank is there.
            GameObject go = Frames.Inactive("ui sounds");
            go.AddComponent<AudioSource>();
            var sounds = go.AddComponent<UISoundHandler>();
            Set(sounds, "sounds", bank);
            go.SetActive(true);
            Scene start = SceneManager.GetActiveScene();
            SceneManager.LoadScene(Scenes.Lobby, LoadSceneMode.Additive);
            // One frame lets the additive load finish, so the lobby can be found by name and made
            // active.
            EngineLoop.RunFrame();
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(Scenes.Lobby));
            try
            {
                sounds.PlaySliderSound(1f, ESoundUI.ui_account_gear_micVolume);
                // Single fails the test unless exactly one source on the object holds the clip.
                var source = go.GetComponents<AudioSource>().Single(s => s.clip == clip);
                // The expected volume is compared to four decimal places.
                Assert.Equal(5 * 0.0125f * 0.6f, source.volume, 4);
            }
            finally
            {
                SceneManager.SetActiveScene(start);
                SceneManager.UnloadSceneAsync(Scenes.Lobby);
                // A frame lets the unload go through before the objects are destroyed.
                EngineLoop.RunFrame();
                foreach (var o in new Object[] { go, game.gameObject, settings.gameObject, settings.ingameMicrophoneSlider.gameObject })
                    Object.DestroyImmediate(o);
            }
        }
    }
}
