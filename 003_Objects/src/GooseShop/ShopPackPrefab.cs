/*
 * Serializable pairing of a prefab object with an integer container space value.
 */
using System;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

namespace GooseShop
{
    [System.Serializable]
    public class ShopPackPrefab
    {
        public GameObject prefab;
        public int containerSpace;
    }
}
