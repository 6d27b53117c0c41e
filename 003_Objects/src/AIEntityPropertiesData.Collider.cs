/// <summary>The entity's collider offset, facing and shadow, each left as it is when not given (null).</summary>
public partial class AIEntityPropertiesData
{
    public float? OriginColliderOffsetX;
    public float? OriginColliderOffsetY;
    public bool? Flipped;
    public bool? HasShadow;

    /// <summary>The default properties (as Default gives them).</summary>
    public AIEntityPropertiesData() : this("AIEntity", RoleType.Innocent, true)
    {
    }

    /// <summary>The values the events carry: the collider offset (x, y), then the facing and the shadow.</summary>
    public object[] GetParams() => new object[] { OriginColliderOffsetX, OriginColliderOffsetY, Flipped, HasShadow };
}
