using UnityEngine;

/// <summary>
/// The menus' numbered sounds; a value left NaN takes the sound's own setting.
/// </summary>
public class OrangeSounds : MonoBehaviour
{
	public static OrangeSounds Instance => StaticInstanceHandler<OrangeSounds>.Instance;

	[SerializeField]
	private AudioClip[] sounds = new AudioClip[0];

	public void PlaySound(int index, float volume, float pitch, float delay)
	{
		if (index < 0 || index >= this.sounds.Length || this.sounds[index] == null)
		{
			return;
		}
		AudioManager.PlaySFX(this.sounds[index], float.IsNaN(volume) ? 1f : volume, float.IsNaN(pitch) ? 1f : pitch);
	}
}
