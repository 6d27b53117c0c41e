using UnityEngine;

namespace UI.Lobbies
{
    /// <summary>
    /// The lobby hall's screens: the parameter panels, and the part of the hall the player is in.
    /// </summary>
    public class LobbyElementsNavigation : MonoBehaviour
    {
        public enum HallState
        {
            Hall,
            JoiningRoom,
            ProLobby,
            CreationSession
        }

        public static LobbyElementsNavigation instance;

        /// <summary>The part of the hall the player is in.</summary>
        public static HallState State { get; private set; }

        /// <summary>The parameter panels, by number.</summary>
        [SerializeField] private GameObject[] parameterPanels = new GameObject[0];

        /// <summary>How many players the rooms made from here are for.</summary>
        public int recommendationsAmount = 8;

        private void Awake() => instance = this;

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        /// <summary>Shows the parameter panel of the number and hides the others.</summary>
        public void OpenParameters(int panel)
        {
            for (int i = 0; i < parameterPanels.Length; i++)
                parameterPanels[i].SetActive(i == panel);
        }

        public static void EnterJoiningRoom() => State = HallState.JoiningRoom;

        public void EnterProLobby() => State = HallState.ProLobby;

        public void EnterCreationSession() => State = HallState.CreationSession;
    }
}
