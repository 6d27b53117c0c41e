using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The prefabs by folder and name, from the resources folder (null when missing).
    /// </summary>
    public static class PrefabManager
    {
        public static GameObject GetGameObject(string folder, string prefabName) => Resources.Load<GameObject>(folder + "/" + prefabName);
    }

    /// <summary>Whether the roles' abilities are blocked (a sabotage or an event stops them).</summary>
    public static class RoleBlocker
    {
        public static bool Blocked;
    }

    /// <summary>The classic game's state: whether the room plays without roles.</summary>
    public static class ClassicGameManager
    {
        public static bool IsRolesDisabled;
    }

    /// <summary>The time step of the invoked updates: the frame's.</summary>
    public static class Invoker
    {
        public static float DeltaTime => Time.deltaTime;
    }
}
