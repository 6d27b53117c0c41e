using UnityEngine;

namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>The pointer as the task panels read it.</summary>
        public class PanelInput
        {
            /// <summary>Where the pointer guides a panel's drag: its position across the screen, each axis from -1 (left, bottom) to 1.</summary>
            public class DragGuide
            {
                public float positionX => Screen.width > 0 ? Mathf.Clamp(GameInput.GetTouchPosition().x / Screen.width * 2f - 1f, -1f, 1f) : 0f;
                public float positionY => Screen.height > 0 ? Mathf.Clamp(GameInput.GetTouchPosition().y / Screen.height * 2f - 1f, -1f, 1f) : 0f;
            }

            public DragGuide TaskPanelDragGuide { get; } = new DragGuide();
        }

        public PanelInput InputHandler { get; } = new PanelInput();
    }
}
