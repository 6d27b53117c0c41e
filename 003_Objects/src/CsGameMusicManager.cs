/// <summary>
/// The lounge's music: the sound event playing now, by its id.
/// </summary>
public class CsGameMusicManager
{
	public class SoundEvent
	{
		public int sound_id;
	}

	public class SoundEventData
	{
		public SoundEvent sound_event = new SoundEvent();
	}

	public static CsGameMusicManager instance { get; } = new CsGameMusicManager();

	public SoundEventData active_sound_event_data = new SoundEventData();
}
