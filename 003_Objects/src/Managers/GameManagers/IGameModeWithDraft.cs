/// <summary>
/// Marks a mode that opens with a draft, where players pick in turn.
/// </summary>
public interface IGameModeWithDraft
{
}
