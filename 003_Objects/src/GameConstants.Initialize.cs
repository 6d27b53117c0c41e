/// <summary>
/// The round's tuning values, read again from the room's settings at each round.
/// </summary>
public static partial class GameConstants
{
    /// <summary>The kill cooldown of the round, in seconds.</summary>
    public static float KillCooldown { get; private set; } = 30f;

    /// <summary>Reads the round's values from the room's settings.</summary>
    public static void Initialize() =>
        KillCooldown = Handlers.GameHandlers.GameHandler.Options.GetFloat(FloatOptionNames.KillCooldown);
}
