/*
 * Exercises the GetFakeIdol skull puzzle. Six skulls are placed on fixed spots, and clicking one
 * swaps its sprite and disables its trigger. Once every skull sits on its spot, the idol sprite
 * appears, the FoundIdol preference is written and the task completes after a delay. FoundIdol is
 * deleted before the run and in finally, so the shared PlayerPrefs store carries nothing between
 * runs.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class GetFakeIdolTests
    {
        [Fact]
        public void ASkullClickedTurnsAndLocksAndWithEverySkullOnItsSpotTheIdolShowsAndTheTaskCompletes()
        {
            using var kit = new PanelKit();
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<GetFakeIdol>(out var go);
            var spots = new[] { new Vector3(0, 200), new Vector3(400, 40), new Vector3(-400, 40), new Vector3(380, -250), new Vector3(-380, -250), new Vector3(0, -370) };
            var skullSprites = new[] { new Sprite(), new Sprite() };
            var idolSprites = new[] { new Sprite(), new Sprite() };
            var skulls = spots.Select((spot, i) =>
            {
                var skull = kit.Image("skull" + i, go.transform);
                skull.transform.localPosition = spot;
                skull.sprite = skullSprites[0];
                skull.gameObject.AddComponent<EventTrigger>();
                return skull;
            }).ToArray();
            // Skull 1 is one unit off its spot, so the first click cannot finish the puzzle; the
            // test moves it back before the second click.
            skulls[1].transform.localPosition = new Vector3(401, 40);
            Set(panel, "skulls", skulls);
            Set(panel, "skullSprites", skullSprites);
            Set(panel, "idolSkullSprites", idolSprites);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var helper = kit.Add<GamepadTaskHelper>("helper", go.transform);
            Set(panel, "gamepadTaskHelper", helper);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            PlayerPrefs.DeleteKey("FoundIdol");
            try
            {
                // With index 3 set, the asserts below expect skull 3 to show idolSprites[0] and
                // FoundIdol to be stored as 2 once all skulls are placed.
                panel.UpdateIdolIndex(3);
                panel.HandleTask(0);
                Assert.Same(skullSprites[1], skulls[0].sprite);
                Assert.False(skulls[0].GetComponent<EventTrigger>().enabled);
                // One locked skull with another still off its spot must not write FoundIdol.
                Assert.False(PlayerPrefs.HasKey("FoundIdol"));

                skulls[1].transform.localPosition = spots[1];
                panel.HandleTask(1);
                Assert.Equal(2, PlayerPrefs.GetInt("FoundIdol"));
                Assert.True(helper.saveData.done);
                Assert.Same(idolSprites[0], skulls[3].sprite);
                // Completion is checked on both sides of the delay: not yet complete 2 seconds
                // after the last click, and complete after 2.5 seconds.
                Frames.Wait(2f);
                Assert.False(go.GetComponent<Task>().IsComplete);
                Frames.Wait(0.5f);
                Assert.True(go.GetComponent<Task>().IsComplete);
                Assert.True(round.IsCompleted);
                kit.NoErrors();
            }
            finally { PlayerPrefs.DeleteKey("FoundIdol"); }
        }
    }
}
