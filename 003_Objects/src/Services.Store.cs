public static partial class Services
{
    /// <summary>The store purchases go to: the live store or its sandbox.</summary>
    public enum StoreEnvironment
    {
        PRODUCTION,
        SANDBOX
    }
}
