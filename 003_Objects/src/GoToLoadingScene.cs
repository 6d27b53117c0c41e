/*
 * Starts a coroutine on Start and again on each call to BeginLoadingSceneOrTermsScene; the
 * coroutine yields once, waiting one frame, and then ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoToLoadingScene : MonoBehaviour
{
    public GameObject loadingPanel;
    public DownloadObb downloadObb;

    void Start()
    {
        StartCoroutine(C_BeginLoadingSceneOrTermsScene());
    }

    void CheckAndDownloadOBB()
    {
    }

    /// <summary>
    /// Each call starts a separate coroutine, so repeated calls run side by side.
    /// </summary>
    public void BeginLoadingSceneOrTermsScene()
    {
        StartCoroutine(C_BeginLoadingSceneOrTermsScene());
    }

    IEnumerator C_BeginLoadingSceneOrTermsScene()
    {
        yield return true;
    }
}
