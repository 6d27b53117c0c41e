using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    /// <summary>
    /// Sits on a pet's prefab; the entity that spawned the pet keeps it as its pet controller.
    /// </summary>
    public partial class PetPrefabHandler : MonoBehaviour
    {
    }
}
