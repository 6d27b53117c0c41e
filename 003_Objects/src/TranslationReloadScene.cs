/*
 * StartTransition stores a callback and sets a flag; the next Update clears the flag and starts
 * ReloadScene, which waits 0.1 s, begins loading build index 0 and re-enables the current
 * EventSystem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TranslationReloadScene : MonoBehaviour
{
	private bool TriggerReload;
	private Action CompletionCallback;
	private string SceneToReload;

	// Use this for initialization
	void Start ()
	{
	}

	public void StartTransition(Action callback)
	{
		SceneToReload = SceneManager.GetSceneAt(0).name;

		CompletionCallback = callback;
		TriggerReload = true;
	}

	public void ChangeScene(Scene sceneA, Scene sceneB)
	{
		SceneManager.SetActiveScene(sceneB);
		SceneManager.UnloadSceneAsync(sceneA);

		EventSystem.current.enabled = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if (TriggerReload)
		{
			TriggerReload = false;
			StartCoroutine(ReloadScene());
		}
	}

	private IEnumerator ReloadScene()
	{
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadSceneAsync(0);
		EventSystem.current.enabled = true;
		// The load is not awaited, so the callback runs as soon as loading starts, before the
		// scene is ready.
		if (CompletionCallback != null)
			CompletionCallback();
	}
}
