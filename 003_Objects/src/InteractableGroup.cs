/// <summary>The kinds of thing the local player interacts with.</summary>
public enum InteractableGroup
{
    None,
    Boat
}
