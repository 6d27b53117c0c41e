/// <summary>
/// Tutorial event codes stored as a byte, numbered 0 to 7 in declaration order, split between the
/// goose and duck tutorials.
/// </summary>
public enum ETutorialEvent : byte
{
	PLAY_CLIPPY_SCRIPT,
	GOOSE_TUTORIAL_START_KILL,
	GOOSE_TUTORIAL_OPEN_CHAT_PART1,
	GOOSE_TUTORIAL_OPEN_CHAT_PART2,
	GOOSE_TUTORIAL_VOTING_START,
	DUCK_TUTORIAL_MOVE_GOOSE,
	DUCK_TUTORIAL_HIGHLIGHT_GOOSE,
	DUCK_TUTORIAL_START_GAME
}
