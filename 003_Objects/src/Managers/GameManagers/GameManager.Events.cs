using System;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Photon.Pun;
using Photon.Realtime;

namespace Managers.GameManagers
{
    /// <summary>
    /// The endless-task side of the match: the local player's participant info (with the count of
    /// tasks done), the network event a done task sends to everyone, and the tally of the running
    /// event's completions.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The network event code sent to everyone when a player finishes an endless task.</summary>
        public const byte ENDLESS_TASK_COMPLETE = 150;

        private static PlayableEntityInfo myParticipantInfo;

        /// <summary>The running event's tally of the panels finished for it.</summary>
        public EventInformation eventInformation = new EventInformation();

        /// <summary>
        /// The local player's participant info, kept for the match so the count of tasks done
        /// persists; its id and name follow the local player.
        /// </summary>
        public static PlayableEntityInfo GetMyParticipantInfo()
        {
            myParticipantInfo ??= new PlayableEntityInfo { isLocal = true };

            PlayableEntity local = PlayableEntity.Instance;
            if (local != null)
            {
                myParticipantInfo.playerName = local.Nickname;
                myParticipantInfo.isGhost = local.IsGhost;
            }

            return myParticipantInfo;
        }

        /// <summary>Sends the event code (with its content) to every player in the room, this one included.</summary>
        public static void RaiseEventForAll(byte eventCode, object content = null)
        {
            if (!PhotonNetwork.InRoom) return;
            PhotonNetwork.RaiseEvent(eventCode, content, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
        }

        /// <summary>The tally of the panels finished for the running event.</summary>
        [Serializable]
        public class EventInformation
        {
            /// <summary>How many panels were finished for the event.</summary>
            public int tasksCompleted;

            /// <summary>Raised with the new count when a panel is finished for the event.</summary>
            public event Action<int> OnTaskCompleted;

            /// <summary>A panel was finished for the event.</summary>
            public void TaskCompleted()
            {
                tasksCompleted++;
                OnTaskCompleted?.Invoke(tasksCompleted);
            }
        }
    }
}
