using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// Takes the corpses off the map: queued bodies go back to the pool at the next collection.
    /// </summary>
    public class CorpseCollector
    {
        public static CorpseCollector Instance { get; } = new CorpseCollector();

        private readonly List<BodyHandler> queued = new List<BodyHandler>();

        public IReadOnlyList<BodyHandler> Queued => queued;

        /// <summary>Queues every body on the map for removal.</summary>
        public void QueueBodiesToRemove()
        {
            foreach (var body in Object.FindObjectsOfType<BodyHandler>())
                if (!queued.Contains(body)) queued.Add(body);
        }

        /// <summary>Takes the queued bodies off the map.</summary>
        public void Collect()
        {
            foreach (var body in queued.Where(b => b != null)) body.gameObject.SetActive(false);
            queued.Clear();
        }
    }
}
