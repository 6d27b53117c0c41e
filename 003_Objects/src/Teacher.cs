using System;
using System.Collections.Generic;
using Objects;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// The classroom's teacher who watches the player's chores: whether a pupil is being disciplined
/// (chores can't be picked up meanwhile), the reactions the player's chores draw, the chores
/// reported to the class's settings, and the classroom's dish panel.
/// </summary>
public partial class Teacher : MonoBehaviour
{
    /// <summary>Set while the teacher disciplines a pupil.</summary>
    public bool BeingDisciplined;

    /// <summary>The class's settings the chores are reported to.</summary>
    public readonly TeacherSettings Settings = new TeacherSettings();

    /// <summary>Raised on every client with the reaction a chore drew (1 slow, 2 instant...).</summary>
    public event Action<int> OnPlayerReaction;

    /// <summary>The dish panel of the teacher's classroom.</summary>
    public CollectDishes CollectDishes => GetComponentInChildren<CollectDishes>(true);

    /// <summary>Sends the player's reaction to every client (locally only outside a room).</summary>
    public void PlayerReactionRpc(int reaction)
    {
        PhotonView view = GetComponent<PhotonView>();
        if (view != null && PhotonNetwork.InRoom)
            view.RPC(nameof(PlayerReaction), RpcTarget.All, reaction);
        else
            PlayerReaction(reaction);
    }

    [PunRPC]
    private void PlayerReaction(int reaction) => OnPlayerReaction?.Invoke(reaction);

    /// <summary>The chores the class was told the player did.</summary>
    public partial class TeacherSettings
    {
        public readonly List<GameTask.TaskTypes> TasksDone = new List<GameTask.TaskTypes>();

        public event Action<GameTask.TaskTypes> OnGameTaskAssigned;

        /// <summary>The player did the chore: it is recorded and announced.</summary>
        public void GameTaskAssigned(GameTask.TaskTypes task)
        {
            TasksDone.Add(task);
            OnGameTaskAssigned?.Invoke(task);
        }
    }
}
