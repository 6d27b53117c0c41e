/// <summary>
/// The values of EWeapons that AIController.cs, AIControllerRabbit.cs name.
/// </summary>
public enum EWeapons
{
    SLINGER,
    NONE
}
