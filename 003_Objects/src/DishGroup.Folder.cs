using UnityEngine;

public partial class DishGroup
{
    /// <summary>The folder the group's dishes wait in until they are dragged onto the tray.</summary>
    public GameObject dragFolder;
}
