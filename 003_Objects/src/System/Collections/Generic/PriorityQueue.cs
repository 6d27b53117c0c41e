using UnityEngine;

namespace System.Collections.Generic
{
    /// <summary>
    /// Binary min-heap: the entry with the lowest priority sits at index 0 and is dequeued first.
    /// Entries with equal priority come out in no guaranteed order.
    /// </summary>
    public class PriorityQueue<TItem, TPriority> where TPriority : IComparable<TPriority>
    {
        private readonly List<KeyValuePair<TItem, TPriority>> _heap;
        private readonly IComparer<TPriority> _priorityComparer;

        #region Kickstart
        
        public PriorityQueue() : this((IComparer<TPriority>) null)
        {
            //intentionally empty
        }

        /// <summary>
        /// Creates an EMPTY priority queue.
        /// </summary>
        /// <param name="priorityComparer">Logic for comparing the priority of two different values.</param>
        public PriorityQueue(IComparer<TPriority> priorityComparer)
        {
            _heap               = new List<KeyValuePair<TItem, TPriority>>();
            // A null comparer means priorities are ordered by their own CompareTo.
            _priorityComparer   = priorityComparer;
        } 
        

        #endregion
        
        /// <summary>
        /// The count of the number of values in the queue.
        /// </summary>
        public int Count => _heap.Count;

        /// <summary>
        /// Is the queue empty?
        /// </summary>
        public bool IsEmpty => _heap.Count == 0;

        #region API
        /// <summary>
        /// How to add a new value to the priority queue.
        /// </summary>
        /// <param name="item">The value that is being added to the queue.</param>
        /// <param name="priority">The priority the value being added. Used to sort and organize this different value.</param>
        public void Enqueue(TItem item, TPriority priority)
        {
            _heap.Add(new KeyValuePair<TItem, TPriority>(item, priority));

            int c = _heap.Count - 1; //child index; start at end
            
            // Sift-up: the new entry climbs while it is strictly smaller than its parent, so it
            // never passes an equal one. The parent of index c is (c - 1) / 2, e.g. both 5 and 6
            // map to 2.
            while (c > 0)
            {
                //Parent index will be the child's value divided by two since it's a binary tree.
                int p = (c - 1) / 2;

                switch (_priorityComparer == null)
                {
                    //Swap if the child has a higher priority than the parent.
                    case true when _heap[c].Value.CompareTo(_heap[p].Value) >= 0:
                        return;
                    case false when _priorityComparer.Compare(_heap[c].Value, _heap[p].Value) >= 0:
                        return;
                }
                
                Swap(p, c);
                c = p;
            }
        }

        public TItem Peek()
        {
            // An empty queue yields default(TItem). For reference types that is null and cannot be
            // told apart from a stored default item.
            switch (_heap.Count)
            {
                case 0:
                    //Kinda Lazy but I don't wanna throw an exception here so
                    //I'll just pass wherever this is at the moment.
                    return default;
                default:
                    return _heap[0].Key;
            }
        }

        /// <summary>
        /// The index follows heap layout, not priority order, and only index 0 is guaranteed to be
        /// the minimum. An index outside 0..Count-1 throws from the list.
        /// </summary>
        public TItem Peek(int index)
        {
            switch (_heap.Count)
            {
                case 0:
                    //Kinda Lazy but I don't wanna throw an exception here so
                    //I'll just log wherever this is at the moment.
                    Debug.LogWarning("No item is in the queue.");
                    return default;
                default:
                    return _heap[index].Key;
            }
        }

        public TItem Dequeue()
        {
            if (_heap.Count == 0)
            {
                return default;
            }
            
            TItem item = _heap[0].Key;
            // The last entry fills the root hole and is then sifted down. With one entry, last is
            // 0, the list empties and BubbleDown does nothing.
            int last = _heap.Count - 1;
            _heap[0] = _heap[last];
            _heap.RemoveAt(last);
            
            BubbleDown(0);

            return item;
        }

        public TItem Dequeue(int index)
        {
            // Out-of-range indexes return default instead of throwing, unlike Peek(int).
            if (_heap.Count == 0 || index < 0 || index >= _heap.Count)
            {
                return default;
            }
            
            TItem item = _heap[index].Key;
            int last = _heap.Count - 1;
            _heap[index] = _heap[last];
            _heap.RemoveAt(last);
            
            // The moved entry may be smaller than its new parent, so let it climb first.
            while (index > 0 && index < _heap.Count)
            {
                int p = (index - 1) / 2;
                int cmp = _priorityComparer == null
                    ? _heap[index].Value.CompareTo(_heap[p].Value)
                    : _priorityComparer.Compare(_heap[index].Value, _heap[p].Value);
                if (cmp >= 0)
                {
                    break;
                }
                Swap(p, index);
                index = p;
            }
            
            BubbleDown(index);

            return item;
        }

        public void Clear()
        {
            switch (_heap.Count)
            {
                // List.Clear keeps the capacity, so later enqueues reuse the allocated storage.
                case >= 1:
                    _heap.Clear();
                    break;
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Checks and sorts the heap based on the current values.
        /// </summary>
        /// <param name="index">Index to begin bubble sorting and checking.</param>
        //We call this on the first element to sort the list after dequeusing first.
        private void BubbleDown(int index)
        {
            // Children of p are 2p + 1 and 2p + 2, e.g. p = 1 has children 3 and 4.
            int p = index, c;
    
            //compare and only use smallest/low priority child return positive int if first is a child
            /*
             * A negative result is returned if the left-hand action is less than the right,
             * a positive result if the left-hand argument is greater than the right and
             * zero if they are equal.
             */
            
            while ((c = p * 2 + 1) < _heap.Count)
            {
                // When the two children tie, the left one is kept.
                var left = c;
                
                //We test and return a valid integer if this element is the child
                if (c + 1 < _heap.Count &&
                    ((_priorityComparer != null && _priorityComparer.Compare(_heap[c + 1].Value,_heap[c].Value) < 0) || 
                    (_priorityComparer == null && _heap[c + 1].Value.CompareTo(_heap[c].Value) < 0)))
                {
                    //If this statement is True, the right child is the smaller one.
                    left = c + 1;
                }
                
                // Stop once the parent is no larger than its smaller child. Otherwise swap with
                // that child and continue one level down.
                switch (_priorityComparer == null)
                {
                    //Now we test to see if the child's value is still greater than the parent's
                    //value to ensure we build the heap correctly. If this statement still holds
                    //true, then break because we've successfully built the heap back up.
                    case true when _heap[p].Value.CompareTo(_heap[left].Value) <= 0:
                    case false when _priorityComparer.Compare(_heap[p].Value, _heap[left].Value) <= 0:
                        return;
                }
                
                //We know that the item we're dequeuing isn't actually greater than its child
                //otherwise we would've returned. Now we have to keep refining the tree by
                //changing the index and the important changed feature for our p and c so
                //we can keep testing every element in the tree for its proper position.
                Swap(p, left);
                p = left;
            }
        }
        
        private void Swap(int i, int j)
        {
            (_heap[i], _heap[j]) = (_heap[j], _heap[i]);
        }
        #endregion
    }
}
