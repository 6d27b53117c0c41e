/*
 * Backend response whose body field holds the list of version-two offers.
 */
using System;

namespace Objects
{
    [Serializable]
    public class AvailableIAPV2Response : BackendResponse
    {
        public AvailableIAPV2Body body;
    }
}
