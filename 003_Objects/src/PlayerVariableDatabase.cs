using UnityEngine;

/// <summary>
/// The player's story variables, saved in the player prefs under their names.
/// </summary>
public class PlayerVariableDatabase
{
    public bool GetBool(VariableName name) => PlayerPrefs.GetInt(name.ToString(), 0) == 1;
}
