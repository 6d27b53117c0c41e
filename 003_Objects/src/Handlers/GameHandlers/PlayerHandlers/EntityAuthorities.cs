namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The side an entity plays for.
    /// </summary>
    public enum EntityAuthorities
    {
        Crewmate,
        Imposter,
        Neutral
    }
}
