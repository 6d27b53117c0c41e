/*
 * Fills a ChatToastHandler through Parts.Fill, starts it with a long message and checks the text
 * it shows, its translation mark, its fade and that it destroys itself.
 */
using Managers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ChatToastHandlerTests
    {
        [Fact]
        public void AToastShowsTheMessageCutToItsLengthWithItsTranslationMarkThenFadesAndDestroysItself()
        {
            var go = Frames.Inactive("chat toast");
            go.AddComponent<RectTransform>();
            var toast = Parts.Fill(go.AddComponent<ChatToastHandler>());
            var fill = (RectTransform)Get(toast, "fillTransform");
            // The fill gets a MessageHandler; after Initialize the test expects the fill detached
            // from the toast, its parent null.
            fill.gameObject.AddComponent<MessageHandler>();
            var message = ((RectTransform)Get(toast, "messageTransform")).gameObject;
            var group = (CanvasGroup)Get(toast, "canvasGroup");
            go.SetActive(true);

            // A 150-character message is cut to MessageHandler's maximum length, and the name text
            // comes out empty.
            toast.Initialize("nobody here", new string('a', 150), ChatManager.ChatTranslationType.Success);
            Assert.Equal("", ((TMPro.TMP_Text)Get(toast, "playerNameText")).text);
            Assert.Equal(new string('a', MessageHandler.CST_MAX_MESSAGE_LENGTH), ((TMPro.TMP_Text)Get(toast, "messageText")).text);
            Assert.True(((GameObject)Get(toast, "translatedImage")).activeSelf);
            Assert.False(((GameObject)Get(toast, "failedToTranslateImage")).activeSelf);
            Assert.Null(fill.parent);

            Frames.Wait(0.2f);
            // Part-way through the fade, the group's alpha is between 0.2 and 0.8 and the
            // message's x scale matches it to three decimals.
            Assert.InRange(group.alpha, 0.2f, 0.8f);
            Assert.Equal(group.alpha, message.transform.localScale.x, 3);
            Frames.Wait(0.5f);
            // After 0.7 s in all, the toast, the fill and the message are destroyed, so Unity's
            // null test sees all three as null.
            Assert.True(go == null);
            Assert.True(fill == null);
            Assert.True(message == null);
        }
    }
}
