/// <summary>
/// Round hooks; OnRoundStart's flag tells the first round apart from later ones.
/// </summary>
public interface IMapWithRounds
{
	void OnRoundStart(bool _isFirstRound);

	void OnRoundStop();
}
