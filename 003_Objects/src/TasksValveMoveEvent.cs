/// <summary>A valve of the valve task was turned: its direction, the right one, which valve, and whether it is right now.</summary>
public class TasksValveMoveEvent
{
    public readonly int dir;
    public readonly int validDir;
    public readonly int valveIndex;
    public readonly bool isResolved;

    public TasksValveMoveEvent(int dir, int validDir, int valveIndex, bool isResolved)
    {
        this.dir = dir;
        this.validDir = validDir;
        this.valveIndex = valveIndex;
        this.isResolved = isResolved;
    }
}
