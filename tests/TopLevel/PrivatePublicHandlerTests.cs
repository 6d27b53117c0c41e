/*
 * PrivatePublicHandler.SetPrivate is expected to store the choice in gameIsPrivate, enable the
 * target image for private, and raise the static OnPrivateSettingChanged event with the new value.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PrivatePublicHandlerTests
    {
        [Fact]
        public void ChoosingPrivateOrPublicKeepsTheChoiceShowsTheMarkAndTellsTheListeners()
        {
            var handler = new GameObject("private public").AddComponent<PrivatePublicHandler>();
            var mark = handler.gameObject.AddComponent<Image>();
            // The mark starts disabled, so its enabled state afterwards shows that
            // SetPrivate(true) turned it on.
            mark.enabled = false;
            Set(handler, "target", mark);
            bool? told = null;
            // The delegate is kept in a variable so this exact one can be removed in finally. The
            // event is static and would otherwise outlive the test.
            System.Action<bool> listen = value => told = value;
            PrivatePublicHandler.OnPrivateSettingChanged += listen;
            try
            {
                handler.SetPrivate(true);
                Assert.True(handler.gameIsPrivate);
                Assert.True(mark.enabled);
                Assert.True(told);
                handler.SetPrivate(false);
                Assert.False(handler.gameIsPrivate);
                Assert.False(told);
            }
            finally
            {
                PrivatePublicHandler.OnPrivateSettingChanged -= listen;
                Object.DestroyImmediate(handler.gameObject);
            }
        }
    }
}
