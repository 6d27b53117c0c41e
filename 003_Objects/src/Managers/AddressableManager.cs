using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers
{
    /// <summary>Loads the game's scenes by their addresses (the store's and the common one).</summary>
    public class AddressableManager : MonoBehaviour
    {
        /// <summary>A scene being loaded; Completed is raised once it is.</summary>
        public class SceneLoadHandle
        {
            private Action<SceneLoadHandle> completed;
            private bool done;

            public event Action<SceneLoadHandle> Completed
            {
                add { if (done) value(this); else completed += value; }
                remove { completed -= value; }
            }

            internal void Complete()
            {
                done = true;
                completed?.Invoke(this);
            }
        }

        private static AddressableManager singleton;

        public static AddressableManager Singleton => singleton != null ? singleton : singleton = FindObjectOfType<AddressableManager>() ?? new GameObject(nameof(AddressableManager)).AddComponent<AddressableManager>();

        public string storeSceneAddress = "/store";
        public string commonSceneAddress = "/common";

        /// <summary>Loads the scene of the address (its name: the address without the leading slash); the scene is activated once loaded.</summary>
        public SceneLoadHandle LoadSceneAsync(string address, LoadSceneMode mode, bool activateOnLoad)
        {
            var handle = new SceneLoadHandle();
            AsyncOperation operation = SceneManager.LoadSceneAsync(address.TrimStart('/'), mode);
            operation.completed += _ => handle.Complete();
            return handle;
        }
    }
}
