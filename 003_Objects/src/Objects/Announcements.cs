/*
 * Serializable record of a keyed announcement text with start and expiry dates held as long
 * integers.
 */
using System;
using Assets.Scripts.Objects;
using UnityEngine;

namespace Objects
{
    [System.Serializable]
    public partial class Announcements
    {
        public string key, announcement;

        public long startDate;
        public long expiryDate;
    }
}
