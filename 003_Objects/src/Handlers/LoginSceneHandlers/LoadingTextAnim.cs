/*
 * Animates trailing dots on a loading label while enabled; disabling stops the coroutine, and
 * enabling restarts it.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Handlers.LoginSceneHandlers;

public class LoadingTextAnim : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI loadingTMP;

	[SerializeField]
	private float waitTime;

	private void OnEnable()
	{
		StartCoroutine(_LoadingUpdate());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	/// <summary>The text's dots count up to three and start again, one every waitTime.</summary>
	private System.Collections.IEnumerator _LoadingUpdate()
	{
		// Stripping dots first keeps a restart after disabling from adding dots to the ones still
		// showing.
		string text = loadingTMP.text.TrimEnd('.');
		for (int dots = 0; ; dots = (dots + 1) % 4)
		{
			loadingTMP.text = text + new string('.', dots);
			yield return new WaitForSeconds(waitTime);
		}
	}
}
