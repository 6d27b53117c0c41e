/*
 * ContainerCounter shows its header only while the holder's layout group has children. The test
 * builds both under an inactive object, enables it, and checks the header before any entry, one
 * frame after adding an entry, and one frame after destroying it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class ContainerCounterTests
    {
        [Fact]
        public void TheHeaderShowsOnlyWhileItsListHoldsEntries()
        {
            // Built inactive so both containers are set before the counter's enable runs.
            var go = Frames.Inactive("friends list");
            var counter = go.AddComponent<ContainerCounter>();
            counter.headerContainer = Parts.Child(counter, "header");
            counter.headerContainer.AddComponent<RectTransform>();
            counter.holderContainer = Parts.Child(counter, "holder").AddComponent<VerticalLayoutGroup>();
            go.SetActive(true);
            Assert.False(counter.headerContainer.activeSelf);

            var entry = new GameObject("entry");
            entry.transform.SetParent(counter.holderContainer.transform);
            // The header reacts on the next frame, not at the moment of reparenting.
            EngineLoop.RunFrame();
            Assert.True(counter.headerContainer.activeSelf);

            Object.DestroyImmediate(entry);
            EngineLoop.RunFrame();
            Assert.False(counter.headerContainer.activeSelf);
        }
    }
}
