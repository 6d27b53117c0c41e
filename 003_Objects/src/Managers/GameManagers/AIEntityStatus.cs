/*
 * Freezes or unfreezes a player's avatar for the manager. Each method resolves the player entity
 * by id through LevelRoomManager and asks master.TryGet for its Avatar. It sets the state
 * machine's isFrozen flag only when an avatar is found.
 */
namespace Managers.GameManagers
{
    public partial class AIEntityStatus : AIModule<AIEntityManager>
    {
        public AIEntityStatus(AIEntityManager _master) : base(_master) { }

        public void FreezePlayer(string _targetId)
        {
            var tmp = master.TryGet(LevelRoomManager.Instance.GetPlayerEntity(_targetId), out Avatar _avatar);
            if (tmp && _avatar)
                _avatar.UIStateMachine.isFrozen = true;
        }
        public void UnFreezePlayer(string _targetId)
        {
            var tmp = master.TryGet(LevelRoomManager.Instance.GetPlayerEntity(_targetId), out Avatar _avatar);
            if (tmp && _avatar)
                _avatar.UIStateMachine.isFrozen = false;
        }
    }
}
