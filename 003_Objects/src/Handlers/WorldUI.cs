namespace Handlers
{
    /// <summary>
    /// The world screen's view of the signed-in user: the groups the account belongs to (set when
    /// the account loads).
    /// </summary>
    public class WorldUI : Singleton<WorldUI>
    {
        public bool UserSupporter;
        public bool UserContestCC;
        public bool UserStaff;
    }
}
