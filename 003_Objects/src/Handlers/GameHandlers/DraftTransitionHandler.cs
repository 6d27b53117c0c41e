/*
 * A Unity component that only declares state for a draft transition. It holds Inspector-assigned
 * references to two TMP texts, player and spectator containers, an audio source and clip, an
 * animator and a DraftPanelHandler, plus private counters, a player-order list, two rect
 * transforms with start and end positions, and float timings.
 */
namespace Handlers.GameHandlers {
    public class DraftTransitionHandler : UnityEngine.MonoBehaviour {
        [UnityEngine.SerializeField]
        private TMPro.TMP_Text numText;
        [UnityEngine.SerializeField]
        private TMPro.TMP_Text nextNumText;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject playerContainer;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject spectatorContainer;
        [UnityEngine.SerializeField]
        private UnityEngine.AudioSource sfx;
        [UnityEngine.SerializeField]
        private UnityEngine.AudioClip incrementClip;
        [UnityEngine.SerializeField]
        private UnityEngine.Animator slotAnimator;
        [UnityEngine.SerializeField]
        private DraftPanelHandler draftPanel;
        private int myPlayer;
        private int maxPlayers;
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        private System.Collections.Generic.List<int> playerOrder;
        private int currentIndex;
        private bool startCountDown;
        private int maxRounds;
        private UnityEngine.RectTransform numRect;
        private UnityEngine.RectTransform nextNumRect;
        /// <summary>
        /// The start and end pairs for both rect transforms default to (0,0) until set.
        /// </summary>
        private UnityEngine.Vector2 numRectStart;
        private UnityEngine.Vector2 numRectEnd;
        private UnityEngine.Vector2 numNextRectStart;
        private UnityEngine.Vector2 numNextRectEnd;
        private float currentRoundTime;
        private float fastRoundTime;
        private float slowRoundTime;
        private float fadeTime;
    }
}
