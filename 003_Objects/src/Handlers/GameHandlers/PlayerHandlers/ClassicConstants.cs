using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Layer names, slope angles, passageway bounds and prefab/object names the entities share.
    /// </summary>
    public static class ClassicConstants
    {
        public const string ALIVE_PLAYERS_LAYER = "Alive Players";
        public const string LayerAlivePlayers = ALIVE_PLAYERS_LAYER;
        public const string CAMERA_ALL_LAYER = "Camera All";
        public const string CAMERA_ALL_EXCEPT_GHOST_LAYER = "Camera All Except Ghost";
        public const string SPECTATOR_LAYER = "Spectator";

        // Slope colliders are rotated by these whole degrees (negative slopes by their negatives).
        public const int k_FullSlopeAngle = 45;
        public const int k_SemiSlopeAngle = 21;

        /// <summary>
        /// One-slot buffer so the per-frame slope raycast does not allocate.
        /// </summary>
        public static readonly RaycastHit2D[] g_RaycastHit2DBuffer = new RaycastHit2D[1];

        public const float PlayerNameOffsetYGhosted = 1.25f;
        public const float MADELINE_THRALL_TIME = 10f;
        public const float ProximityTriggerTintSpeed = 4f;

        // Backrooms passageways: start and end corners and the direction they are entered from.
        public static readonly Vector3 BACK_PW1 = new Vector3(-4f, 2f, 0f);
        public static readonly Vector3 BACK_PW2 = new Vector3(4f, -2f, 0f);
        public static readonly Vector3 BACK_PW3 = new Vector3(4f, 2f, 0f);
        public static readonly Vector3 BACK_PW4 = new Vector3(-4f, -2f, 0f);
        public static readonly Vector3 BACK_PW_ENTRY_DIR = new Vector3(1f, -1f, 0f);
        public static readonly Vector3 BACK_PW_EXIT_DIR = new Vector3(-1f, -1f, 0f);

        public const string SOUND_ON_WORLD = "SoundOnWorld";
        public const string SWORD_RABBIT_MORPH = "SwordRabbitMorph";
        public const string SWORD_RABBIT_MORPH_2 = "SwordRabbitMorph2";
        public const string SWORD_RABBIT_UNMORPH = "SwordRabbitUnmorph";
        public const string SWORD_RABBIT_UNMORPH_2 = "SwordRabbitUnmorph2";

        public const string MISCELLANEOUS_TAG = "Miscellaneous";
        public const string DRONEROOM_TILE_TAG = "DroneRoomTile";
    }
}
