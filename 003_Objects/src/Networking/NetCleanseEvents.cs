namespace Networking
{
    /// <summary>
    /// The events sent through the cleanser's view (RPC_CleansePlayerEvent).
    /// </summary>
    public enum NetCleanseEvents : byte
    {
        /// <summary>A cleanse test started on the brain computer (args: started, target).</summary>
        BRAIN_COMPUTER_CLEANING,
        /// <summary>The brain computer is switched on or off (args: active).</summary>
        BRAIN_COMPUTER_ACTIVE,
        /// <summary>A pressurized door's lever is destroyed (args: door, destroyed).</summary>
        LEVERS_DESTROY
    }
}
