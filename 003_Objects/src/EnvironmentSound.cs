/*
 * Fades an AudioSource by the player's distance from a source point and pans it by the horizontal
 * offset, recalculating both each physics step while the source plays. Awake registers FixedUpdate
 * with GameEventsManager as a start listener and publishes the static Instance.
 */
using System;
using UnityEngine;

public class EnvironmentSound : MonoBehaviour
{
	public static EnvironmentSound Instance;

	[SerializeField]
	private Transform soundGenerationPosition;
	public float playerSoundRange = 25f;
	[SerializeField]
	[Range(0f, 1f)]
	private float soundVolume = 0.3f;
	[SerializeField]
	private AudioSource audioSource;
	[SerializeField]
	private AudioClip environmentSound;
	[SerializeField]
	private bool isLooping = false;
	[SerializeField]
	private bool disableStereoPan = false;

	void Awake()
	{
		GameEventsManager.Instance.AddStartListener(this.FixedUpdate);
		EnvironmentSound.Instance = this;
	}

	void FixedUpdate()
	{
		if (this.soundGenerationPosition == null)
		{
			return;
		}
		// Nothing changes while the source is silent, so a stopped sound keeps its last volume and
		// pan.
		if (!this.audioSource.isPlaying)
		{
			return;
		}
		float value = Vector3.Distance(PlayerStatus.Instance.transform.position, this.soundGenerationPosition.position);
		float a = 1f - Utils.MapClamped(value, 0.2f, this.playerSoundRange, 0f, 1f);
		this.audioSource.volume = this.soundVolume * a;
		if (this.audioSource.playOnAwake && !this.disableStereoPan)
		{
			float value2 = this.soundGenerationPosition.position.x - PlayerStatus.Instance.transform.position.x;
			// Offsets beyond one unit clamp to full left or right: an offset of 3 gives 1, and
			// -0.4 stays -0.4.
			this.audioSource.panStereo = Mathf.Clamp(value2, -1f, 1f);
		}
	}

	public void playEnvironmentSound()
	{
		if (this.audioSource != null)
		{
			this.audioSource.Play();
		}
	}

	public void playNonLoopingSound()
	{
		if (this.audioSource != null)
		{
			this.audioSource.PlayOneShot(this.environmentSound);
		}
	}
}
