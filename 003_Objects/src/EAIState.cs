/// <summary>
/// The values of EAIState that ClippyTutorialManager.cs name.
/// </summary>
public enum EAIState
{
    WANDER,
    PLAYER_ESCORT,
    WAITON,
    PLAYER_FOLLOW1,
    PLAYER_FOLLOW2,
    PLAYER_SOLOREPLACEMENTTASK
}
