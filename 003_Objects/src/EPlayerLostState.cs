/// <summary>Whether a player of the expert mode is lost.</summary>
public enum EPlayerLostState
{
	NotLost,
	Lost
}
