using UnityEngine;

namespace Systems.Tasks_Management
{
    /// <summary>Marks the root of a task's spawned prefab, beside its launcher; panels look their scene objects up under it.</summary>
    public class PrefabHandler : MonoBehaviour
    {
    }
}
