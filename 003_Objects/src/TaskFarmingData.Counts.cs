/// <summary>
/// The counts as the end screen reads them (text): the tasks, minigames and chicken tasks done.
/// </summary>
public partial class TaskFarmingData
{
	public string tasks_completed => tasksCompleted.ToString();

	public string minigames_completed = "0";

	public string tlc_tasks_completed = "0";
}
