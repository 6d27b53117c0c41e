/// <summary>The versions of the game's update scheme.</summary>
public enum UpdateVersion
{
	VERSION_1,
	VERSION_2
}
