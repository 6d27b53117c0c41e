/*
 * An id record holding a username, a tag as an int and as a string, formatted text and an error
 * string.
 */
using System;

namespace Objects
{
    [Serializable]
    public class VelnodexIDObject
    {
        public string username;
        public int tag;
        public string tagString;
        public string formatted;
        public string error;
    }
}
