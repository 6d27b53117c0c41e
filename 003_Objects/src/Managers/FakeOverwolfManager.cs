/*
 * Implements every OverwolfManager member as an empty method, so code holding an OverwolfManager
 * can call any lifecycle, info or event method and nothing is sent or stored. The inherited
 * initialized flag is never set here. OnApplicationQuit from the base class still runs on quit,
 * but it only reaches the empty Uninitialize below.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Objects.PlayerRoles;
using System.Collections.Generic;

namespace Managers
{
    public class FakeOverwolfManager : OverwolfManager
    {
        public override void Initialize() { }
        public override void Uninitialize() { }
        public override void SetPlayerInfo() { }
        public override void SetAllPlayersInfo() { }
        public override void SetAllTasksInfo() { }
        public override void SetMatchInfo() { }
        public override void Kill(PlayableEntity player) { }
        public override void Death(PlayableEntity killer) { }
        public override void Sabotage(string sabotageId) { }
        public override void Emergency(PlayableEntity reporter) { }
        public override void Report(PlayableEntity reporter, PlayableEntityInfo victim) { }
        public override void StartGame(GGDRole role, IEnumerable<PlayableEntity> teammates) { }
        public override void EndGame(RoleType winner, string[] awards, bool quit) { }
        public override void MeetingEnd(VoteResults results) { }
        public override void TaskDone(GameTask task) { }
        public override void Achievement(int achievementId, string achievementName) { }
        public override void MaterialDrop(string materialId, int count) { }
        public override void Chat(string senderId, string message) { }
        public override void ButtonPress(string name, object target, string type) { }
        public override void Test() { }
    }
}
