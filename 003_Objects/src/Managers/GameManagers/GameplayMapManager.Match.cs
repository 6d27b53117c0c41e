/*
 * Adds match-wide state to the map manager: task lists, lobby and heckle views, chat notification
 * references and the open panel, plus helpers that hide vent arrows and show or hide room arrows.
 * The small nested classes are marked Serializable, so Unity shows their fields nested in the
 * inspector.
 */
using System;
using System.Collections.Generic;
using Handlers.GameHandlers.TaskHandlers;
using Objects.UI;
using UnityEngine;

namespace Managers.GameManagers {
    public abstract partial class GameplayMapManager {
        [Separator("Match")]
        public List<BetterTask> negativeTasks = new List<BetterTask>();
        /// <summary>
        /// Starts as an empty array rather than null, so loops over it need no null check before
        /// the inspector fills it.
        /// </summary>
        public BetterTask[] tasks = new BetterTask[0];
        public LobbyView lobby = new LobbyView();
        public HecklesView heckles = new HecklesView();
        public GameObject chatNotification;
        public Animator chatNotificationAnimator;
        public HootAndSeekManager hootAndSeekManager;
        /// <summary>
        /// NonSerialized keeps this public field out of the inspector and the saved scene data, so
        /// it starts at General.
        /// </summary>
        [NonSerialized] public ECurrentPanel currentPanel = ECurrentPanel.General;

        public NetGameManager NetGameManager => NetGameManager.Instance;
        public bool IsSetupComplete => NetGameManager != null && NetGameManager.isSetupComplete;
        public bool IsMenuScene() => !InGameScene;

        /// <summary>Hides every vent's arrows when the match stops.</summary>
        private void VentCleanUp() {
            foreach (var vent in ventsList.Values) vent.DisableArrows();
        }

        /// <summary>Player colours by colour id, for the room arrow.</summary>
        public Color[] playerColors = new Color[0];

        private void DisableRoomArrows() {
            foreach (var mapRoom in MapRoom.All) if (mapRoom.arrow != null) mapRoom.arrow.enabled = false;
        }

        private void EnableRoomArrow(MapRoom mapRoom, int colorId) {
            // An out-of-range colour id, such as 5 with four colours, keeps the arrow's current
            // colour but still enables it.
            if (mapRoom == null || mapRoom.arrow == null) return;
            if (colorId >= 0 && colorId < playerColors.Length) mapRoom.arrow.color = playerColors[colorId];
            mapRoom.arrow.enabled = true;
        }

        [Serializable] public class LobbyView { public Background background = new Background(); }
        [Serializable] public class Background { public Camera camMap; }
        [Serializable] public class HecklesView { public HecklesCustom hecklesCustom = new HecklesCustom(); }
        [Serializable] public class HecklesCustom { public GameObject FruitMachine; }
    }
}
