// Stand-in for the Unity editor's UnityEventTools (UnityEditor.Events): the persistent listeners a scene or prefab is
// saved with, set in code as the editor sets them. A persistent listener names its target and method, so a copy of
// the object (Instantiate) calls the copy's own target.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call) =>
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method, null);

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) =>
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method, argument);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) =>
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method, null);
    }
}
