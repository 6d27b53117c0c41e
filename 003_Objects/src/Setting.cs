/// <summary>One value of a menu setting, by name (NameA, NameZ, Faction, Difficulty...).</summary>
[System.Serializable]
public class Setting
{
    public string name;
}
