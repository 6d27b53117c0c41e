/*
 * Checks that the Eagleton chalkboard writes a joke from one of two lists, chosen by the last room
 * name in the map's current room list. Formats builds the handler's private dictionary type
 * through reflection. The test changes the room list between two Load calls.
 */
using System;
using System.Collections;
using System.Reflection;
using Handlers.GameHandlers;
using TMPro;
using UnityEngine;
using Utilities;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class EagletonChalkboardFunnyNamesHandlerTests
    {
        // The serialized joke lists of the two halves (keys 0 and 1), in the handler's own private format type.
        static IDictionary Formats(params string[][] halves)
        {
            // FunnyFormats is non-public, so the dictionary's value type and each entry are
            // created through reflection, and the strings go in through the entry's formats field.
            Type format = typeof(EagletonChalkboardFunnyNamesHandler).GetNestedType("FunnyFormats", BindingFlags.NonPublic);
            var formats = (IDictionary)Activator.CreateInstance(typeof(SerializableDictionary<,>).MakeGenericType(typeof(int), format));
            for (int i = 0; i < halves.Length; i++)
            {
                object entry = Activator.CreateInstance(format);
                format.GetField("formats").SetValue(entry, halves[i]);
                formats[i] = entry;
            }
            return formats;
        }

        [Fact]
        public void TheLastListedRoomPicksWhichHalfOfTheMallsJokesIsWritten()
        {
            // The test fills the room list through this handler's map before each Load.
            var maps = new GameObject("map").AddComponent<MapHandler>();
            var holder = new GameObject("chalkboard");
            holder.SetActive(false);
            var board = holder.AddComponent<EagletonChalkboardFunnyNamesHandler>();
            var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
            Set(board, "textComponent", text);
            Set(board, "funnyNamesFormat", Formats(new[] { "upstairs joke" }, new[] { "downstairs joke" }));
            try
            {
                maps.GetMap().currentRoomNames.AddRange(new[] { "Arcade", "Cinema" });
                board.Load(null);
                Assert.Equal("upstairs joke", text.text);

                // Only the last room changes, and the chosen list flips from key 0 to key 1.
                maps.GetMap().currentRoomNames.Add("Ball Pit");
                board.Load(null);
                Assert.Equal("downstairs joke", text.text);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(maps.gameObject);
            }
        }
    }
}
