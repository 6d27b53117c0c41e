/*
 * Tests LobbyReadyButton.SetReadyState against a list of state entries. Only the entry matching
 * the given ready state has its object shown, and every other listed object is hidden. The
 * Spectator entry has no object, so choosing it hides both others without failing on the missing
 * one.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class LobbyReadyButtonTests
    {
        [Fact]
        public void TheReadyButtonShowsOnlyThePlayersReadyStateAndSkipsUnsetStates()
        {
            var button = new GameObject("ready button").AddComponent<LobbyReadyButton>();
            try
            {
                GameObject notReady = Parts.Child(button, "not ready"), ready = Parts.Child(button, "ready");
                // The Spectator entry leaves state unset, which exercises the skipping of entries
                // without an object.
                Set(button, "readyButtonStates", new[]
                {
                    new LobbyReadyButton.ReadyButtonState { readyState = PlayerController.EReadyState.NotReady, state = notReady },
                    new LobbyReadyButton.ReadyButtonState { readyState = PlayerController.EReadyState.Ready, state = ready },
                    new LobbyReadyButton.ReadyButtonState { readyState = PlayerController.EReadyState.Spectator },
                });

                button.SetReadyState(PlayerController.EReadyState.Ready);
                Assert.True(ready.activeSelf);
                Assert.False(notReady.activeSelf);

                button.SetReadyState(PlayerController.EReadyState.Spectator);
                Assert.False(ready.activeSelf || notReady.activeSelf);

                button.SetReadyState(PlayerController.EReadyState.NotReady);
                Assert.True(notReady.activeSelf);
            }
            finally { Object.DestroyImmediate(button.gameObject); }
        }
    }
}
