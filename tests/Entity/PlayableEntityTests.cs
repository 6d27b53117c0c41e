/*
 * Checks CheckPlayerInteractionRoomCompatibility, which decides whether players in two rooms may
 * interact. It tests it against the static room links in RoomLightingHandlerSpecialized and
 * against the PoliceStationTeleport list of a RoomsManager. The added link is removed in a finally
 * block, because the dictionary is static and shared with other tests.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;
using Xunit;

namespace Tests.Entity
{
    public class PlayableEntityTests
    {
        [Fact]
        public void PlayersInteractAcrossLinkedRoomsAndBetweenPoliceTeleportsButNotBetweenUnlinkedRooms()
        {
            var rooms = new GameObject("rooms").AddComponent<RoomsManager>();
            RoomLightingHandlerSpecialized.roomPossibilities["Hall"] = new List<string> { "Kitchen" };
            try
            {
                Assert.True(PlayableEntity.CheckPlayerInteractionRoomCompatibility("Hall", "Kitchen"));
                // The link is listed only under Hall, yet it is expected to hold in both
                // directions.
                Assert.True(PlayableEntity.CheckPlayerInteractionRoomCompatibility("Kitchen", "Hall"));
                Assert.False(PlayableEntity.CheckPlayerInteractionRoomCompatibility("Attic", "Cellar"));

                rooms.PoliceStationTeleport.AddRange(new[] { "Jail", "Station" });
                Assert.True(PlayableEntity.CheckPlayerInteractionRoomCompatibility("Jail", "Station"));
                // The same room counts as compatible without any link.
                Assert.True(PlayableEntity.CheckPlayerInteractionRoomCompatibility("Attic", "Attic"));
                // One room in the teleport list and one outside it, with no link between them, is
                // expected to be incompatible.
                Assert.False(PlayableEntity.CheckPlayerInteractionRoomCompatibility("Jail", "Attic"));
            }
            finally
            {
                RoomLightingHandlerSpecialized.roomPossibilities.Remove("Hall");
                Object.DestroyImmediate(rooms.gameObject);
            }
        }
    }
}
