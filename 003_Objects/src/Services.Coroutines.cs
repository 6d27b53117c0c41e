using System.Collections;
using UnityEngine;

public static partial class Services
{
    /// <summary>
    /// Runs coroutines on an object that lives through scene changes, so they outlive the panel that started them.
    /// </summary>
    public class CoroutineRunner : MonoBehaviour
    {
        public Coroutine RunCoroutine(IEnumerator routine) => StartCoroutine(routine);
    }

    private static CoroutineRunner runner;

    public static CoroutineRunner CoroutineService
    {
        get
        {
            if (runner == null)
            {
                var host = new GameObject(nameof(CoroutineService));
                Object.DontDestroyOnLoad(host);
                runner = host.AddComponent<CoroutineRunner>();
            }
            return runner;
        }
    }
}
