/// <summary>
/// The values of EDeathType that SacrificeBell.cs name.
/// </summary>
public enum EDeathType
{
    AdventurerSacrifice
}
