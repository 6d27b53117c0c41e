/*
 * Checks HelpPanelButton. CanShowButton is true only for modes listed in availableGameModes, and
 * false when that array is null. SetButtonActive paints the fill and shadow from colorSet, using
 * one pair when the button can be pressed and another when it cannot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class HelpPanelButtonTests
    {
        [Fact]
        public void TheButtonShowsOnlyInItsModesAndTakesItsColoursFromWhetherItCanBePressed()
        {
            var button = Frames.Inactive("help").AddComponent<HelpPanelButton>();
            Parts.Fill(button);
            // colorSet order as the asserts use it: index 0 is the active fill, index 2 the
            // inactive fill and index 3 the inactive shadow.
            Set(button, "colorSet", new[] { Color.green, Color.black, Color.gray, Color.white });
            Set(button, "availableGameModes", new[] { 2, 5 });
            button.gameObject.SetActive(true);
            try
            {
                Assert.True(button.CanShowButton(5));
                Assert.False(button.CanShowButton(3));
                button.SetButtonActive(false);
                Assert.Equal(Color.gray, ((Image)Get(button, "fill")).color);
                Assert.Equal(Color.white, ((Image)Get(button, "shadow")).color);
                button.SetButtonActive(true);
                Assert.Equal(Color.green, ((Image)Get(button, "fill")).color);
                Set(button, "availableGameModes", null);
                Assert.False(button.CanShowButton(5));
            }
            finally { Object.DestroyImmediate(button.gameObject); }
        }
    }
}
