/*
 * Builds a CheckForForgeries panel with matching left and right detail slots for three detail ids,
 * each with two possible pictures. On activation the test expects the sides to differ in exactly
 * one slot. A wrong pick adds a strike without completing; picking the differing slot completes
 * the task, and the panel hides itself two seconds later.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class CheckForForgeriesTests
    {
        [Fact]
        public void ThePaintingsMatchButOneDetailAndOnlyPickingItCompletesTheTaskWhileAWrongPickIsStruck()
        {
            // A UIController is created for the panel and destroyed again in the finally block.
            var ui = new GameObject("ui").AddComponent<UIController>();
            GameObject go = Frames.Inactive("forgeries");
            go.AddComponent<RectTransform>();
            go.AddComponent<AudioSource>();
            go.AddComponent<global::Prefabs.UI.Task_Panels.Common.Task>();
            go.AddComponent<Canvas>();
            var panel = Parts.Fill(go.AddComponent<CheckForForgeries>());
            Set(panel, "gamepadCursor", Parts.Child(panel, "cursor").AddComponent<GamepadCursor>());
            TaskSpotDetail Detail(string side, int i, string id)
            {
                var detail = Parts.Child(panel, "Detail_" + side + "_" + i).AddComponent<TaskSpotDetail>();
                detail.detailId = id;
                Set(detail, "detailImage", detail.gameObject.AddComponent<Image>());
                return detail;
            }
            string[] ids = { "hat", "sky", "tree" };
            TaskSpotDetail[] left = ids.Select((id, i) => Detail("Left", i, id)).ToArray(), right = ids.Select((id, i) => Detail("Right", i, id)).ToArray();
            Set(panel, "leftDetails", left);
            Set(panel, "rightDetails", right);
            // Every detail id gets two possible pictures, so either side can show a different one.
            Set(panel, "detailPossibilites", ids.Select(id => new PaintingDetailPossiblity { detailId = id, possibleSprites = new[] { Parts.Picture(), Parts.Picture() } }).ToArray());
            bool? completed = null;
            panel.OnComplete += won => completed = won;
            try
            {
                go.SetActive(true);
                int[] odd = Enumerable.Range(0, 3).Where(i => left[i].GetImage().sprite != right[i].GetImage().sprite).ToArray();
                // Exactly one index must differ between the sides, and every left slot must have a
                // picture.
                int differing = Assert.Single(odd);
                Assert.All(left, d => Assert.NotNull(d.GetImage().sprite));

                // (differing + 1) % 3 always names another slot; if slot 2 differs, slot 0 is
                // picked, giving one strike and no completion.
                panel.SelectDescrepency((differing + 1) % 3);
                Assert.Equal(1, panel.Strikes);
                Assert.Null(completed);
                panel.SelectDescrepency(differing);
                Assert.True(completed);
                Frames.Wait(2f);
                Assert.False(go.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(ui.gameObject);
            }
        }
    }
}
