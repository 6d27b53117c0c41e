/*
 * Backend response whose body holds the player offer and gift lists.
 */
using System;

namespace Objects
{
    [Serializable]
    public class PlayerOffersResponse : BackendResponse
    {
        public PlayerOffersBody body;
    }
}
