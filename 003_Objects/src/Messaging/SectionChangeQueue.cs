/*
 * Holds section change messages and sends them from Update, one per frame in arrival order, so a
 * burst of changes is spread over several frames.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Messaging
{
    /// <summary>The section changes waiting to be sent: one goes each frame, in order.</summary>
    public class SectionChangeQueue : MonoBehaviour
    {
        public static SectionChangeQueue Instance => StaticInstanceHandler<SectionChangeQueue>.Instance;

        private readonly Queue<Message> pending = new Queue<Message>();

        public int Count => pending.Count;

        public void AddMessage(Message message)
        {
            // Null messages are dropped, so Update never dequeues one.
            if (message != null)
                pending.Enqueue(message);
        }

        private void Update()
        {
            // Passes this component to the message's SendMessage; Update runs only while the
            // component is enabled and active, so messages wait otherwise.
            if (pending.Count > 0)
                pending.Dequeue().SendMessage(this);
        }
    }
}
