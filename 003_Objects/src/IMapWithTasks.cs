/*
 * Task hooks: assignment takes a GameTask, while the assignability check and completion take
 * string ids.
 */
using Objects;

public interface IMapWithTasks
{
	void OnLocalTaskAssign(GameTask taskId);

	bool IsTaskAssignable(string taskId);

	void OnLocalTaskCompleted(string taskId);
}
