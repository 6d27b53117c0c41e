using UnityEngine;

/// <summary>
/// Plays the game's positioned sound sources.
/// </summary>
public class GameAudioHandler : MonoBehaviour
{
	public void PlayAudio(AudioSource _source, bool _loop)
	{
		_source.loop = _loop;
		_source.Play();
	}
}
