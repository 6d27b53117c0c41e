/*
 * Two integer counts, codeHas and userOwns, reported with an ownership status.
 */
using System;

namespace Objects
{
    [Serializable]
    public class RedeemCodeOwnershipDetails
    {
        public int codeHas;

        public int userOwns;
    }
}
