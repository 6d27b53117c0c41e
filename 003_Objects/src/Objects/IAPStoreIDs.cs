/*
 * Per-store product identifiers, one string for each of three storefronts.
 */
using System;

namespace Objects
{
    [Serializable]
    public class IAPStoreIDs
    {
        public string appStore;

        public string googlePlay;

        public string samsung;
    }
}
