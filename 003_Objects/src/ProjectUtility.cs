using UnityEngine;

/// <summary>
/// Helpers shared by the project's components.
/// </summary>
public static class ProjectUtility
{
    /// <summary>
    /// Taken at the start of a component's Awake: names the component whose Awake is running.
    /// </summary>
    public class AwakeUnityFlowDelegator
    {
        public readonly MonoBehaviour Owner;

        public AwakeUnityFlowDelegator(MonoBehaviour owner)
        {
            Owner = owner;
        }
    }
}
