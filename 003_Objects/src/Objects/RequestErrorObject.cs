using System;

namespace Objects
{
    /// <summary>An error's body from the backend: its status (e.g. "timeout") and the seconds left before trying again.</summary>
    [Serializable]
    public class RequestErrorObject
    {
        public string status;
        public float timeRemaining;
    }
}
