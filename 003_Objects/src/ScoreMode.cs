/// <summary>The parts a session's score is split into.</summary>
public enum ScoreMode
{
	MAIN,
	OTHER
}
