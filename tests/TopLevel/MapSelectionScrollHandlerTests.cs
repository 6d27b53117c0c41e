/*
 * Tests the map carousel built from MapsData. With three slots, the middle slot shows the selected
 * playable map and the outer slots show its neighbours, wrapping at both ends of the list, and
 * what is shown changes only once the movement relay reports that it has stopped. In online invite
 * mode the carousel must follow the game manager's map. Each test makes a PauseManager and clears
 * the listeners on the static FirebaseRemoteConfigManager.updated so none carry into later tests.
 */
using System.Linq;
using Handlers.MenuSceneHandlers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MapSelectionScrollHandlerTests
    {
        [Fact]
        public void TheMapCarouselShowsThePlayableMapsAroundTheChosenOneAndWrapsBothWays()
        {
            var pause = new GameObject("pause").AddComponent<PauseManager>();
            var maps = ScriptableObject.CreateInstance<MapsData>();
            maps.mapsInfo = new[] { EMap.GooseChapel, EMap.MallardManor, EMap.NexusColony, EMap.BlackSwan }
                .Select(m => new MapsData.MapBubble { mapId = m, name = m.ToString(), canShowInMapSelect = true, smallMapIcon = Parts.Picture() }).ToArray();
            // BlackSwan is marked beta and never appears among the shown names, so offline the
            // cycle runs over the other three maps only.
            maps.mapsInfo[3].isMapInBeta = true;
            var carousel = UIParts.Prefab<MapSelectionScrollHandler>("map carousel");
            Set(carousel, "mapsData", maps);
            // Three display slots: index 1 holds the selected map, 0 and 2 its neighbours.
            carousel.scrollElements = Enumerable.Range(0, 3).Select(i => UIParts.Prefab<MapSelectionScrollElement>("map " + i)).ToArray();
            carousel.arrows = new[] { "left", "right" }.Select(n => Parts.Child(carousel, n)).ToArray();
            foreach (var arrow in carousel.arrows) arrow.AddComponent<Button>();
            var relay = Parts.Child(carousel, "animation").AddComponent<MapsMovingHandler>();
            Set(relay, "SelectionHandler", carousel);
            bool? scrolledLeft = null;
            // Records the direction flag passed to OnMapScroll; null means no scroll event has
            // fired yet.
            carousel.OnMapScroll += left => scrolledLeft = left;
            carousel.gameObject.SetActive(true);
            string[] Shown() => carousel.scrollElements.Select(e => e.TextMp.text).ToArray();
            try
            {
                // Lays out the starting view: GooseChapel is selected, and NexusColony, the last
                // of the three playable maps, wraps round into the left slot.
                carousel.FinishedMoving(false);
                Assert.Equal(new[] { "NexusColony", "GooseChapel", "MallardManor" }, Shown());
                Assert.All(carousel.scrollElements, e => Assert.False(e.isLocked || e.lockScreen.activeSelf));

                // A left-arrow click starts a move, but the slots must keep their old names until
                // the animation ends.
                carousel.arrows[0].GetComponent<Button>().onClick.Invoke();
                Assert.True(carousel.isMovingMaps());
                Assert.Equal(new[] { "NexusColony", "GooseChapel", "MallardManor" }, Shown());
                // Ending the move must report a left scroll and step the selection forward one
                // place, GooseChapel to MallardManor.
                relay.StopMoving(1);
                Assert.False(carousel.isMovingMaps());
                Assert.True(scrolledLeft);
                Assert.Equal(EMap.MallardManor, carousel.selectedMapId);
                Assert.Equal(new[] { "GooseChapel", "MallardManor", "NexusColony" }, Shown());

                // Both clicks count before the move ends, each stepping back one place:
                // MallardManor to GooseChapel, then wrapping to NexusColony.
                carousel.arrows[1].GetComponent<Button>().onClick.Invoke();
                carousel.arrows[1].GetComponent<Button>().onClick.Invoke();
                relay.StopMoving(0);
                Assert.False(scrolledLeft);
                Assert.Equal(EMap.NexusColony, carousel.selectedMapId);
                Assert.Equal(new[] { "MallardManor", "NexusColony", "GooseChapel" }, Shown());
            }
            finally
            {
                Object.DestroyImmediate(carousel.gameObject);
                Object.DestroyImmediate(pause.gameObject);
                FirebaseRemoteConfigManager.updated.RemoveAllListeners();
            }
        }

        /// <summary>
        /// BlackSwan, the beta map, sits before the invited map, so MallardManor is at index 1 in
        /// mapsInfo but is the first map the carousel can show. The selection is checked by map id
        /// on enable and again after _map changes and UpdateAccordingGamemode runs.
        /// </summary>
        [Fact]
        public void AnOnlineInviteeIsShownTheMatchsMapWhenAMapBeforeItIsLeftOutOnline()
        {
            var pause = new GameObject("pause").AddComponent<PauseManager>();
            var game = new GameObject("game").AddComponent<global::Managers.GameManagers.GameManager>();
            (game.ModeChoosen, game._map) = (NetworkGameController.ModeEnum.INVITE, EMap.MallardManor);
            var maps = ScriptableObject.CreateInstance<MapsData>();
            maps.mapsInfo = new[] { EMap.BlackSwan, EMap.MallardManor, EMap.NexusColony }
                .Select(m => new MapsData.MapBubble { mapId = m, name = m.ToString(), canShowInMapSelect = true, isMapInBeta = m == EMap.BlackSwan }).ToArray();
            var carousel = UIParts.Prefab<MapSelectionScrollHandler>("map carousel");
            Set(carousel, "mapsData", maps);
            Set(carousel, "gameModesData", ScriptableObject.CreateInstance<GameModesData>());
            Set(carousel, "isOnlineSelection", true);
            try
            {
                carousel.gameObject.SetActive(true);
                Assert.Equal(EMap.MallardManor, carousel.selectedMapId);
                game._map = EMap.NexusColony;
                carousel.UpdateAccordingGamemode();
                Assert.Equal(EMap.NexusColony, carousel.selectedMapId);
            }
            finally
            {
                Object.DestroyImmediate(carousel.gameObject);
                Object.DestroyImmediate(game.gameObject);
                Object.DestroyImmediate(pause.gameObject);
                FirebaseRemoteConfigManager.updated.RemoveAllListeners();
            }
        }
    }
}
