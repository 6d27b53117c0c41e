/*
 * Builds a blocked player's row and a player option row without a scene and checks their text. The
 * blocked row shows the name and the date it was added, month first, or an unavailable notice when
 * the timestamp is blank. It also collects its button for gamepad selection. The option row fills
 * the player's name into its format, unless its translation has a key, which then shows in place
 * of the format.
 */
using Assets.Scripts.Objects;
using Assets.Scripts.Objects.UI;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Objects
{
    /// <summary>The blocked list's rows and the player options' rows.</summary>
    public class BlockListTests
    {
        [Fact]
        public void ABlockedRowShowsTheNameAndTheDateItWasAddedOrThatItIsUnknown()
        {
            var row = UIParts.Prefab<BlockedPlayerUI>("blocked row");
            // The unblock button is made a child before activation, and it is the one button the
            // row gathers for the gamepad.
            new GameObject("unblock").AddComponent<Button>().transform.SetParent(row.transform);
            row.gameObject.SetActive(true);
            try
            {
                row.Init(null, new BlockedPlayer { name = "Goose", createdAt = "2023-04-05T10:20:30Z" });
                Assert.Equal("Goose", ((TMP_Text)Get(row, "nameText")).text);
                Assert.Equal("Added: 04/05/2023", ((TMP_Text)Get(row, "dateText")).text);
                Assert.Single((Button[])Get(row, "gamepadSelectables"));

                // A timestamp of a single space counts as blank and gives the unavailable notice.
                row.Init(null, new BlockedPlayer { name = "Duck", createdAt = " " });
                Assert.Equal("Date Unavailable", ((TMP_Text)Get(row, "dateText")).text);
            }
            finally
            {
                // DestroyImmediate removes the row at once, since no frame loop runs here.
                Object.DestroyImmediate(row.gameObject);
            }
        }

        [Fact]
        public void AnOptionRowNamesThePlayerUnlessItHasItsOwnText()
        {
            var row = new GameObject("option").AddComponent<BlockOptionToggle>();
            row.text = row.gameObject.AddComponent<TextMeshProUGUI>();
            try
            {
                row.text.text = "Block {0}";
                // A translation with no key leaves the format in place, so {0} takes the name.
                row.translation = new TranslationItem();
                row.Init(null, "uid-1", "Goose");
                Assert.Equal("Block Goose", row.text.text);

                row.text.text = "{0}";
                row.translation = new TranslationItem { key = "Options/Report" };
                row.Init(null, "uid-1", "Goose");
                Assert.Equal("Options/Report", row.text.text);
            }
            finally
            {
                Object.DestroyImmediate(row.gameObject);
            }
        }
    }
}
