/// <summary>
/// The rooms an entity went through, as the roles that read minds see them.
/// </summary>
public abstract partial class EntityControllerBase
{
    /// <summary>The room the entity was in before the one it stands in; null while it has been in one room only.</summary>
    public string PreviousRoom => previousRoom;
}
