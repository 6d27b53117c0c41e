using System.Collections.Generic;
using Objects;

/// <summary>
/// The tour's tasks: the player's daily tasks.
/// </summary>
public static class TourManager
{
    public static List<GameTask> daily_tasks = new List<GameTask>();
}
