/// <summary>
/// The values of E_FoodTypeState that CarnivalEvents.cs name: litter lying on the map, or picked up.
/// </summary>
public enum E_FoodTypeState : byte
{
    OnMap,
    PickedUp
}
