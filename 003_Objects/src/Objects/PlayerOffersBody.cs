/*
 * Player offer lists from the backend: all offers, the unopened offers and the unopened gifts.
 */
using System;
using Assets.Scripts.Objects;

namespace Objects
{
    [Serializable]
    public class PlayerOffersBody
    {
        public PlayerOffers[] playerOffersResponse;

        public PlayerOffers[] unopenedOffers;

        public GiftOffers[] unopenedGifts;
    }
}
