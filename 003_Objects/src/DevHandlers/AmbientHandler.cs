using UnityEngine;

namespace DevHandlers
{
    /// <summary>
    /// The map's ambience: the birds.
    /// </summary>
    public class AmbientHandler : Singleton<AmbientHandler>
    {
        public GameObject Birds;
    }
}
