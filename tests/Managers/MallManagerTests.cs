/*
 * Checks MallManager's map lifecycle. Loading the map brings in the Monke_Lobby scene, records it
 * with the mall LoadingManager and spawns the local player prefab there; unloading removes the
 * scene. A second test sends a lost-and-found pickup event, then checks the plushie, the static
 * event and the assistant chat.
 */
using System;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.Managers
{
    public class MallManagerTests
    {
        [Fact]
        public void TheMallLoadsItsLobbyBesideTheMapOnTheLoopSpawnsTheLocalPlayerThereAndUnloadsIt()
        {
            var mall = new GameObject("mall").AddComponent<MallManager>();
            var prefab = Frames.Inactive("local player prefab");
            // PlayerManager.Instance is shared, so its prefab field is set back to null in
            // finally.
            Set(PlayerManager.Instance, "localPlayerPrefab", prefab);
            try
            {
                mall.OnMapLoad();
                // Scene loads and unloads finish over frames, so a tenth of a second is run before
                // the scene's state is read.
                Frames.Wait(0.1f);
                Scene lobby = SceneManager.GetSceneByName("Monke_Lobby");
                Assert.True(lobby.isLoaded);
                Assert.Equal("Monke_Lobby", global::Handlers.Mall.LoadingManager.Instance.SceneName);
                Assert.Contains(lobby.GetRootGameObjects(), root => root.name.StartsWith("local player prefab"));

                mall.OnMapUnload();
                Frames.Wait(0.1f);
                Assert.False(SceneManager.GetSceneByName("Monke_Lobby").isLoaded);
            }
            finally
            {
                Set(PlayerManager.Instance, "localPlayerPrefab", null);
                Object.DestroyImmediate(prefab);
                Object.DestroyImmediate(mall.gameObject);
            }
        }

        [Fact]
        public void ALostItemRedeemedByAnotherPlayerIsToldByTheAssistantItsPlushieHiddenAndPassedOn()
        {
            // Built inactive so the mall's startup sees MallEvents and the lost plushie list, both
            // set before activation.
            var mall = Frames.Inactive("mall").AddComponent<MallManager>();
            mall.gameObject.AddComponent<MallEvents>();
            var plushie = new GameObject("plushie");
            Set(mall, "lostPlushies", new[] { new MallManager.LostPlushie { itemId = 7, slot = EClothSlot.Hat, plushie = plushie } });
            mall.gameObject.SetActive(true);
            (bool, ELostItemStates)? received = null;
            // received stays null until the event fires, so the assertion tells a missing raise
            // apart from wrong arguments.
            Action<bool, ELostItemStates> listen = (other, state) => received = (other, state);
            MallManager.LostAndFoundItemReceived += listen;
            try
            {
                mall.OnMapLoad();
                // The event's item id 7 and Hat slot match the one lost plushie, which is what
                // gets that plushie hidden.
                mall.OnMapEventReceive(new object[] { EMallEvent.PICK_UP_LOST_AND_FOUND_ITEM, 7, EClothSlot.Hat, ELostItemStates.RECOGNIZED_Success });
                Assert.False(plushie.activeSelf);
                Assert.Equal((true, ELostItemStates.RECOGNIZED_Success), received);
                Assert.Single(mall.ChatChannelAssistant.Messages);
            }
            finally
            {
                MallManager.LostAndFoundItemReceived -= listen;
                // OnMapUnload removes the lobby scene that OnMapLoad brought in, and the static
                // event was unsubscribed above, so neither carries into later tests.
                mall.OnMapUnload();
                Frames.Wait(0.1f);
                Object.DestroyImmediate(plushie);
                Object.DestroyImmediate(mall.gameObject);
            }
        }
    }
}
