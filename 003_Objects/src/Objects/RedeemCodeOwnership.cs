/*
 * Integer status code, with the codeHas and userOwns counts kept in details.
 */
using System;

namespace Objects
{
    [Serializable]
    public class RedeemCodeOwnership
    {
        public int status;

        public RedeemCodeOwnershipDetails details;
    }
}
