/// <summary>The state messages a match's chat room sends.</summary>
public enum MatchState
{
    EnableLiveTranslations,
    DisableLiveTranslations
}
