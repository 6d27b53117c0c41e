/// <summary>
/// The values of BodyPartType that BloodhavenManager.cs, CarnivalEvents.cs name.
/// </summary>
public enum BodyPartType
{
    Core,
    Head
}
