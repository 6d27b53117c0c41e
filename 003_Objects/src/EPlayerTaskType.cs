/// <summary>
/// The values of EPlayerTaskType that WitchDoctor.cs name.
/// </summary>
public enum EPlayerTaskType
{
    FakeOutSickbayVisit
}
