/// <summary>Where a pet stands for the player, in order: a pet past Available is already being crafted or owned.</summary>
public enum PetState
{
    Unavailable,
    Available,
    Crafting,
    Owned
}
