using DG.Tweening;
using UnityEngine;

/// <summary>Opens a part of the UI: at once, or growing from nothing after a delay.</summary>
public class DotweenInterfaceController : MonoBehaviour
{
	[SerializeField]
	private float openDuration = 0.25f;

	public void OpenUIStatic()
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;
	}

	public void OpenUI(float delay)
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.zero;
		transform.DOScale(Vector3.one, openDuration).SetDelay(delay);
	}
}
