using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The objects moving along the map's paths: they are taken off when collected.
    /// </summary>
    public class PathingHandler : MonoBehaviour
    {
        public static PathingHandler Instance => StaticInstanceHandler<PathingHandler>.Instance;

        public readonly List<PathingObject> destroyed = new List<PathingObject>();

        public void DestroyObject(PathingObject pathingObject)
        {
            destroyed.Add(pathingObject);
            Destroy(pathingObject.gameObject);
        }
    }
}
