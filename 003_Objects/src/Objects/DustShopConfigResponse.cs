/*
 * Backend response whose body is the DustShopConfig.
 */
using System;

namespace Objects
{
    [Serializable]
    public class DustShopConfigResponse : BackendResponse
    {
        public DustShopConfig body;
    }
}
