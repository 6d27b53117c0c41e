namespace Objects.Enums
{
    /// <summary>The tasks shown to the user that the modes send on the players' behalf.</summary>
    public enum UserVisibleTasks
    {
        None,
        TLCReviveSelf
    }
}
