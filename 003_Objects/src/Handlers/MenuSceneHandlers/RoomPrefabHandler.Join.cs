using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    public partial class RoomPrefabHandler
    {
        /// <summary>The row's join button, which pops while the row is selected.</summary>
        public MainUIButtonHandler JoinRoomBtn;

        /// <summary>The row button's animator, running while the row is selected.</summary>
        public Animator ButtonAnimator;
    }
}
