/*
 * Checks that an arrow shown with a duration moves to its target's position each frame and places
 * its tip at the set offset, then hides once the time runs out, while an arrow shown with no
 * duration stays up. Frames are advanced with EngineLoop.Run.
 */
using SolnoNia;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class SolnoNiaArrowTests
    {
        [Fact]
        public void AnArrowShownForATimeFollowsItsTargetThenHidesWithoutATimeItStays()
        {
            var go = new GameObject("arrow");
            // The object is inactive while the private fields are filled, so the component has
            // them before it runs.
            go.SetActive(false);
            var arrow = go.AddComponent<SolnoNia_Arrow>();
            var bobbing = new GameObject("tip", typeof(RectTransform)).GetComponent<RectTransform>();
            Set(arrow, "arrowRectTransform", bobbing);
            Set(arrow, "arrowOffset", new Vector2(0, 40));
            var target = new GameObject("target");
            target.transform.position = new Vector3(3, 4, 0);

            arrow.Show(0.2f, target);
            EngineLoop.Run(4);
            Assert.True(go.activeSelf);
            Assert.Equal(new Vector3(3, 4, 0), go.transform.position);
            // The tip's anchored position equals the arrowOffset of (0, 40).
            Assert.Equal(new Vector2(0, 40), bobbing.anchoredPosition);
            target.transform.position = new Vector3(-1, 2, 0);
            EngineLoop.Run(4);
            Assert.Equal(new Vector3(-1, 2, 0), go.transform.position);

            // Each 0.02 s wait spans two frames, so 0.2 s of counted waits takes about 22 frames.
            EngineLoop.Run(20);
            // 28 frames after Show, the timed arrow has switched itself off.
            Assert.False(go.activeSelf);

            // Shown with no time, the arrow is still active 40 frames later, longer than the timed
            // one lasted.
            arrow.Show();
            EngineLoop.Run(40);
            Assert.True(go.activeSelf);
        }
    }
}
