/// <summary>The tutorial's progress markers.</summary>
public static class TutorialHelper
{
	/// <summary>How many referential steps the player passed.</summary>
	public static int ReferentialPasses { get; private set; }

	public static void ReferentialPass()
	{
		ReferentialPasses++;
	}
}
