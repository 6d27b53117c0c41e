/*
 * CycleSettingHandler holds an index into a list of values and shows the current value in a text
 * field. The test shows that plain values alone set neither text nor index, that translation keys
 * are shown with literal \n turned into a line break, and that the index wraps past the end. An
 * out-of-range value falls back to 0.
 */
using System;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class CycleSettingHandlerTests
    {
        [Fact]
        public void StepsShowEachTranslatedValueWrapPastTheLastAndFallBackToTheFirstOnABadValue()
        {
            var handler = new GameObject("cycle").AddComponent<CycleSettingHandler>();
            var text = new GameObject("label").AddComponent<TextMeshProUGUI>();
            Set(handler, "text", text);
            handler.SetPossibleValues(new[] { "Low", "High" });
            handler.SetValueToUI(1);
            // With only plain values set, choosing index 1 leaves the text empty and the index at
            // 0.
            Assert.True(string.IsNullOrEmpty(text.text) && handler.GetValueFromUI() == 0);

            // The second key holds a literal backslash followed by n, which the shown text turns
            // into Environment.NewLine.
            handler.SetPossibleValuesTranslationKeys(new[] { "quality_low", "quality\\nhigh" });
            handler.SetValueToUI(1);
            Assert.Equal("quality" + Environment.NewLine + "high", text.text);

            // Stepping from the last index, 1, wraps to 0.
            handler.IncrementValueAndSetUI();
            Assert.Equal(0, handler.GetValueFromUI());
            Assert.Equal("quality_low", text.text);

            handler.SetValueToUI(1);
            // -3 is outside 0..1, so the value falls back to the first index.
            handler.SetValueToUI(-3);
            Assert.Equal(0, handler.GetValueFromUI());
        }
    }
}
