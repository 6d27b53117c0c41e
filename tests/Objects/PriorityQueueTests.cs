/*
 * Checks the game's own PriorityQueue, reached through an extern alias so that it is kept apart
 * from the framework type of the same name. By default entries come out lowest priority first, and
 * a supplied comparer reverses that order. Dequeue and Peek on an empty queue return null.
 * Dequeue(index) removes one slot and leaves the rest in priority order.
 */
extern alias Game;
using System.Collections.Generic;
using Xunit;
using Queue = Game::System.Collections.Generic.PriorityQueue<string, int>;

namespace Tests.Objects
{
    public class PriorityQueueTests
    {
        /// <summary>
        /// Empties the queue in dequeue order, stopping once IsEmpty is true.
        /// </summary>
        static List<string> Drain(Queue queue)
        {
            var order = new List<string>();
            while (!queue.IsEmpty) order.Add(queue.Dequeue());
            return order;
        }

        [Fact]
        public void EntriesLeaveLowestPriorityFirstAndAnEmptyQueueGivesNothing()
        {
            var queue = new Queue();
            foreach (var (item, priority) in new[] { ("e", 5), ("b", 2), ("g", 7), ("a", 1), ("f", 6), ("c", 3), ("d", 4) })
                queue.Enqueue(item, priority);

            Assert.Equal("a", queue.Peek());
            Assert.Equal(new[] { "a", "b", "c", "d", "e", "f", "g" }, Drain(queue));
            Assert.Null(queue.Dequeue());
            Assert.Null(queue.Peek());
        }

        [Fact]
        public void AGivenComparerDecidesTheOrderAndOneEntryCanBeTakenOutByIndex()
        {
            var queue = new Queue(Comparer<int>.Create((x, y) => y.CompareTo(x)));
            foreach (var (item, priority) in new[] { ("low", 1), ("high", 9), ("mid", 5), ("top", 10) })
                queue.Enqueue(item, priority);

            // Index 0 holds the top entry under the reversed comparer. Three entries remain
            // afterwards, so index 3 is out of range and gives null.
            Assert.Equal("top", queue.Dequeue(0));
            Assert.Null(queue.Dequeue(3));
            Assert.Equal(new[] { "high", "mid", "low" }, Drain(queue));
        }

        [Fact]
        public void AnEntryTakenOutByIndexLeavesTheRestInPriorityOrder()
        {
            var queue = new Queue();
            foreach (var (item, priority) in new[] { ("a", 1), ("d", 4), ("b", 2), ("e", 5), ("f", 6), ("g", 7), ("c", 3) })
                queue.Enqueue(item, priority);

            // The last entry ("c", 3) fills slot 3 under "d" (4): it has to climb above it.
            Assert.Equal("e", queue.Dequeue(3));
            Assert.Equal(new[] { "a", "b", "c", "d", "f", "g" }, Drain(queue));
        }
    }
}
