/// <summary>
/// Class with only a parameterless constructor, whose body is empty.
/// </summary>
public class GAAdMobIntegration
{
	public GAAdMobIntegration()
	{
	}

}
