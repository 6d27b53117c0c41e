using System.Collections;
using TMPro;
using UnityEngine;

namespace Handlers.LoginSceneHandlers;

public class LoadingTextAnim : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI loadingTMP;

	/// <summary>
	/// Private but serialized, so each instance takes its delay from the Inspector.
	/// </summary>
	[SerializeField]
	private float waitTime;

	/// <summary>
	/// Unity calls this on every activation, not just the first.
	/// </summary>
	private void OnEnable()
	{
	}

	/// <summary>
	/// Unity stops this object's coroutines when it is deactivated.
	/// </summary>
	private void OnDisable()
	{
	}

	private System.Collections.IEnumerator _LoadingUpdate()
	{
		return null;
	}
}
