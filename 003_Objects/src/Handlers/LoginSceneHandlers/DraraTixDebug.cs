/*
 * Writes any value to the Unity console as JSON, prefixed by its compile-time type's name.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>Logs the login scene's records.</summary>
    public static class DraraTixDebug
    {
        public static void LogJson<T>(T value) => Debug.Log($"[{typeof(T).Name}] {JsonConvert.SerializeObject(value)}");
    }
}
