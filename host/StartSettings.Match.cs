using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The player's body: a top-down map, so no gravity pulls it.</summary>
        public static void Apply(Rigidbody2D playerBody)
        {
            playerBody.gravityScale = 0f;
        }

        /// <summary>The task's object: the bell stands 3.5 units up from the player's start, used from within a unit of it.</summary>
        public static void Apply(Handlers.GameHandlers.TaskHandlers.TaskObjectHandler bell, BoxCollider2D reach)
        {
            bell.transform.position = new Vector3(0f, 3.5f, 0f);
            reach.size = new Vector2(2f, 2f);
        }

        /// <summary>The meeting covers the HUD (its texts, buttons and map): its canvas is drawn over the HUD's.</summary>
        public const int MeetingSortingOrder = 1;
    }
}
