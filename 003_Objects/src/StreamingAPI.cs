/*
 * A MonoBehaviour that owns one WebClient, created with the component and fixed by readonly.
 * Start, the coroutine and the async Test do no work, and the coroutine returns null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

public class StreamingAPI : MonoBehaviour
{

    private readonly WebClient wc = new WebClient();

    public void Start()
    {
    }

    private IEnumerator TestCoroutine()
    {
        return null;
    }

    private async Task Test()
    {
    }
}
