using System.Collections.Generic;

/// <summary>A bot's tasks: the ones it may pick, in order, and the ones it can still be given.</summary>
public class AITaskHandler
{
    public List<string> sortedAvailableTasks = new List<string>();
    public List<string> possibleTasks = new List<string>();

    public void ResetTaskList()
    {
        sortedAvailableTasks.Clear();
        possibleTasks.Clear();
    }
}

public partial class AIController
{
    public readonly AITaskHandler taskHandler = new AITaskHandler();

    /// <summary>The bot plays a personality (it stands in for a player).</summary>
    public bool IsPersonality;
}
