// Stand-in for the Unity editor's UnityEventTools: a persistent listener (a scene's or prefab's) added to an event, its
// target the delegate's object (one of the engine's) and its method the delegate's, so that a copy of the object calls
// the copy's method.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) =>
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method.Name);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) =>
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method.Name);
    }
}
