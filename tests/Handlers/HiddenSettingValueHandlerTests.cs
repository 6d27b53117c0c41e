/*
 * Puts a setting handler, an input field and the hidden-setting handler on one object and runs a
 * frame. Whole-number text reads back as its value. Text that isn't a whole number is rewritten to
 * "0" and reads as zero. Setting 7 writes "7" into the field. The object is destroyed in finally.
 */
using Handlers;
using Handlers.SettingsHandler;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class HiddenSettingValueHandlerTests
    {
        [Fact]
        public void TypedTextIsKeptAsAWholeNumberAndAnythingElseBecomesZero()
        {
            var go = new GameObject("hidden setting");
            go.AddComponent<SettingObjectHandler>();
            var input = go.AddComponent<TMP_InputField>();
            var handler = go.AddComponent<HiddenSettingValueHandler>();
            handler.hiddenInput = input;
            try
            {
                EngineLoop.RunFrame();
                input.text = "42";
                Assert.Equal(42f, handler.GetValueFromUI());

                // The text is replaced as soon as it is set, before GetValueFromUI is called.
                input.text = "4.5x";
                Assert.Equal("0", input.text);
                Assert.Equal(0f, handler.GetValueFromUI());

                handler.SetValueToUI(7f);
                Assert.Equal("7", input.text);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
