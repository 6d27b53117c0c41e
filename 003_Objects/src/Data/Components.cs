namespace Data
{
    /// <summary>
    /// The scene's shared component host, on which the menus run coroutines that outlive their panels.
    /// </summary>
    public partial class Components : Singleton<Components>
    {
    }
}
