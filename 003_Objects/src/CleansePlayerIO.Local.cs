using Handlers.GameHandlers.PlayerHandlers;

public partial class CleansePlayerIO
{
	/// <summary>Whether this client's own player is in the match, the one the scan panel works for.</summary>
	private bool IsLocalPlayer()
	{
		return PlayableEntity.Instance != null;
	}
}
