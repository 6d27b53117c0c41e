/*
 * Checks SuperSpeakerButtonManager's two toggles, where an image is green when its button is on
 * and red when off. The speaker button also sets PhotonVoiceHandler's isSuperSpeak flag, and
 * pressing one button is expected to keep the other off. In Solo mode, pressing an already-on
 * listener leaves it on. OnSuperSpeakChange must mirror an outside change of the flag onto the
 * images. The test changes the game mode on the shared GamemodeManager instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SuperSpeakerButtonManagerTests
    {
        [Fact]
        public void TheSpeakerAndListenerButtonsTurnEachOtherOffSetTheVoiceFlagAndInSoloAnOnButtonStaysOn()
        {
            var go = new GameObject("voice buttons");
            var buttons = go.AddComponent<SuperSpeakerButtonManager>();
            Image Button(string name) { var b = new GameObject(name); b.transform.SetParent(go.transform); b.AddComponent<EventTrigger>(); var image = b.AddComponent<Image>(); image.color = Color.red; return image; }
            var speaker = Button("super speaker");
            var listener = Button("super listener");
            Set(buttons, "superSpeakerButton", speaker.GetComponent<EventTrigger>());
            Set(buttons, "superSpeakerImage", speaker);
            Set(buttons, "superListenerButton", listener.GetComponent<EventTrigger>());
            Set(buttons, "superListenerImage", listener);
            var voice = PhotonVoiceHandler.instance;
            GamemodeManager.instance.CurrentGameMode = GamemodeManager.EGamemode.Team;

            buttons.OnSuperSpeakerButtonDown();
            Assert.Equal(Color.green, speaker.color);
            Assert.True(voice.isSuperSpeak);
            // In Team mode with the speaker on, pressing the listener leaves it red. A second
            // speaker press then turns the speaker red and clears the flag.
            buttons.OnSuperListenerButtonDown();
            Assert.Equal(Color.red, listener.color);
            buttons.OnSuperSpeakerButtonDown();
            Assert.Equal(Color.red, speaker.color);
            Assert.False(voice.isSuperSpeak);

            buttons.OnSuperListenerButtonDown();
            Assert.Equal(Color.green, listener.color);
            Assert.Equal(Color.red, speaker.color);
            // In Solo the already green listener stays green on another press instead of toggling
            // off.
            GamemodeManager.instance.CurrentGameMode = GamemodeManager.EGamemode.Solo;
            buttons.OnSuperListenerButtonDown();
            Assert.Equal(Color.green, listener.color);

            // Setting the flag on the voice handler and then calling OnSuperSpeakChange turns the
            // speaker green and the listener red.
            voice.SetSuperSpeakChange(true);
            buttons.OnSuperSpeakChange();
            Assert.Equal(Color.green, speaker.color);
            Assert.Equal(Color.red, listener.color);
        }
    }
}
