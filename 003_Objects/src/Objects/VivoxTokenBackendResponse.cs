/*
 * Backend response whose body carries the Vivox token.
 */
using System;

namespace Objects
{
    [Serializable]
    public class VivoxTokenBackendResponse : BackendResponse
    {
        public VivoxToken body;
    }
}
