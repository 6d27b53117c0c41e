/*
 * Checks how DropdownHelper fills a TMP dropdown and copies the chosen option into its label and
 * an optional mirror label. Translation keys replace the option texts only when there is exactly
 * one key per value. With one key for two values, or with null keys, the raw values are used. The
 * second test wakes the helper on an empty dropdown and fills it afterwards.
 */
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class DropdownHelperTests
    {
        [Fact]
        public void TheChosenOptionIsMirroredAndTranslationsCountOnlyWhenOnePerValue()
        {
            var go = new GameObject("dropdown");
            // Components are added while the object is inactive, so the helper wakes with its
            // labels already assigned.
            go.SetActive(false);
            var dropdown = go.AddComponent<TMP_Dropdown>();
            dropdown.options.Add(new TMP_Dropdown.OptionData("start"));
            var helper = go.AddComponent<DropdownHelper>();
            helper.optionTranslateKeys = new string[0];
            helper.labelText = new GameObject("label").AddComponent<TextMeshProUGUI>();
            helper.mirrorLabel = new GameObject("mirror").AddComponent<TextMeshProUGUI>();
            go.SetActive(true);
            Assert.Equal("start", helper.mirrorLabel.text);

            // One key for two values: the keys are ignored and the options keep their raw texts.
            helper.SetDropdownValues(new[] { "easy", "hard" }, new[] { "DIFFICULTY_EASY" });
            Assert.Equal("hard", dropdown.options[1].text);

            helper.SetDropdownValues(new[] { "easy", "hard" }, new[] { "DIFFICULTY_EASY", "DIFFICULTY_HARD" });
            dropdown.value = 1;
            Assert.Equal("DIFFICULTY_HARD", helper.labelText.text);
            Assert.Equal("DIFFICULTY_HARD", helper.mirrorLabel.text);
        }

        [Fact]
        public void AHelperWokenOnADropdownWithNoOptionsYetMirrorsTheOptionChosenOnceItIsFilled()
        {
            var go = new GameObject("dropdown");
            go.SetActive(false);
            var dropdown = go.AddComponent<TMP_Dropdown>();
            var helper = go.AddComponent<DropdownHelper>();
            helper.optionTranslateKeys = new string[0];
            helper.labelText = new GameObject("label").AddComponent<TextMeshProUGUI>();
            go.SetActive(true);

            // Null keys also leave the raw values, and no mirror label is set in this test.
            helper.SetDropdownValues(new[] { "easy", "hard" }, null);
            dropdown.value = 1;
            Assert.Equal("hard", helper.labelText.text);
        }
    }
}
