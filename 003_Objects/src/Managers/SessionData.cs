namespace Managers
{
    /// <summary>The session's progress through the levels: the level played and its task.</summary>
    public class SessionData
    {
        public static readonly SessionData Instance = new SessionData();

        public int currentLevel;

        public int currentTask;
    }
}
