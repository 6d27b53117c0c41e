public partial class TaskManager
{
	/// <summary>How many variants a task comes in.</summary>
	public const int TASK_VARIANTS = 6;

	/// <summary>A random task variant, from 0 to TASK_VARIANTS - 1.</summary>
	public static int RandomInteger => UnityEngine.Random.Range(0, TASK_VARIANTS);
}
