/*
 * Serializable data for one redeem-code setup: a starting identifier, two endpoints and a
 * translated message.
 */
using System;

namespace Assets.Scripts.Handlers.LobbyHandlers
{
    [Serializable]
    public struct RedeemCodeFunction
    {
        public string startingId;
        public string redeemEndpoint;
        public string checkOwnershipEndpoint;
        public TranslationItem customOwnAllMessage;
    }
}
