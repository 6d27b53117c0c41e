using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    public partial class SceneManager
    {
        [SerializeField] private bool tutorialMode;

        /// <summary>The room the player is in; none while the player is in no room.</summary>
        public RoomData PlayerRoomData { get; private set; }

        /// <summary>Whether the scene runs as the tutorial.</summary>
        public bool IsTutorialMode => tutorialMode;

        /// <summary>The frame's time in seconds (the scene's clock for the panels).</summary>
        public static float DeltaTime => Time.deltaTime;

        /// <summary>The player entered a room (none when leaving every room).</summary>
        public void SetPlayerRoom(RoomData room) => PlayerRoomData = room;
    }
}
