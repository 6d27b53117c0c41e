/// <summary>The roles that hold authority over other entities.</summary>
public static class EntityAuthority
{
    /// <summary>The monster of a Fowl Play match.</summary>
    public const RoleType FOWL_PLAY = RoleType.FowlPlayMonster;
}
