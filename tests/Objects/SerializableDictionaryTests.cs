/*
 * Round-trips SerializableDictionary through Unity's JsonUtility, which stores it as parallel
 * _keys and _values arrays. Loading skips an entry whose key is null, and it fails with a count
 * message when the two arrays differ in length.
 */
using System;
using UnityEngine;
using Utilities;
using Xunit;

namespace Tests.Objects
{
    public class SerializableDictionaryTests
    {
        [Fact]
        public void ASavedDictionaryLoadsBackWithItsEntries()
        {
            var saved = new SerializableDictionary<string, int> { ["hat"] = 3, ["pet"] = 7 };

            var loaded = JsonUtility.FromJson<SerializableDictionary<string, int>>(JsonUtility.ToJson(saved));

            Assert.Equal(2, loaded.Count);
            Assert.Equal((3, 7), (loaded["hat"], loaded["pet"]));
        }

        [Fact]
        public void LoadingDropsNullKeysAndRefusesKeysAndValuesOfUnequalLength()
        {
            var loaded = JsonUtility.FromJson<SerializableDictionary<string, int>>("{\"_keys\":[\"hat\",null],\"_values\":[3,9]}");
            // The null key and its value 9 are dropped, leaving only hat.
            Assert.Equal(new[] { "hat" }, loaded.Keys);

            var error = Assert.ThrowsAny<Exception>(() => JsonUtility.FromJson<SerializableDictionary<string, int>>("{\"_keys\":[\"hat\"],\"_values\":[3,9]}"));
            Assert.Contains("1 Keys - 2 Values", error.ToString());
        }
    }
}
