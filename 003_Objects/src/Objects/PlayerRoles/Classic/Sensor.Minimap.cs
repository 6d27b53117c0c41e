using System;
using Managers;

namespace Objects.PlayerRoles.Classic
{
    public partial class Sensor
    {
        /// <summary>The radius of a full scan, on the minimap.</summary>
        private const float ScanRadiusFullsize = 100f;

        /// <summary>Runs the action the next time the minimap changes (it is dropped after).</summary>
        private Action<Action> OnMiniMapNext => action =>
        {
            void Once(MiniMapState state, bool open)
            {
                Globals.HUD.OnMiniMapStateChanged -= Once;
                action?.Invoke();
            }

            Globals.HUD.OnMiniMapStateChanged += Once;
        };

        /// <summary>The scan's detection shows on every client's minimap, and stops.</summary>
        public bool MinimapDetecting { get; private set; }

        private void SyncStartMinimapDetectionRpc() => MinimapDetecting = true;

        private void SyncStopMinimapDetectionRpc() => MinimapDetecting = false;
    }
}
