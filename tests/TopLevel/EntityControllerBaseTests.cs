/*
 * Checks room tracking and screen visibility on AIControllerSpotter. A room not in the map's list
 * is ignored, only a local entity sets the map's active room, and the previous room survives a
 * repeated SetRoom. The visibility test records, for each event, the new value and what
 * IsVisibleOnScreen returned inside the handler.
 */
using System.Collections.Generic;
using Handlers.GameHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class EntityControllerBaseTests
    {
        [Fact]
        public void OnlyMapRoomsAreEnteredTheLastOtherRoomIsRememberedAndOnlyTheLocalEntityMovesTheMap()
        {
            var maps = new GameObject("map").AddComponent<MapHandler>();
            maps.GetMap().currentRoomNames.AddRange(new[] { "kitchen", "hall" });
            var holder = new GameObject("bot");
            holder.SetActive(false);
            var bot = holder.AddComponent<AIControllerSpotter>();
            try
            {
                bot.SetRoom("kitchen");
                // attic is not among the map's rooms, so the current room stays kitchen; the
                // entity is not local, so ActiveRoom stays null.
                bot.SetRoom("attic");
                Assert.Equal("kitchen", bot.GetCurrentRoom());
                Assert.Null(maps.GetMap().ActiveRoom);

                bot.IsLocal = true;
                bot.SetRoom("hall");
                // The repeated call must not overwrite previousRoom with hall, which is why
                // kitchen is still expected.
                bot.SetRoom("hall");
                Assert.Equal("hall", maps.GetMap().ActiveRoom);
                Assert.Equal("kitchen", Get(bot, "previousRoom"));
            }
            finally
            {
                Object.DestroyImmediate(holder);
                Object.DestroyImmediate(maps.gameObject);
            }
        }

        [Fact]
        public void AFirstListenerHearsAtOnceThatTheEntityIsOnScreenAndLaterChangesBeforeTheyApply()
        {
            var holder = new GameObject("bot");
            holder.SetActive(false);
            var bot = holder.AddComponent<AIControllerSpotter>();
            bot.SetVisibilityOnScreen(true);
            var heard = new List<(bool visible, bool before)>();
            bot.OnVisibilityOnScreenChanged += (entity, visible) => heard.Add((visible, entity.IsVisibleOnScreen()));
            bot.SetVisibilityOnScreen(false);
            // The first tuple arrives on subscription. In the second tuple the entity still
            // reports visible, so the event fires before the value changes.
            Assert.Equal(new[] { (true, true), (false, true) }, heard);
            Assert.False(bot.IsVisibleOnScreen());
            Object.DestroyImmediate(holder);
        }
    }
}
