using System;
using System.Collections.Generic;
using System.Linq;
using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The components of a transform's direct children.</summary>
    public static class TransformChildren
    {
        /// <summary>The T of each direct child that has one, in hierarchy order.</summary>
        public static List<T> ChildrenComponent<T>(this Transform parent) where T : Component
        {
            var found = new List<T>();
            for (int i = 0; i < parent.childCount; i++)
                if (parent.GetChild(i).TryGetComponent(out T component))
                    found.Add(component);
            return found;
        }
    }

    /// <summary>Registers an AI made from a prefab under the unique id the server gave it.</summary>
    public class UIMasterController : MonoBehaviour
    {
        /// <summary>The object's AI takes the id and is listed under it among the playable entities; the AI is returned.</summary>
        public MonoBehaviour Register(string uniqueId)
        {
            AIController ai = GetComponent<AIController>();
            if (ai != null)
                PlayableEntity.PlayableEntities[ai.id = uniqueId] = ai;
            return ai;
        }
    }

    /// <summary>The running game as the AIs see it: the local player's id, and objects in hierarchy order.</summary>
    public class RuntimeGameManager
    {
        public static RuntimeGameManager Instance { get; } = new RuntimeGameManager();

        /// <summary>The local player's id.</summary>
        public string PlayerId => PlayableEntity.Instance != null ? PlayableEntity.Instance.UserID : null;

        /// <summary>The objects in the order the hierarchy shows them (parents' order first, then siblings').</summary>
        public static List<MonoBehaviour> SortByHierarchy(List<MonoBehaviour> objects) =>
            objects.OrderBy(o => HierarchyPath(o.transform), Comparer<int[]>.Create(ComparePaths)).ToList();

        private static int[] HierarchyPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent)
                path.Insert(0, t.GetSiblingIndex());
            return path.ToArray();
        }

        private static int ComparePaths(int[] a, int[] b)
        {
            for (int i = 0; i < a.Length && i < b.Length; i++)
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            return a.Length.CompareTo(b.Length);
        }
    }

    /// <summary>A player's avatar: the AIs it touched, and whether its UI lets it act (frozen or not).</summary>
    public class Avatar : MonoBehaviour
    {
        public class StateMachine
        {
            public bool isFrozen;
        }

        public readonly StateMachine UIStateMachine = new StateMachine();

        /// <summary>The local player's avatar; null when it has none.</summary>
        public static Avatar LocalAvatar => PlayableEntity.Instance != null ? PlayableEntity.Instance.GetComponent<Avatar>() : null;

        /// <summary>Raised with the kind of AI the avatar touched.</summary>
        public event Action<EAIEntityType> OnContact;

        public void Contact(EAIEntityType type) => OnContact?.Invoke(type);
    }

    /// <summary>The players of the level's room, by id.</summary>
    public class LevelRoomManager
    {
        public static LevelRoomManager Instance { get; } = new LevelRoomManager();

        public PlayableEntity GetPlayerEntity(string playerId) =>
            playerId != null && PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity) ? entity : null;
    }

    /// <summary>An interactable item of the level, known by its unique id; its modules are its components.</summary>
    public class InteractableEntity : MonoBehaviour
    {
        [SerializeField] private string uid;

        public EntityUID Uid => uid.ToUID();

        public ModifierManager ModifierManager => GetComponent<ModifierManager>() ?? gameObject.AddComponent<ModifierManager>();
    }

    /// <summary>An item's modules (components) by kind.</summary>
    public class ModifierManager : MonoBehaviour
    {
        public T GetModule<T>() where T : Component => GetComponent<T>();
    }

    /// <summary>An item's module that spawns AIs: it hears the effects the AIs it spawned generate.</summary>
    public class ModuleObjectSpawnAIEntity : MonoBehaviour
    {
        public event Action<AIEntityData, AIEntityEffectData> EffectGenerated;

        public void OnAIEntityEffectGenerate(AIEntityData data, AIEntityEffectData effect) => EffectGenerated?.Invoke(data, effect);
    }

    /// <summary>The level's interactable items, found by their unique id.</summary>
    public class InteractableEntityManager
    {
        public InteractableEntity GetInteractableEntity(EntityUID uid) =>
            UnityEngine.Object.FindObjectsOfType<InteractableEntity>().FirstOrDefault(e => e.Uid.Value == uid.Value);
    }
}
