using System;
using Objects;

namespace Managers
{
    /// <summary>
    /// The hosted Photon services the game may connect through: their signatures, the signature
    /// string that takes their place in the RPC list, and every region they can serve. The signatures
    /// come with the service's settings; none is written here.
    /// </summary>
    public static class PhotonHostedService
    {
        public class Values
        {
            public string SignatureCrypto;
            public string SignatureVwMvRW;
            public string SignatureVcN8s8F;
            public string SignatureJigu4Ig;
            public string SignatureUidLkrto;
            public string SignatureUid8nyLa;
            public string SignatureKxYufAlF;
        }

        public static Values _values = new();
        public static string photonSignatureStringWithRPC;
        public static readonly ERegionOptions[] AllRegions = (ERegionOptions[])Enum.GetValues(typeof(ERegionOptions));
    }
}
