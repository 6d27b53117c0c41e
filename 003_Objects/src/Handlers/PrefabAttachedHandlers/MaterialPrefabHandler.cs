/*
 * Declares a MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    public class MaterialPrefabHandler : MonoBehaviour
    {
        
    }
}
