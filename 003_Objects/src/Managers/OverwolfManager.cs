/*
 * Declares the methods an event reporter must provide: connecting and disconnecting, storing state
 * snapshots (player, roster, tasks, match) as info, and one method per game event. Derived classes
 * decide what each call does. The base class adds only the shared initialized flag and a quit hook
 * that disconnects.
 */
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Objects.PlayerRoles;

namespace Managers
{
    public abstract partial class OverwolfManager : MonoBehaviour
    {
        /// <summary>
        /// Shared with derived classes; WindowsOverwolfManager sets it true only after a fully
        /// successful Initialize and checks it before each info write and event report.
        /// </summary>
        protected bool initialized;

        public abstract void Initialize();
        public abstract void Uninitialize();

        public abstract void SetPlayerInfo();

        public abstract void SetAllPlayersInfo();

        public abstract void SetAllTasksInfo();

        public abstract void SetMatchInfo();

        public abstract void Kill(PlayableEntity player);
        public abstract void Death(PlayableEntity killer);

        public abstract void Sabotage(string sabotageId);

        public abstract void Emergency(PlayableEntity reporter);

        public abstract void Report(PlayableEntity reporter, PlayableEntityInfo victim);

        public abstract void StartGame(GGDRole role, IEnumerable<PlayableEntity> teammates);
        public abstract void EndGame(RoleType winner, string[] awards, bool quit);

        public abstract void MeetingEnd(VoteResults results);

        public abstract void TaskDone(GameTask task);

        public abstract void Achievement(int achievementId, string achievementName);

        public abstract void MaterialDrop(string materialId, int count);

        public abstract void Chat(string senderId, string message);

        public abstract void ButtonPress(string name, object target, string type);

        public abstract void Test();

        /// <summary>
        /// Unity calls this message on the component when the application quits, so Uninitialize
        /// runs even if nothing else calls it.
        /// </summary>
        public void OnApplicationQuit()
        {
            Uninitialize();
        }
    }
}
