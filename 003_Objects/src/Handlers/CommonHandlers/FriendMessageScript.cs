using TMPro;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// A message of the friends chat: the sender's goose and name, the text, its entry animation
    /// and the light that blinks on a new message out of view.
    /// </summary>
    public class FriendMessageScript : MonoBehaviour
    {
        public GameObject gooseObject;
        public TMP_Text senderName;
        public TMP_Text messageText;
        public Animator animator;
        public Animation light;
        public GamepadNavHelper gamepadNavHelper;

        /// <summary>The kind of message: 0 a chat message, 1 to 3 the system's kinds.</summary>
        public int type;

        [Header("Buttons")]
        public UnityEngine.UI.Button messageButton;
        public UnityEngine.UI.Button blockButton;
        public UnityEngine.UI.Button reportButton;
        public UnityEngine.UI.Button removeButton;
    }

    /// <summary>A goose of the menus: its colour.</summary>
    public class GooseBase : MonoBehaviour
    {
        public int gooseColor;
    }

    /// <summary>Hiding menu objects without switching them off, and seeing whether a view is on screen.</summary>
    public static class UIObjectExtensions
    {
        /// <summary>Squeezes the object to nothing (it stays active and keeps its layout work).</summary>
        public static void AlwaysCompressObject(this GameObject gameObject) => gameObject.transform.localScale = Vector3.zero;

        /// <summary>Gives the squeezed object its size back.</summary>
        public static void UnhideObject(this GameObject gameObject) => gameObject.transform.localScale = Vector3.one;

        /// <summary>Whether the view is shown: active, and seen by the main camera when there is one.</summary>
        public static bool IsVisibleFromBaseCamera(this UnityEngine.UI.ScrollRect scrollRect)
        {
            if (scrollRect == null || !scrollRect.gameObject.activeInHierarchy)
                return false;
            var camera = Camera.main;
            if (camera == null)
                return true;
            Vector3 viewport = camera.ScreenToViewportPoint(camera.WorldToScreenPoint(scrollRect.transform.position));
            return viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f;
        }
    }
}
