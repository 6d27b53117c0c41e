/*
 * Checks that the mall lobby opens doors from the package's location-to-availability map. A
 * location mapped to true shows its door, one mapped to false hides it, and one missing from the
 * map hides it too. When the map is null, a refresh hides every door.
 */
using System.Collections.Generic;
using UnityEngine;
using Utilities;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MallLobbyHandlerTests
    {
        [Fact]
        public void TheMallLobbyOpensTheDoorsOfAvailableRoomsAndClosesTheRest()
        {
            var lobby = new GameObject("mall lobby").AddComponent<MallLobbyHandler>();
            try
            {
                // The locations are cast from plain integers; the test uses them only as distinct
                // keys.
                Location shoes = (Location)1, food = (Location)2, arcade = (Location)3;
                var doors = new SerializableDictionary<Location, GameObject>
                {
                    { shoes, Parts.Child(lobby, "shoes door") },
                    { food, Parts.Child(lobby, "food door") },
                    { arcade, Parts.Child(lobby, "arcade door") },
                };
                Set(lobby, "doorInteractables", doors);
                // arcade has no entry, which covers the missing-key case.
                var package = new MallPackage { MallTitleData = new MallTitleData { Data = new Dictionary<Location, bool> { { shoes, true }, { food, false } } } };

                lobby.OnMapLoad(package);
                Assert.True(doors[shoes].activeSelf);
                Assert.False(doors[food].activeSelf);
                Assert.False(doors[arcade].activeSelf);

                package.MallTitleData.Data = null;
                lobby.RefreshData(package);
                Assert.All(doors.Values, d => Assert.False(d.activeSelf));
            }
            finally { Object.DestroyImmediate(lobby.gameObject); }
        }
    }
}
