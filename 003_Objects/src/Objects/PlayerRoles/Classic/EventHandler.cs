namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The names of the events the classic roles trade through the event manager.
    /// </summary>
    public static class EventHandler
    {
        public enum Events
        {
            GetBudgetMenuResource,
            RecievedBudgetMenuResource,
            SabotagingCrew
        }
    }
}
