using UnityEngine;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// A networked object of which one instance carries the configuration; it is initialized once
    /// that instance is awake.
    /// </summary>
    public abstract class NetworkConfigMonoBehaviour<T> : MonoBehaviour where T : NetworkConfigMonoBehaviour<T>
    {
        public static T instance;

        public static bool IsInitialized => instance != null;

        protected virtual void Awake() => instance = (T)this;

        protected virtual void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }
}
