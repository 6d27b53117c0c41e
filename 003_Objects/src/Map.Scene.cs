/// <summary>The map's name: the name of its scene.</summary>
public partial class Map
{
    public string name;
}
