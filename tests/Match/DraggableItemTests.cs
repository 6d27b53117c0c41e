using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Match
{
    /// <summary>The task panels' draggable items (DraggableTaskPanel.DraggableItem), through a panel that picks its item up and lets it go.</summary>
    public class DraggableItemTests
    {
        [Fact]
        public void AnItemPickedUpStopsItsBodyAndKeepsItsScaleAndLetGoItsBodyMovesAgain()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<TossCoinIntoWater>(out var go);
            var ledge = kit.Rect("ledge", go.transform);
            ledge.position = new Vector3(0, 100);
            var coin = kit.Image("coin", go.transform);
            coin.transform.position = new Vector3(50, 200);
            var body = coin.gameObject.AddComponent<Rigidbody2D>();
            body.gravityScale = 0f;
            Set(panel, "ledgeTrigger", ledge);
            Set(panel, "coinMask", kit.Rect("coin mask", go.transform));
            Set(panel, "coinObject", coin.gameObject);
            Set(panel, "coinImage", coin);
            Set(panel, "fortuneText", kit.Text("fortune", go.transform));
            Set(panel, "fortuneTexts", new[] { "fortune_a" });
            Set(panel, "fortuneKeys", new[] { "A" });
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            kit.TaskFor(go).ToggleInteract();

            panel.PickupCoin();
            Assert.False(body.simulated);
            Assert.Equal(Vector3.one, coin.transform.localScale);
            panel.ReleaseCoin();
            Assert.True(body.simulated);
            // Picked up again while held nothing else: the same item holds it.
            panel.PickupCoin();
            Assert.False(body.simulated);
            panel.ReleaseCoin();
            Assert.True(body.simulated);
            kit.NoErrors();
        }
    }
}
