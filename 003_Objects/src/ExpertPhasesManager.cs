/// <summary>The expert mode's phases: whether the player is in the first expert tutorial.</summary>
public static class ExpertPhasesManager
{
	public static bool IsFirstExpertTutorial = true;
}
