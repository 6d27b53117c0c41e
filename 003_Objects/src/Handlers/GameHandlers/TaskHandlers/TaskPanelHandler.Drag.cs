using System;
using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    public partial class TaskPanelHandler
    {
        /// <summary>Raised when a drag begins in the handler's panel, with the pointer's position.</summary>
        public event Action<Vector3> OnDragBegan;

        /// <summary>Where the last drag in the panel began.</summary>
        public Vector3 DragStartPosition { get; private set; }

        /// <summary>The handler's panel while it is open; none while it is closed.</summary>
        public GameObject ActivePanel => isCurrentlyOpen ? gameObject : null;

        public void OnDragBegin(Vector3 position)
        {
            DragStartPosition = position;
            OnDragBegan?.Invoke(position);
        }
    }
}
