using Prefabs.UI.Task_Panels;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    public class TaskPanelRestTests
    {
        [Fact]
        public void GetBatteryTheDraggedBatteryFollowsThePointerOnlyThePlusBatteryInThePouchCompletesAndThePanelCloses()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GetBattery_IO>(out var go);
            var pouchZone = go.AddComponent<BoxCollider2D>();
            pouchZone.isTrigger = true;
            pouchZone.size = new Vector2(100, 100);
            var lid = kit.Image("lid", go.transform);
            lid.gameObject.AddComponent<Animator>();
            var frame = kit.Rect("main frame", go.transform, 1000, 600);
            var battery = kit.Image("BlackBattery", frame).gameObject;
            var body = battery.AddComponent<Rigidbody2D>();
            body.gravityScale = 0;
            battery.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
            battery.AddComponent<ParticleSystem>();
            var spark = kit.Rect("spark", battery.transform).gameObject;
            spark.SetActive(false);
            var pouch = kit.Image("pouch", go.transform).gameObject;
            pouch.AddComponent<EdgeCollider2D>();
            var target = kit.Rect("target anchor", go.transform);
            Set(panel, "lid", lid.gameObject);
            Set(panel, "lidSprite", lid);
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", frame);
            Set(panel, "battery", battery);
            Set(panel, "pouchBlack", kit.Image("pouch shade", go.transform).gameObject);
            Set(panel, "pouch", pouch);
            Set(panel, "batteryAnchor", kit.Rect("battery anchor", frame).gameObject);
            Set(panel, "targetAnchor", target.transform);
            Set(panel, "gamepadCursor", kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>());
            go.transform.position = new Vector3(400, 300);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            battery.transform.position = new Vector3(-400, -300);

            // Held, the battery follows the pointer; the black battery (a saboteur's) in the pouch does nothing.
            panel.PickUpBattery(battery);
            InputQueue.Move("<Mouse>/position", new Vector2(400, 300));
            Frames.Wait(0.2f);
            Assert.Equal(new Vector3(400, 300, 0), battery.transform.position);
            Assert.False(task.IsComplete);

            // The plus battery in the pouch lights up and completes; the panel closes (before its frame's move, 2.5 s on).
            InputQueue.Move("<Mouse>/position", new Vector2(-400, -300));
            Frames.Wait(0.2f);
            battery.name = "BatteryPlus";
            InputQueue.Move("<Mouse>/position", new Vector2(400, 300));
            Frames.Wait(0.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Assert.True(spark.activeSelf);
            Assert.True(body == null);
            Frames.Wait(0.5f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    }
}
