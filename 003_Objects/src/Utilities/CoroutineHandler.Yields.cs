using UnityEngine;

namespace Utilities
{
    public static partial class CoroutineHandler
    {
        /// <summary>One shared wait to the end of the frame, for coroutines to yield.</summary>
        public static readonly WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();

        /// <summary>One shared wait to the next physics step, for coroutines to yield.</summary>
        public static readonly WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();
    }
}
