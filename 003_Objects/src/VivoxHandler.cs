/// <summary>The voice chat's handler: the sounds it plays over the chat (the audio manager's clips, by name).</summary>
public class VivoxHandler
{
	public static VivoxHandler Instance { get; } = new VivoxHandler();

	public void PlaySFX(string name)
	{
		if (AudioManager.HasInstance)
			AudioManager.Instance.PlaySound(name);
	}
}
