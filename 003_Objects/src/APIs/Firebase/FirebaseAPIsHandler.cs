using System.Net.Http;
using BestHTTP;
using Newtonsoft.Json;
using Objects;
using UnityEngine;
using UnityEngine.Networking;

namespace APIs.Firebase
{
    public partial class FirebaseAPIsHandler : MonoBehaviour
    {
        public static bool IsWebGL;
        
        private static bool IsInitialized;

        [SerializeField]
        private bool authDatabase = false;

        private static FirebaseAPIsHandler instance;

        public static FirebaseAPIsHandler Instance
        {
            get => instance;
            private set => instance = value;
        }

        private void Awake()
        {
            // Handle singleton instance creation
            if (FirebaseAPIsHandler.Instance != null && FirebaseAPIsHandler.Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            
            #if UNITY_WEBGL
                IsWebGL = true;
            #endif

            FirebaseAPIsHandler.Instance = this;
            DontDestroyOnLoad(gameObject);

            // Only handle setting up based on the user if this is not a WebGL build
            if (IsWebGL)
            {
                return;
            }

            if (IsInitialized)
            {
                return;
            }

            IsInitialized = true;
            
            DatabaseAPI.InitializeDatabase();
        }
    }
}
