/*
 * Wraps the array of AvailableIAPV2 offers carried in a response body.
 */
using System;

namespace Objects
{
    [Serializable]
    public class AvailableIAPV2Body
    {
        public AvailableIAPV2[] products;
    }
}
