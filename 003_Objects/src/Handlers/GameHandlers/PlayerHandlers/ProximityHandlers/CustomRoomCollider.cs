/*
 * Switches losCollider off whenever the local player's room name appears in disabledRooms, and on
 * otherwise; names are matched ordinally and without regard to case. The check runs on every local
 * room change event, and once at game start using the local player's current room.
 */
using System;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.PlayerHandlers.ProximityHandlers;
using Managers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers.ProximityHandlers {
    public class CustomRoomCollider : MonoBehaviour {
        [SerializeField] private string[] disabledRooms;
        [SerializeField] private EdgeCollider2D losCollider;

        #region Unity Callbacks

        private void Start() {
            // The handlers are registered in Start and removed in OnDestroy, so a destroyed object
            // does not stay in the event lists.
            EventHandler.RegisterEvent<IGameStartEvent>(OnGameStart);
            EventHandler.RegisterEvent<ILocalRoomChangedEvent>(OnLocalRoomChange);
        }

        private void OnDestroy() {
            EventHandler.DeregisterEvent<IGameStartEvent>(OnGameStart);
            EventHandler.DeregisterEvent<ILocalRoomChangedEvent>(OnLocalRoomChange);
        }

        #endregion

        #region Event Callbacks

        private void OnGameStart() {
            var localPlayer = OwnedPlayerController.localPlayer;
            if (localPlayer == null) return;
            OnLocalRoomChange(localPlayer.RoomName);
        }

        private void OnLocalRoomChange(string roomName) {
            losCollider.enabled =
                !disabledRooms.ContainsWithComparison(roomName, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
