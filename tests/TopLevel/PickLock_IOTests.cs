/*
 * Checks PickLock_IO. Clicking a block animates that block, its spring and the pick over several
 * frames onto the positions at that block's index, leaving the other blocks at zero. Clicking
 * every block the number of times the solution asks completes the Task component on the same
 * object. The position arrays come from Row, and every field is set while the object is inactive.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PickLock_IOTests
    {
        /// <summary>
        /// Row spaces points 100 apart in x at a fixed y; Row(40f) gives (0,40) through (400,40),
        /// so index 3 is (300,40), and the mask row has 6 points.
        /// </summary>
        static Vector3[] Row(float y, int count = 5) => Enumerable.Range(0, count).Select(i => new Vector3(100f * i, y, 0f)).ToArray();

        [Fact]
        public void AClickedBlockItsSpringAndThePickAnimateOntoTheirTargetsAndTheOthersStayPut()
        {
            var go = new GameObject("lock");
            go.SetActive(false);
            var panel = go.AddComponent<PickLock_IO>();
            var task = go.AddComponent<global::Prefabs.UI.Task_Panels.Common.Task>();
            GameObject[] blocks = Enumerable.Range(0, 5).Select(i => new GameObject("block" + i)).ToArray();
            GameObject[] springs = Enumerable.Range(0, 5).Select(i => new GameObject("spring" + i)).ToArray();
            var pick = new GameObject("pick");
            Set(panel, "pick", pick);
            Set(panel, "blocks", blocks);
            Set(panel, "springs", springs);
            Set(panel, "behindMaskBG", new GameObject("bar").AddComponent<Image>());
            Set(panel, "completionMaskPositions", Row(-50f, 6));
            Set(panel, "blockPositions", Row(40f));
            Set(panel, "springPositions", Row(60f));
            Set(panel, "springHeights", new float[5]);
            Set(panel, "pickPositions", Row(-20f));
            Set(panel, "sfx", go.AddComponent<SfxGroup>());
            panel.lockAnimator = go.AddComponent<Animator>();
            panel.animationClipName = new[] { "Lock" };
            panel.duration = 1f;
            go.SetActive(true);
            try
            {
                panel.ClickBlock(3);
                // 20 frames into the animation, the block has not yet arrived.
                EngineLoop.Run(20);
                Assert.NotEqual(new Vector3(300f, 40f, 0f), blocks[3].transform.localPosition);

                // 60 more frames are enough for block, spring and pick to land exactly on their
                // targets.
                EngineLoop.Run(60);
                Assert.Equal(new Vector3(300f, 40f, 0f), blocks[3].transform.localPosition);
                Assert.Equal(new Vector3(300f, 60f, 0f), springs[3].transform.localPosition);
                Assert.Equal(new Vector3(300f, -20f, 0f), pick.transform.localPosition);
                // Blocks never clicked keep their default local position of zero.
                Assert.All(blocks.Where((b, i) => i != 3), b => Assert.Equal(Vector3.zero, b.transform.localPosition));

                // Set as the solution has it (one notch on the first three pins, two on the fourth, three on the last), the lock opens.
                foreach (int block in new[] { 0, 1, 2, 3, 4, 4 }) panel.ClickBlock(block);
                // Counting the earlier click on block 3, the tally is now 1, 1, 1, 2, 2, so one
                // click is still missing on the last block.
                Assert.False(task.IsComplete);
                panel.ClickBlock(4);
                Assert.True(task.IsComplete);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
