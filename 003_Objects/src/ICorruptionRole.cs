/*
 * Hooks for a corruption role: artifact collected with its increase, becoming corrupted, and
 * corrupting another player.
 */
using Handlers.GameHandlers.PlayerHandlers;

public interface ICorruptionRole
{
	void OnArtifactCollected(int corruptionIncrease);

	void OnBecomeCorrupted();

	void OnCorruptSomeone(PlayableEntity otherPlayer);
}
