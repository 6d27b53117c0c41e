namespace Handlers.GameHandlers
{
    /// <summary>The game's objective, and whether it is done.</summary>
    public class Objective
    {
        public enum State
        {
            ACTIVE,
            COMPLETE
        }

        public State state = State.ACTIVE;
    }
}
