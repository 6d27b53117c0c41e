/*
 * Wraps the array of AvailableIAP entries carried in a response body.
 */
using System;

namespace Objects
{
    [Serializable]
    public class AvailableIAPBody
    {
        public AvailableIAP[] products;
    }
}
