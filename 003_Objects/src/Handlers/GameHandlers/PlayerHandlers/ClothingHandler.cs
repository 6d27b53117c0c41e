using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The clothing a body's sprite wears: the prefab it was made from.</summary>
    public class ClothingHandler : MonoBehaviour
    {
        public GameObject clothingPrefab;
    }
}
