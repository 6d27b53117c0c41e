/// <summary>
/// The Monarch mode's variables, kept with the player's other story variables.
/// </summary>
public class MonarchDatabase : PlayerVariableDatabase
{
}
