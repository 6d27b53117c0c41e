/*
 * Plays the coin-toss task panel by calling its pick-up and release directly. The coin's 2D body
 * has gravity off, so the coin only moves when the test moves it. Released above the ledge, the
 * coin stays in play. Released below it, the coin hits the water once, its image turns off, its
 * mask shows, and a fortune is shown whose object name is one of the fortune keys. About five
 * seconds later the task completes and the panel closes. The second test shows that completion
 * still comes when the panel is closed and reopened during those seconds.
 */
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class TossCoinIntoWaterTests
    {
        [Fact]
        public void TheCoinPickedUpStopsItsBodyLetGoAboveTheLedgeFallsAgainBelowItHitsTheWaterOnceShowsAFortuneAndFiveSecondsLaterTheTaskIsDone()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<TossCoinIntoWater>(out var go);
            var ledge = kit.Rect("ledge", go.transform);
            // The ledge sits at y = 100; the coin starts at y = 200, above it.
            ledge.position = new Vector3(0, 100);
            var coin = kit.Image("coin", go.transform);
            coin.transform.position = new Vector3(50, 200);
            var body = coin.gameObject.AddComponent<Rigidbody2D>();
            body.gravityScale = 0f;
            var mask = kit.Rect("coin mask", go.transform).gameObject;
            mask.SetActive(false);
            var fortune = kit.Text("fortune", go.transform);
            Set(panel, "ledgeTrigger", ledge);
            Set(panel, "coinMask", mask.transform);
            Set(panel, "coinObject", coin.gameObject);
            Set(panel, "coinImage", coin);
            Set(panel, "fortuneText", fortune);
            // Texts and keys are given as parallel arrays; the fortune object ends up named by one
            // of the keys.
            Set(panel, "fortuneTexts", new[] { "fortune_a", "fortune_b" });
            Set(panel, "fortuneKeys", new[] { "A", "B" });
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            kit.TaskFor(go).ToggleInteract();
            // The fortune stays hidden until the coin has hit the water.
            Assert.False(fortune.gameObject.activeSelf);

            // The panel's draggable item (DraggableTaskPanel.DraggableItem): picked up, its body stops and its scale stays;
            // let go above the ledge, its body moves again and the coin is still in play.
            panel.PickupCoin();
            Assert.False(body.simulated);
            Assert.Equal(Vector3.one, coin.transform.localScale);
            panel.ReleaseCoin();
            Assert.True(body.simulated);
            // The mask staying hidden shows that a release above the ledge does not count as a
            // hit.
            Assert.False(mask.activeSelf);

            panel.PickupCoin();
            // Two frames pass while the coin is held, and the coin is still shown.
            EngineLoop.Run(2);
            Assert.True(coin.enabled);
            // Moving the coin to y = 60, under the ledge at 100, makes the next release count as a
            // hit.
            coin.transform.position = new Vector3(50, 60);
            panel.ReleaseCoin();
            EngineLoop.Run(1);
            Assert.False(coin.enabled);
            Assert.True(mask.activeSelf);
            Assert.Contains(fortune.gameObject.name, new[] { "A", "B" });
            // The fortune text is placed at 300 on the y axis.
            Assert.Equal(300f, fortune.rectTransform.anchoredPosition.y, 0);

            // Completion falls between 4.8 s and 5.1 s after the hit, and completing also turns
            // the panel off.
            Frames.Wait(4.8f);
            Assert.False(go.GetComponent<Task>().IsComplete);
            Frames.Wait(0.3f);
            Assert.True(go.GetComponent<Task>().IsComplete);
            Assert.False(go.activeInHierarchy);
            kit.NoErrors();
        }

        [Fact]
        public void ThePanelClosedBeforeTheFortuneEndsAndOpenedAgainStillCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<TossCoinIntoWater>(out var go);
            var ledge = kit.Rect("ledge", go.transform);
            ledge.position = new Vector3(0, 100);
            var coin = kit.Image("coin", go.transform);
            // The coin starts below the ledge, so the first release drops it straight into the
            // water.
            coin.transform.position = new Vector3(50, 60);
            coin.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            Set(panel, "ledgeTrigger", ledge);
            Set(panel, "coinMask", kit.Rect("coin mask", go.transform));
            Set(panel, "coinObject", coin.gameObject);
            Set(panel, "coinImage", coin);
            Set(panel, "fortuneText", kit.Text("fortune", go.transform));
            Set(panel, "fortuneTexts", new[] { "fortune_a" });
            Set(panel, "fortuneKeys", new[] { "A" });
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // The coin hits the water; the player closes the panel before the fortune's five seconds are up.
            panel.PickupCoin();
            panel.ReleaseCoin();
            EngineLoop.Run(1);
            Assert.False(coin.enabled);
            // A second ToggleInteract closes the panel; after a second it is inactive.
            round.ToggleInteract();
            Frames.Wait(1f);
            Assert.False(go.activeInHierarchy);

            round.ToggleInteract();
            // 5.2 s after reopening is past five seconds, so the fortune's timer must have
            // finished despite the interruption.
            Frames.Wait(5.2f);
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    }
}
