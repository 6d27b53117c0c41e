/// <summary>
/// Meeting start and stop hooks, plus the map's choice of three meeting sounds.
/// </summary>
public interface IMapWithMeetings
{
	void OnMeetingStart();

	void OnMeetingStop();

	ESoundSFX GetMeetingSound();

	ESoundSFX GetMeetingRecordScratchSound();

	ESoundSFX GetMeetingVotedSound();
}
