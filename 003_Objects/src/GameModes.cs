/// <summary>
/// A match mode by its id, as a room's mode property holds it; and the ids of the modes the
/// room filters know, in the order they list them.
/// </summary>
public class GameModes
{
    /// <summary>The kinds of play a mode's schema runs.</summary>
    public enum ModeId
    {
        none,
        tag
    }

    public const string ChainLightning = "ChainLightning";
    public const string PumpkinPursuit = "PumpkinPursuit";
    public const string ThreeCTF = "ThreeCTF";

    public static readonly string[] ValidGameModes = { GameModesFields.casual_escort, ChainLightning, PumpkinPursuit, ThreeCTF };

    public readonly string id;

    public GameModes(string id) => this.id = id;

    public override string ToString() => id;
}
