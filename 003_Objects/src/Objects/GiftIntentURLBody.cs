/*
 * Body wrapper that nests the GiftIntentURL under the giftIntentResponse field.
 */
using System;

namespace Objects
{
    [Serializable]
    public class GiftIntentURLBody
    {
        public GiftIntentURL giftIntentResponse;
    }
}
