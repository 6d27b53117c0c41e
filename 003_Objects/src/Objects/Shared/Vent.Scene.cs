using UnityEngine;

namespace Objects.Shared;

public partial class Vent
{
    /// <summary>The vent's number on the map, and its object in the scene.</summary>
    public int VentIndex;
    public GameObject gameObject;
}
