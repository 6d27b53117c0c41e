/*
 * Backend response whose body leads, through giftIntentResponse, to the gift URL.
 */
using System;

namespace Objects
{
    [Serializable]
    public class GiftIntentURLRequest : BackendResponse
    {
        public GiftIntentURLBody body;
    }
}
