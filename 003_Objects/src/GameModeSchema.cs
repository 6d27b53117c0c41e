/// <summary>
/// The rules a mode plays by: the kind of play it runs.
/// </summary>
[System.Serializable]
public class GameModeSchema
{
    public GameModes.ModeId GameMode;
}
