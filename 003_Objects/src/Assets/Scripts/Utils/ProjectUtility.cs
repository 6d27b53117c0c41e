using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Helpers for the project's Unity flow.
    /// </summary>
    public static class ProjectUtility
    {
        /// <summary>
        /// Marks one component's Awake: the object that is awaking and the frame it awoke on.
        /// </summary>
        public class AwakeUnityFlowDelegator
        {
            public readonly Object Owner;
            public readonly int Frame;

            public AwakeUnityFlowDelegator(Object owner)
            {
                Owner = owner;
                Frame = Time.frameCount;
            }
        }
    }
}
