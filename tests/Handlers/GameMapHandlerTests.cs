/*
 * Puts three maps under an inactive list that has a ToggleGroup and is named after one of the
 * maps, then activates it and runs a frame. The current map index must land within 0 to 2 and
 * match the cached settings index. Only the toggle of the map whose id matches the list's name is
 * on, and the toggles share the list's group. Choosing a map makes its index current in both
 * places.
 */
using System.Linq;
using Handlers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class GameMapHandlerTests
    {
        [Fact]
        public void TheMenuPreselectsOneOfItsMapsTheListsOwnMapIsSwitchedOnAndPickingAMapMakesItCurrent()
        {
            var list = Frames.Inactive("Eagleton");
            list.AddComponent<ToggleGroup>();
            GameMapHandler[] maps = new[] { "Ship", "Eagleton", "Mall" }.Select(id =>
            {
                var map = new GameObject(id).AddComponent<GameMapHandler>();
                map.transform.SetParent(list.transform);
                map.id = id;
                map.gameMapToggle = map.gameObject.AddComponent<Toggle>();
                return map;
            }).ToArray();

            list.SetActive(true);
            EngineLoop.RunFrame();

            Assert.InRange(GamemapProperties.Instance.CurrentGameMap, 0, 2);
            Assert.Equal(GamemapProperties.Instance.CurrentGameMap, GameSettingsHandler.Instance.cachedGameMapIndex);
            // Eagleton is on because the list object carries that name; Ship and Mall stay off.
            Assert.Equal(new[] { false, true, false }, maps.Select(m => m.gameMapToggle.isOn));
            Assert.Same(list.GetComponent<ToggleGroup>(), maps[0].gameMapToggle.group);

            maps[2].ChangeSelectedGameMap(true);
            Assert.Equal(2, GamemapProperties.Instance.CurrentGameMap);
            Assert.Equal(2, GameSettingsHandler.Instance.cachedGameMapIndex);
        }
    }
}
