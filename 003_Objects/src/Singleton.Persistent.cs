public partial class Singleton<T>
{
    /// <summary>
    /// The persistent flag of the instance (set in its scene): a persistent instance lives on across scene loads.
    /// </summary>
    public bool persistent;
}
