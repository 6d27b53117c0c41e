using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>A set of input maps, and when it is reset.</summary>
    public static class InputMapple
    {
        public enum EType
        {
            ALWAYS,
            ONLY_IF_DEVICE_IS_DISCONNECTED
        }
    }

    /// <summary>An on-screen joystick: it moves the player, or aims.</summary>
    public class VirtualJoystick : MonoBehaviour
    {
        public enum EJoystickMode
        {
            MOVE,
            AIM
        }

        /// <summary>Every joystick on screen.</summary>
        public static readonly List<VirtualJoystick> All = new List<VirtualJoystick>();

        [SerializeField] private EJoystickMode defaultMode = EJoystickMode.MOVE;

        public EJoystickMode Mode { get; private set; }

        private void Awake() => Mode = defaultMode;

        private void OnEnable() => All.Add(this);

        private void OnDisable() => All.Remove(this);

        public void SetMode(EJoystickMode mode) => Mode = mode;

        public void ResetMode() => Mode = defaultMode;
    }

    /// <summary>The room the player is in: the kind of game it plays (a room property, else the normal one).</summary>
    public static class MyRoom
    {
        public const string GAME_TYPE_KEY = "gameType";

        public static EGameType GameType =>
            PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(GAME_TYPE_KEY, out object type) && type is int value
                ? (EGameType)value
                : EGameType.GAME_TYPE_NORMAL;
    }

    /// <summary>The canvas the shooting UI (crosshairs) is laid out on.</summary>
    public class LayoutShootingCanvas : MonoBehaviour
    {
        public Canvas Canvas => GetComponent<Canvas>();
    }

    /// <summary>The layouts of the screen, found in the scene.</summary>
    public static class LM
    {
        private static LayoutShootingCanvas layoutShootingCanvas;

        public static LayoutShootingCanvas LayoutShootingCanvas =>
            layoutShootingCanvas != null ? layoutShootingCanvas : layoutShootingCanvas = Object.FindObjectOfType<LayoutShootingCanvas>();
    }

    /// <summary>The effects a game mode spawns; they go when the mode ends.</summary>
    public static class EffectManager
    {
        private static readonly List<GameObject> effects = new List<GameObject>();

        public static void Register(GameObject effect)
        {
            if (effect != null)
                effects.Add(effect);
        }

        /// <summary>The mode ended: its effects are destroyed, unless they are kept.</summary>
        public static void OnGameModeEnd(bool keepEffects)
        {
            if (keepEffects)
                return;
            foreach (GameObject effect in effects)
                if (effect != null)
                    Object.Destroy(effect);
            effects.Clear();
        }
    }

    /// <summary>The map's tangible things: the hole a minimap circle cuts is made from holeMaterial.</summary>
    public class TangibleManager : Singleton<TangibleManager>
    {
        public GameObject holeMaterial;
    }

    /// <summary>The map's AIs: the object they are made under.</summary>
    public class AI : Singleton<AI>
    {
        [SerializeField] private Transform aiContainer;

        public Transform AIContainer => aiContainer != null ? aiContainer : transform;
    }
}
