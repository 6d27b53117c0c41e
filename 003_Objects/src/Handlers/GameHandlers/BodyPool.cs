using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// Keeps the bodies that left the map for reuse, the opacities a body shows with, and the rooms of
    /// the loaded map (whether each lies on a lower floor).
    /// </summary>
    public class BodyPool : MonoBehaviour
    {
        [Serializable]
        public class FloorRoom
        {
            public string id;
            public bool isBelow;
        }

        public static BodyPool Instance { get; private set; }

        public float bodyShownOpacity = 1f;
        public float bodyHiddenOpacity = 0.5f;

        /// <summary>Bodies on this level fall as ragdolls: every environmental kill counts as dying from the environment.</summary>
        public bool isRagdollLevel;

        public List<FloorRoom> rooms = new List<FloorRoom>();

        private readonly Queue<GameObject> pooled = new Queue<GameObject>();

        public int Count => pooled.Count;

        private void Awake() => Instance = this;

        public BodyPool GetCurrentMapRoom() => rooms.Count > 0 ? this : null;

        public FloorRoom GetRoomById(string id) => rooms.Find(room => room.id == id);

        public void ReturnBodyToPool(GameObject body, Transform bodyTransform)
        {
            body.SetActive(false);
            bodyTransform.SetParent(transform, false);
            pooled.Enqueue(body);
        }
    }
}
