using Photon.Pun;

namespace Handlers.GameHandlers.SpecialBehaviour.EventHandlers
{
    /// <summary>The network's handlers as the map events use them.</summary>
    public static class MirrorHandlers
    {
        /// <summary>Who a call the host makes goes to.</summary>
        public static class NetworkExtention
        {
            /// <summary>The other players (the call's recipients).</summary>
            public const RpcTarget HostTargetToRecipients = RpcTarget.Others;

            /// <summary>Everyone, the sender among them.</summary>
            public const RpcTarget HostTargetToSender = RpcTarget.All;
        }
    }
}
