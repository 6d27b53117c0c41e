/// <summary>The daily rewards button: whether it was pressed (a claim asked for).</summary>
public static class DailyRewards
{
    public static bool IsPressed;
}
