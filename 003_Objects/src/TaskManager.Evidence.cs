public partial class TaskManager
{
    private SpriteGame spriteGame;

    /// <summary>The evidence sorting game of the task panels (found under the task manager).</summary>
    public SpriteGame SpriteGame => spriteGame != null ? spriteGame : spriteGame = GetComponentInChildren<SpriteGame>(true);
}
