/*
 * Checks the general extension helpers: unique adds to lists, a shuffle that returns a new array,
 * predicate combinators, 2D bounds tests that ignore z, and hierarchy helpers that set layers on
 * every descendant and destroy children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class ExtensionTests
    {
        [Fact]
        public void ListAndPredicateHelpersAddOnlyNewItemsAndCombineTheirTests()
        {
            var list = new List<int> { 1, 2, 3 };
            list.AddRangeUnique(new[] { 3, 4, 4, 1 });
            list.AddUnique(2);
            list.AddUnique(5);
            // Both 4s from the range are kept, so only items already in the list (here 3 and 1)
            // are skipped; AddUnique then skips 2 and adds 5.
            Assert.Equal(new[] { 1, 2, 3, 4, 4, 5 }, list);

            int[] order = { 1, 2, 3, 4, 5 };
            int[] shuffled = order.ReturnShuffle();
            // The source array keeps its order, so the shuffle works on a copy holding the same
            // numbers.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, order);
            Array.Sort(shuffled);
            Assert.Equal(order, shuffled);

            Predicate<int> outside = Extension.Or<int>(x => x > 5, x => x < 0);
            Assert.True(outside(7) && outside(-1) && !outside(3));
            Assert.False(Extension.And<int>(x => x > 0, x => x % 2 == 0)(3));
            Assert.True(Extension.And<int>()(3));
            Assert.False(Extension.Or<int>()(3));
        }

        [Fact]
        public void BoundsMeetIn2DIgnoringDepthAndTheHierarchyHelpersReachEveryChild()
        {
            var a = new Bounds(Vector3.zero, new Vector3(2f, 2f, 2f));
            // Extents are 1, so a spans -1 to 1 and the second box spans 1 to 3 on x. Touching
            // edges count and the z offset of 50 is ignored, while a box raised by 2.1 leaves a
            // 0.1 gap.
            Assert.True(a.Intersects2D(new Bounds(new Vector3(2f, 0f, 50f), new Vector3(2f, 2f, 2f))));
            Assert.False(a.Intersects2D(new Bounds(new Vector3(0f, 2.1f, 0f), new Vector3(2f, 2f, 2f))));
            Assert.True(a.Contains2D(new Vector2(1f, -1f)));
            Assert.False(a.Contains2D(new Vector2(1.01f, 0f)));

            var root = new GameObject("root");
            var child = new GameObject("child");
            child.transform.SetParent(root.transform);
            new GameObject("grandchild").transform.SetParent(child.transform);
            root.SetLayerAllChildren(5);
            Assert.Equal(5, child.transform.GetChild(0).gameObject.layer);
            root.transform.DestroyAllChildrenImmediate();
            Assert.Equal(0, root.transform.childCount);
            UnityEngine.Object.DestroyImmediate(root);
        }
    }
}
