using Prefabs.UI.Task_Panels.Arcade;
using UnityEngine;
using UnityEngine.InputSystem;

namespace SolnoNia
{
    /// <summary>
    /// The panel's own pieces: the stick and its direction, the sounds' sources, the transition
    /// switch, and the ends of the game.
    /// </summary>
    public partial class SolnoNia
    {
        [SerializeField] private AudioSource joystickSource;
        [SerializeField] private AudioSource scoreAndTimerSource;

        /// <summary>The heading the player asks for, None while the stick rests.</summary>
        private EDirection Direction { get; set; } = EDirection.None;

        /// <summary>The on-screen stick the game is played with.</summary>
        private ArcadeJoyStick_IO joystick => arcadeJoystick;

        /// <summary>Whether the panel plays its transition screen (between rounds and on restart).</summary>
        private bool IsTransitionable => useTransitionScreenOnGameRestart;

        private AudioSource JoystickSource => joystickSource != null ? joystickSource : audioSource;

        private AudioSource ScoreAndTimerSource => scoreAndTimerSource != null ? scoreAndTimerSource : audioSource;

        // The system cursor shows only while no gamepad is plugged in.
        private void HandleCursors() => Cursor.visible = Gamepad.current == null;

        // The next maze at once, as Invoke (which calls only methods without parameters) asks for it.
        private void NextLevel() => NextLevel(false);

        // The closing transition is over: the task is done.
        private void TryCompleteTheTask()
        {
            if (!IsClosing()) CompleteAndClose();
        }

        // After a lost round: the same maze again when losing restarts the game, else the task fails.
        private void TryHighFive()
        {
            if (ifLoseRestartTheGame) ReloadLevel();
            else OnTaskCompleted(false);
        }

        private static Vector2 total2dPos(Vector3 _size) => new Vector2(_size.x, _size.y);
    }

    /// <summary>The arcade game's sounds, by role.</summary>
    public static class AudioList
    {
        public static readonly ArcadeSound JoystickMoved = new ArcadeSound("JoystickMoved");
        public static readonly ArcadeSound PacManPoint = new ArcadeSound("PacManPoint");
    }

    /// <summary>One sound of the arcade game, loaded from the game's resources on first play.</summary>
    public class ArcadeSound
    {
        private readonly string name;
        private AudioClip clip;

        public ArcadeSound(string _name) => name = _name;

        public void Play(AudioSource _source)
        {
            clip ??= Resources.Load<AudioClip>("SolnoNia/" + name);
            if (_source != null && clip != null) _source.PlayOneShot(clip);
        }
    }

    /// <summary>The keyboard's part of the game's input.</summary>
    public static class FormInputData
    {
        /// <summary>Escape was pressed this frame (pauses the game).</summary>
        public static bool ActivateEscapeKey => Input.GetKeyDown(KeyCode.Escape);

        /// <summary>A key of the keyboard is held.</summary>
        public static bool ActivateKeyboard => Input.anyKey;
    }
}
