/*
 * Checks the GetBow panel. Opening its task puts the bow back in place: position, scale, rotation
 * and shine colour are reset and its trigger is enabled. GrabBow then leaves the trigger with
 * exactly one PointerDown entry, and firing that entry hides the bow and completes the round.
 */
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GetBowTests
    {
        [Fact]
        public void OpeningThePanelPutsTheBowBackInPlaceAndGrabbingItRewiresItsTrigger()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GetBow>(out var go);
            var bow = kit.Rect("bow", go.transform);
            kit.Rect("string", bow);
            var shine = kit.Image("shine", bow);
            var trigger = bow.gameObject.AddComponent<EventTrigger>();
            // The trigger starts disabled and the bow starts moved and doubled in size, so the
            // asserts after opening pass only if opening restores every one of these.
            trigger.enabled = false;
            bow.localPosition = new Vector3(10f, 10f);
            bow.localScale = new Vector3(2f, 2f, 1f);
            Set(panel, "bow", bow.gameObject);
            var round = kit.TaskFor(go);

            round.ToggleInteract();
            Frames.Wait(0.1f);
            Assert.Equal(new Vector3(-167.5f, -126.3f), bow.localPosition);
            Assert.Equal(Vector3.one, bow.localScale);
            Assert.Equal(150f, bow.eulerAngles.z, 3);
            Assert.Equal((Color)new Color32(201, 201, 201, 255), shine.color);
            Assert.True(trigger.enabled);

            // A stray PointerUp entry is added first, so the single-entry assert shows that
            // GrabBow clears old entries rather than adding to them.
            trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerUp });
            panel.GrabBow();
            Assert.Equal(EventTriggerType.PointerDown, Assert.Single(trigger.triggers).eventID);
            Assert.False(round.IsCompleted);

            // Pressed, the bow is taken in a poof and the task is done.
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            trigger.OnPointerDown(null);
            Assert.False(bow.gameObject.activeSelf);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
