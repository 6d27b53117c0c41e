/*
 * Builds the burn-evidence task panel with a draggable evidence image and a fire trigger, then
 * starts interaction and moves the evidence onto the fire. The panel is expected to animate the
 * evidence, turn it black, and complete and end the task about two seconds after the drop.
 */
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;

namespace Tests.TopLevel
{
    public class BurnEvidenceTests
    {
        [Fact]
        public void EvidenceDraggedIntoTheFireShakesBlackensAndCompletesTheTaskAfterTwoSeconds()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<BurnEvidence>(out var go);
            // A kinematic body on the panel lets the colliders below report trigger contact
            // without physics moving anything.
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var evidence = kit.Image("evidence", go.transform);
            evidence.gameObject.AddComponent<DraggableItem>();
            evidence.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(50, 50);
            Set(panel, "evidence", evidence.gameObject);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Parts.Fill(panel);
            var animator = (Animator)Get(panel, "animator");
            var fire = kit.Rect("fire");
            fire.position = new Vector3(300, 0);
            fire.gameObject.tag = "Fire";
            var fireBox = fire.gameObject.AddComponent<BoxCollider2D>();
            fireBox.size = new Vector2(50, 50);
            fireBox.isTrigger = true;
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            Frames.Wait(0.5f);
            Assert.False(animator.enabled);
            Assert.Equal(Color.white, evidence.color);

            // The player drops the evidence on the fire.
            evidence.transform.position = fire.position;
            Frames.Wait(0.1f);
            Assert.True(animator.enabled);
            // Shortly after the drop the evidence sits near x 0, within 5 units, rather than at
            // the fire's x of 300.
            Assert.InRange(evidence.transform.position.x, -5f, 5f);
            Frames.Wait(1.4f);
            Assert.Equal(Color.black, evidence.color);
            // At 1.5 s the evidence is already black but the task is still open; the task has
            // completed by 2.1 s.
            Assert.False(round.IsCompleted);
            Frames.Wait(0.6f);
            Assert.True(round.IsCompleted);
            Assert.False(round.isInteracting);
            Assert.False(animator.enabled);
            kit.NoErrors();
        }
    }
}
