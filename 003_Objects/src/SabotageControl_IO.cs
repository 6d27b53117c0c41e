/*
 * A component that holds sound clips, an image and an audio source; enabling it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SabotageControl_IO : MonoBehaviour
{
	private void OnEnable()
	{
	}

	public SabotageControl_IO()
	{
	}

	[SerializeField]
	private AudioClip[] sfx;

	[SerializeField]
	private Image gooseArm;

	private AudioSource audioSource;
}
