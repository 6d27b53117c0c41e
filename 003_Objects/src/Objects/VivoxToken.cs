/*
 * Holds the Vivox token string returned by the backend.
 */
using System;

namespace Objects
{
    [Serializable]
    public class VivoxToken
    {
        public string vivoxToken;
    }
}
