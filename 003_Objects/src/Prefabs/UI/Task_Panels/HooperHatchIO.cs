using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>An interactable object of the map; using it raises OnInteract.</summary>
    public class IO : MonoBehaviour
    {
        public event Action OnInteract;

        public virtual void OnInteractableEvent() => OnInteract?.Invoke();
    }

    /// <summary>A hatch a player broadcasts from; the hatches broadcasting now are kept by player id.</summary>
    public class HooperHatchIO : IO
    {
        public static readonly Dictionary<string, HooperHatchIO> BroadcastingHatchs = new Dictionary<string, HooperHatchIO>();
    }
}
