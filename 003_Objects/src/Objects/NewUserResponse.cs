/*
 * Holds a single boolean Status returned for a new-user request.
 */
using System;

namespace Objects
{
    [Serializable]
    public class NewUserResponse
    {
        public bool Status;
    }
}
