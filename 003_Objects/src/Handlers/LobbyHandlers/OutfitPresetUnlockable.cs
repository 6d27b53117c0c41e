/*
 * Holds the UI references for one unlockable in the outfit preset view: its images, a loading
 * animation, a border, a toggle, a highlight and a favourite button with its icon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Handlers;
using Handlers.CommonHandlers.UIHandlers;
using Managers;
using UnityEngine.UI;
using I2.Loc;
using Objects;

namespace Handlers.LobbyHandlers {
    public partial class OutfitPresetUnlockable : MonoBehaviour {
        public UnlockableInfo unlockableInfo;
        public Image unlockableImage;
        public Image noneImage;
        public GameObject loadingAnim;
        public Image border;
        public Toggle toggle;
        public Image highlight;
        [SeparatorAttribute("Favourite Button", true)]
        public Button favouriteButton;
        /// <summary>
        /// SerializeField keeps these private fields editable in the Inspector.
        /// </summary>
        [SerializeField]
        private Image favouriteIcon;
        [SerializeField]
        private UnlockableUIData unlockableUIData;
        /// <summary>
        /// Public but hidden from the Inspector, so its values aren't edited there.
        /// </summary>
        [HideInInspector]
        public float[] offset;
    }
}
