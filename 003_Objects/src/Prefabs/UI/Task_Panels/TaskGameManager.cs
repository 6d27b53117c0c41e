using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// What the station's task panels ask of the game: the gamepad, the task being played and its
    /// timer, the sounds, the messages shown to the player, and the panel the player stands by.
    /// </summary>
    public class TaskGameManager : Singleton<TaskGameManager>
    {
        public bool IsGamepadConnected => Gamepad.current != null;

        public TaskGameTasks TaskManager { get; } = new TaskGameTasks();

        public AudioManager AudioManager => AudioManager.Instance;

        public TaskGameMessages MessageManager { get; } = new TaskGameMessages();

        public TaskGameMiniGames MiniGameHandler { get; } = new TaskGameMiniGames();
    }

    /// <summary>The task being played.</summary>
    public class TaskGameTasks
    {
        public TaskGameTask CurrentTask { get; set; } = new TaskGameTask();
    }

    /// <summary>A task and its time limit in seconds.</summary>
    public class TaskGameTask
    {
        public float taskTimer;
    }

    /// <summary>The messages shown to the player: one at a time, or an icon.</summary>
    public class TaskGameMessages
    {
        public MessageType? Current { get; private set; }

        public Sprite CurrentIcon { get; private set; }

        public event Action<MessageType> OnMessage;
        public event Action<Sprite> OnIcon;

        /// <summary>Shows the message; tells whether it was showing already.</summary>
        public bool Message(MessageType message)
        {
            bool wasShowing = Current == message;
            Current = message;
            if (!wasShowing) OnMessage?.Invoke(message);
            return wasShowing;
        }

        public void DisplaySingleIcon(Sprite icon)
        {
            CurrentIcon = icon;
            OnIcon?.Invoke(icon);
        }
    }

    /// <summary>The panels of the minigames: the open one the player stands by.</summary>
    public class TaskGameMiniGames
    {
        public TaskPanel ClosestTaskPanel
        {
            get
            {
                foreach (TaskPanel panel in UnityEngine.Object.FindObjectsOfType<TaskPanel>())
                    if (panel.isActiveAndEnabled) return panel;
                return null;
            }
        }
    }

    /// <summary>The messages the station shows the player.</summary>
    public enum MessageType
    {
        CalculatingTrajectory
    }

    /// <summary>The task bar's clock: the seconds left for the task.</summary>
    public class TaskBarClock : MonoBehaviour
    {
        [SerializeField] private TMPro.TMP_Text label;

        public int Seconds { get; private set; }

        public void SetTimer(int seconds)
        {
            Seconds = seconds;
            if (label != null) label.text = seconds.ToString();
        }
    }

    /// <summary>A chip of the life-support board: its kind, its place, its item and the place it belongs.</summary>
    public class ChipHandler : MonoBehaviour
    {
        public int ID;
        public int Location;
        public int Solution;
        public GameObject Item;

        /// <summary>A chip put away while its panel is off goes back to its place.</summary>
        public void TryWhenDisabled()
        {
            if (Item != null) Item.SetActive(false);
        }
    }

    /// <summary>A slot of the board, by its place: whether the chip put in it is the right one, shown by its check or cross mark.</summary>
    public class InputPosHandler : MonoBehaviour
    {
        public int Location;

        [SerializeField] private GameObject checkMark;
        [SerializeField] private GameObject crossMark;

        private bool solved;

        /// <summary>A chip was put in: right (check mark) or wrong (cross).</summary>
        public void ShowCheckMark(bool correct)
        {
            solved = correct;
            if (checkMark != null) checkMark.SetActive(correct);
            if (crossMark != null) crossMark.SetActive(!correct);
        }

        /// <summary>Whether the slot holds the right chip.</summary>
        public bool IsSolved() => solved;

        /// <summary>Shows the slot's result when the board is checked.</summary>
        public void CheckSolution()
        {
            if (checkMark != null) checkMark.SetActive(solved);
            if (crossMark != null) crossMark.SetActive(!solved);
        }
    }
}
