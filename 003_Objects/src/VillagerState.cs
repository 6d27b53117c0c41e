/// <summary>What a villager is doing: nothing, carrying another, or being carried.</summary>
public enum VillagerState
{
    None,
    Carrying,
    Carried
}
