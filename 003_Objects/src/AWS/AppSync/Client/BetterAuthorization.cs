/*
 * Serializable holder for host, API key and authorization token.
 */
using System;
using UnityEngine;

namespace AWS.AppSync.Client
{
    [Serializable]
    public class BetterAuthorization
    {
        public string host;
        public string apiKey;
        public string Authorization;
    }
}
