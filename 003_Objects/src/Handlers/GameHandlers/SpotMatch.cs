namespace Handlers.GameHandlers
{
    /// <summary>A match set up at a spot: the name the local player plays under in it.</summary>
    public class SpotMatch
    {
        public string thisPlayerName;
    }
}
