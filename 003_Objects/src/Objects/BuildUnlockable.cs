/*
 * Unlockable identified by id and hash, holding a Unity Sprite reference.
 */
using System;
using UnityEngine;

namespace Objects
{
    [Serializable]
    public class BuildUnlockable
    {
        public string id;

        public string hash;

        public Sprite sprite;
    }
}
