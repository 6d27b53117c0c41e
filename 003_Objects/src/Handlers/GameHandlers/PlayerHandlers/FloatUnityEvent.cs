/*
 * A serializable UnityEvent carrying one float, so its listeners can be set in the Inspector.
 */
using System;
using UnityEngine.Events;

namespace Handlers.GameHandlers.PlayerHandlers
{
    [Serializable]
    public class FloatUnityEvent : UnityEvent<float>
    {
    }
}
