/*
 * Plays the card game's sound effects through one AudioSource, each clip as a one-shot so clips
 * can overlap; ToggleMute silences every clip on that source at once.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public partial class CardGameSoundHandler : MonoBehaviour
{
	[SerializeField] internal AudioSource audioSource;
		
	[SerializeField] internal AudioClip shuffleSound;
		
	[SerializeField] internal AudioClip clickSound;
		
	[SerializeField] internal AudioClip hoverSound;

	[SerializeField] internal AudioClip yourTurn;

	[SerializeField] internal AudioClip endSound;

	[SerializeField] internal AudioClip roundStart;

	/// <summary>
	/// true mutes and false unmutes; clips started while muted still play silently.
	/// </summary>
	public void ToggleMute(bool toggle) => audioSource.mute = toggle;
	
	public void PlayShuffleSound() => audioSource.PlayOneShot(shuffleSound);

	public void PlayClickSound() => audioSource.PlayOneShot(clickSound);

	public void PlayHoverSound() => audioSource.PlayOneShot(hoverSound);
	
	public void PlayYourTurnSound() => audioSource.PlayOneShot(yourTurn);

	public void PlayEndSound() => audioSource.PlayOneShot(endSound);

	public void PlayStartRound() => audioSource.PlayOneShot(roundStart);
}
