using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>
        /// The sandbox HUD's buttons: its settings (the settings panel) and the dummy goose's spawn (centre and size, pixels),
        /// at the lower left, clear of the HUD's role buttons (the report's row from (1300, 150)) and use button.
        /// </summary>
        public static readonly Rect SandboxSettingsButton = new Rect(160, 150, 160, 100);
        public static readonly Rect SpawnDummyButton = new Rect(360, 150, 160, 100);

        /// <summary>The settings panel's window, the role page's grid (two rows of five 180 x 120 cells) and its select button.</summary>
        public static readonly Rect SandboxSettingsWindow = new Rect(960, 540, 1200, 700);
        public static readonly Rect RoleGrid = new Rect(960, 600, 1000, 300);
        public static readonly Vector2 RoleCell = new Vector2(180, 120);
        public static readonly Vector2 RoleSpacing = new Vector2(20, 20);
        public static readonly Rect SelectRoleButton = new Rect(960, 300, 300, 100);

        /// <summary>The role page's respawn button (the sandbox's dead brought back), right of select, under the grid.</summary>
        public static readonly Rect RespawnButton = new Rect(1300, 300, 240, 100);

        /// <summary>The window's roles tab (its upper left; the panel opens on its first-time tutorial once).</summary>
        public static readonly Rect RoleTabButton = new Rect(480, 820, 160, 80);

        /// <summary>The window's close (its upper right).</summary>
        public static readonly Rect SandboxCloseButton = new Rect(1440, 820, 160, 80);

        /// <summary>The window's cosmetics tab: the bundles' of the head's top (its kind, and its group's key: the slot's type).</summary>
        public const ECosmeticTab SandboxCosmeticTab = ECosmeticTab.CosmeticBundle;
        public const string SandboxCosmeticTabGroup = "HEAD_TOP";

        /// <summary>The PonySpawn waypoint path's points, the map's nav points where dummies may come in (map units).</summary>
        public static readonly Vector2[] PonySpawnPoints = { new Vector2(3f, 0f), new Vector2(-3f, 0f) };
    }
}
