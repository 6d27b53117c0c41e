/*
 * Declares the serialized fields that a collectables tile reads of its item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// What a collectables tile shows and reads of its item; ClearUnlockable resets these for reuse.
    /// </summary>
    public partial class UnlockableInfo
    {
        public string uniqueName;
        public string databaseName;
        public string displayName;
        /// <summary>
        /// Uses the UnlockableType nested in the global BaseUnlockablePrefabHandler.
        /// </summary>
        public global::BaseUnlockablePrefabHandler.UnlockableType type;
        public bool isStaffCollectable;
        public Sprite sprite;
        public string remoteLink;
        public bool isRemoteDone;
        public int ribbonType;
        public int priceType;
        public int referencePrice;
        public float dropWeighting;
        public int dropSource;
        public bool isTierEnabled;
        public bool comesWithCurrency;
        /// <summary>
        /// The arrays and the list start empty rather than null, so a new object's collections can
        /// be iterated without null checks.
        /// </summary>
        public float[] companionShape = new float[0];
        public float[] conjugalShape = new float[0];
        public List<string> exclude = new List<string>();
    }
}
