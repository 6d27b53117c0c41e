/*
 * Serializable gift box entry that pairs an id, name, translation key and sprite with its gold
 * cost.
 */
using System;
using UnityEngine;

namespace Objects
{
    [Serializable]
    public class GiftBoxInfo
    {
        public int goldCost;
        public string id;
        public string name;
        public string nameTranslationKey;
        public Sprite sprite;
    }
}
