namespace Handlers
{
    /// <summary>
    /// Whether the local player watches (spectates) rather than plays.
    /// </summary>
    public class SpectatorManager : Singleton<SpectatorManager>
    {
        public enum SpectateState
        {
            NONE,
            WAITING_IN_LOBBY,
            SPECTATING
        }

        public SpectateState State { get; private set; } = SpectateState.NONE;

        public void SetSpectateState(SpectateState state) => State = state;
    }
}
