using System;
using UnityEngine;

namespace AWS.AppSync.Client
{
    /// <summary>
    /// Serializable so that Unity's JsonUtility can serialize it in BetterHeader.
    /// </summary>
    [Serializable]
    public class BetterAuthorization
    {
        private string _host;
        private string _apiKey;
        private string _authorization;
        
        /// <summary>
        /// Lowercase host and apiKey alongside capitalized Authorization are kept as they stand.
        /// </summary>
        public string host { get => _host; set => _host = value; }
        public string apiKey { get => _apiKey; set => _apiKey = value; }
        public string Authorization { get => _authorization; set => _authorization = value; }
    }
}
