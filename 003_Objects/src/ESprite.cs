/// <summary>
/// The values of ESprite that Detective.cs, Drone.cs, Duck.cs and others name.
/// </summary>
public enum ESprite
{
    MagnifyingGlass,
    Custom,
    DuckHit,
    Vent
}
