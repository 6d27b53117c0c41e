/*
 * Receives task-farming game-mode events and takes no action for any of them.
 */
using UnityEngine;

public class TaskFarmingEvents : Managers.GameManagers.GameModeEvents<Managers.GameManagers.TaskFarmingManager, ETaskFarmingEvent> {
    public override void OnGameModeEventReceive(ETaskFarmingEvent _ev, object[] _eventData) {
    }
}
