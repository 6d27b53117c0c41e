/// <summary>
/// The Task Farming mode's network event codes; the mode names none yet.
/// </summary>
public enum ETaskFarmingEvent : byte
{
}
