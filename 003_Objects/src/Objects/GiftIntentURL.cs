/*
 * Holds the single URL string returned for a gift intent.
 */
using System;

namespace Objects
{
    [Serializable]
    public class GiftIntentURL
    {
        public string url;
    }
}
