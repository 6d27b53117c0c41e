/*
 * Backend response whose body field holds the list of available products.
 */
using System;

namespace Objects
{
    [Serializable]
    public class AvailableIAPResponse : BackendResponse
    {
        public AvailableIAPBody body;
    }
}
