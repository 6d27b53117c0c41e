namespace Handlers.LoadingSceneHandlers
{
    /// <summary>
    /// The months, numbered as DateTime numbers them, that the loading backgrounds are kept by.
    /// </summary>
    public enum Month
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
