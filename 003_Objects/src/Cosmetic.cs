/// <summary>A cosmetic of the unlockable database, and its id as a number.</summary>
public class Cosmetic : Objects.UnlockableInfo
{
	public int IdNumber;
}
