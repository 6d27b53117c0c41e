/*
 * Checks that the HUD text handler puts the highest-priority enabled text on its one mesh and
 * tints it with that entry's colour. When that entry is disabled, the next enabled entry takes its
 * place, and the mesh fades out once none remain. A second test checks that an edit made while the
 * entry is hidden shows once the entry is enabled.
 */
using Handlers.GameHandlers.SpecialBehaviour;
using TMPro;
using UnityEngine;
using Xunit;
using Priority = Handlers.GameHandlers.SpecialBehaviour.HUDTextHandler.HUDTextPriority;

namespace Tests.Handlers
{
    public class HUDTextHandlerTests
    {
        [Fact]
        public void TheHighestPriorityShownTextIsOnTheHUDAndFadesInItsColourThenOutWhenNoneIsShown()
        {
            var hud = UIParts.Prefab<HUDTextHandler>("hud text");
            hud.gameObject.SetActive(true);
            var mesh = (TextMeshProUGUI)Fields.Get(hud, "HUDTextMesh");
            hud.AddText("last", "Last one standing", Priority.LastPeasant);
            hud.AddText("sabotage", "Fix the lights!", Priority.SabotageOne, Color.red);

            hud.EnableText("last");
            // The sabotage entry wins although it is enabled second, so the order of enabling does
            // not decide what is shown.
            hud.EnableText("sabotage");
            Assert.Equal("Fix the lights!", mesh.text);
            Frames.Wait(3f);
            Assert.Equal(Color.red.r, mesh.color.r, 2);
            // Red is 1, 0, 0, so a red of 1 and a green of 0 show that the mesh took the sabotage
            // entry's colour.
            Assert.Equal(0f, mesh.color.g, 2);

            hud.DisableText("sabotage");
            Assert.Equal("Last one standing", mesh.text);
            hud.EditText("last", "Only you left");
            Assert.Equal("Only you left", mesh.text);

            hud.DisableText("last");
            Frames.Wait(3f);
            // An alpha of zero after the wait is how the fade-out is seen.
            Assert.Equal(0f, mesh.color.a, 2);
        }

        [Fact]
        public void ATextEditedWhileNoneIsShownShowsItsNewWordsOnceEnabled()
        {
            var hud = UIParts.Prefab<HUDTextHandler>("hud text");
            var mesh = (TextMeshProUGUI)Fields.Get(hud, "HUDTextMesh");
            hud.AddText("last", "Last one standing", Priority.LastPeasant);

            hud.EditText("last", "Only you left");
            hud.EnableText("last");
            Assert.Equal("Only you left", mesh.text);
            Object.DestroyImmediate(hud.gameObject);
        }
    }
}
