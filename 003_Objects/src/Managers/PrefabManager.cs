using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The prefabs by folder and name (from the resources folder; an empty object of that name when missing).
    /// </summary>
    public static class PrefabManager
    {
        public static GameObject GetGameObject(string folder, string prefabName)
        {
            var prefab = Resources.Load<GameObject>(folder + "/" + prefabName);
            if (prefab != null) return prefab;
            var placeholder = new GameObject(prefabName);
            placeholder.AddComponent<RectTransform>();
            placeholder.AddComponent<UnityEngine.UI.RectMask2D>();
            new GameObject("Radius", typeof(RectTransform)).transform.SetParent(placeholder.transform, false);
            placeholder.transform.GetChild(0).gameObject.AddComponent<UnityEngine.UI.Image>();
            return placeholder;
        }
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
