/*
 * Maps each Sound value to its clip field and plays it once on the shared audio source.
 */
using UnityEngine;

public partial class CardGameSoundHandler
{
	/// <summary>The card game's sounds, by what they go with.</summary>
	public enum Sound
	{
		Shuffle,
		Click,
		Hover,
		YourTurn,
		End,
		RoundStart,
		Close
	}

	[SerializeField] internal AudioClip closeSound;

	public void PlayOneShot(Sound sound)
	{
		// Close, and any value outside the listed cases such as a cast integer, falls to
		// closeSound.
		AudioClip clip = sound switch
		{
			Sound.Shuffle => shuffleSound,
			Sound.Click => clickSound,
			Sound.Hover => hoverSound,
			Sound.YourTurn => yourTurn,
			Sound.End => endSound,
			Sound.RoundStart => roundStart,
			_ => closeSound
		};
		// An unassigned clip is skipped silently.
		if (clip != null)
		{
			audioSource.PlayOneShot(clip);
		}
	}
}
