/// <summary>
/// The player state sent over the network and pushed onto the player's entity: life, voice,
/// readiness, job and activity, colours and the flags of the map's features. The voice, name and
/// ready members read the fields the class already holds.
/// </summary>
public partial class PlayerProperties
{
	/// <summary>
	/// Where the player is in its current activity.
	/// </summary>
	public enum Phase : byte
	{
		None,
		Serve,
		TimeCritical
	}

	public bool NoMicMode { get => noMicMode; set => noMicMode = value; }
	public string Nickname { get => nickname; set => nickname = value; }
	public bool VoiceBanned { get => isVoiceBanned; set => isVoiceBanned = value; }
	public bool IsTestingMic { get => isTestingMic; set => isTestingMic = value; }
	public bool Ready { get => readyState != 0; set => readyState = value ? 1 : 0; }

	public bool IsDead;
	public bool IsGhost;
	public bool IsBot;
	public bool IsDisconnected;
	public bool IsVertical;
	public bool IsMoving;
	public bool IsFramed;
	public bool IsPaused;
	public bool IsMushroomed;
	public bool IsDoingGmSpecialActivity;
	public bool IsInteractingWithEnvironmentObject;
	public bool InSkeld;
	public bool InCrystalProjection;
	public bool Frozen;
	public bool ReadyColliding;
	public bool OxygenMasked;
	public bool KillTimerActive;
	public bool CarnivalCharging;
	public bool CarnivalPassBlock;
	public string Bio;
	public byte Job;
	public byte ActivityType;
	public byte ActivityPhase;
	public byte Color;
	public byte SeekerHidingColor;
	public byte HighlightColor;
	public byte CurrentRoom;
}
