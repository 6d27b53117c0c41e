/*
 * Serializable partial class whose fields here are a single topic string.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class HangingOutInfo
    {
        public string topic;
    }
}
