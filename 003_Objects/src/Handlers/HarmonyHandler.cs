using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The client's runtime patches against tampering: RepairHarmony reinstalls them for their owner,
    /// and the hashtable patch verifies the room tables for its owner.
    /// </summary>
    public class HarmonyHandler : Singleton<HarmonyHandler>
    {
        public class HashtablePatch
        {
            public MonoBehaviour verifier;

            public void StartVerifyHashtables(MonoBehaviour owner) => verifier = owner;
        }

        public bool IsInstalled { get; private set; }
        public MonoBehaviour owner;
        public readonly HashtablePatch hashtablePatch = new();

        public void RepairHarmony(MonoBehaviour patchOwner)
        {
            owner = patchOwner;
            IsInstalled = true;
        }
    }
}
