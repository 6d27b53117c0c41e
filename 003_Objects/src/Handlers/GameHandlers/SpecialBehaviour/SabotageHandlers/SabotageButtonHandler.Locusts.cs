using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    /// <summary>The button as a room sabotage uses it: its room button, its animation, and the running sabotage's time.</summary>
    public partial class SabotageButtonHandler
    {
        [SerializeField] private Button button;

        /// <summary>The button's room part (the room it sabotages).</summary>
        public AnimatedSabotageButton animatedButtonHandler;

        public Animator spriteAnimator;

        /// <summary>The running sabotage's time left on the button (0: ready).</summary>
        public float SabotageDuration { get; private set; }

        /// <summary>The sabotage runs for the time given: the button waits for it.</summary>
        public void SetSabotageDuration(float duration)
        {
            SabotageDuration = duration;
            CheckDuration(duration);
        }

        /// <summary>The button can be pressed again once the sabotage has no time left.</summary>
        public void CheckDuration(float timeLeft)
        {
            SabotageDuration = timeLeft;
            if (button != null)
                button.interactable = timeLeft <= 0f;
        }

        /// <summary>The button is ready again.</summary>
        public void ResetHandler() => CheckDuration(0f);
    }

    /// <summary>A sabotage button's room part: the rooms it sabotages and the room shown.</summary>
    public class AnimatedSabotageButton : MonoBehaviour
    {
        /// <summary>The room the button shows (the last one added).</summary>
        public GameObject room;

        /// <summary>The button takes the room of that name (the scene's object of that name).</summary>
        public void AddRoom(string roomName)
        {
            GameObject found = GameObject.Find(roomName);
            if (found != null)
                room = found;
        }
    }
}
