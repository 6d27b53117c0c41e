/// <summary>The boosters an entity can be given (the rabbit hands out one of its level's).</summary>
public enum EBoosters
{
	NONE,
	SPEED,
	SLOW,
	INVISIBILITY
}
