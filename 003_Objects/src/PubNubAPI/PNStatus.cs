namespace PubNubAPI
{
    /// <summary>
    /// The outcome of a PubNub request, handed to a builder's Async callback beside its result.
    /// </summary>
    public class PNStatus
    {
    }
}
