namespace Objects.Enums
{
    /// <summary>The errors the game's components report.</summary>
    public enum ErrorCode
    {
        None,
        EntityNotFound
    }
}
