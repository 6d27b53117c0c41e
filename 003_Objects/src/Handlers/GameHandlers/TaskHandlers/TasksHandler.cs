/*
 * Owns the map's task templates and the task instances handed out in the current game. Start
 * gathers the GameTask children into tasksDictionary under a JSON key built from task id and
 * original room name, so it must run before any assignment. AssignPlayerTasks or
 * AssignTasksFowlPlay filter that pool and draw tasks at random, favouring low sort indexes.
 * AssignTask clones each pick and records it for players and the network; AssignPlayerTasksMaster
 * also reconciles tasks that players already hold. assignedTasks and sortedAssignedTasks must
 * change together through AddAssignedTaskToLists and RemoveAssignedTaskFromLists, and the connect,
 * complete and unassign calls look instances up by key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooseGoosePlugin.Engine.AI;
using Assets.CoreScripts;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Managers.GameManagers;
using Newtonsoft.Json;
using Objects;
using Objects.UI;
using UnityEngine;
using Utilities;

namespace Handlers.GameHandlers.TaskHandlers
{
    public partial class TasksHandler : MonoBehaviour
    {
        /// <summary>
        /// A single static flag shared by all tasks. ConnectToTask sets it and DisconnectFromTask
        /// clears it, so disconnecting any one task clears it for every task.
        /// </summary>
        public static bool CanTargetTasks;

        /// <summary>
        /// Filled in Start from active child objects only, since GetComponentsInChildren skips
        /// inactive ones by default.
        /// </summary>
        public GameTask[] tasks;
        /// <summary>
        /// Templates keyed by their JSON database key; the selection code reads from here.
        /// </summary>
        public readonly Dictionary<string, GameTask> tasksDictionary = new();
        /// <summary>
        /// Assigned instances keyed by tasksDatabaseKey. AssignTask adds a key only once, so a
        /// repeated key does not grow the count.
        /// </summary>
        public Dictionary<string, GameTask> assignedTasks = new();

        //this list is sorted with the current task being at position 0
        //this is done to be able to attribute priority to the tasks
        public List<GameTask> sortedAssignedTasks = new();
        public GameObject taskUIPrefab;
        public Transform taskList;

        public int timesReplenished;

        /// <summary>
        /// Resolved lazily from GameplayMapManager.Instance the first time assignment runs.
        /// </summary>
        private GameplayMapManager mapHandler;

        private void Start()
        {
            tasks = transform.GetComponentsInChildren<GameTask>();

            timesReplenished = 0;
            for (var i = 0; i < tasks.Length; i++)
            {
                // Templates start disabled and non-interactable. ConnectToTask turns them on
                // later.
                if (tasks[i].enabled)
                {
                    tasks[i].enabled = false;
                    tasks[i].interactible = false;
                }

                // Two tasks with the same id and original room produce the same key, and
                // Dictionary.Add would then throw.
                tasks[i].tasksDatabaseKey = JsonConvert.SerializeObject(new TaskDatabaseKey(tasks[i].taskId, tasks[i].originalRoom.name));
                tasksDictionary.Add(tasks[i].tasksDatabaseKey, tasks[i]);
            }
        }

        /// <summary>
        /// While the handler is enabled, a despawned bot's tasks are handed back out through
        /// OnAIDespawn.
        /// </summary>
        private void OnEnable()
        {
            InnerNetworkManager.OnAIDespawn += OnAIDespawn;
        }

        private void OnDisable()
        {
            InnerNetworkManager.OnAIDespawn -= OnAIDespawn;
        }

        public void AssignPlayerTasksMaster()
        {
            // && binds tighter than ||, so this keeps living non-bots plus every personality bot,
            // whether alive or not.
            var activePlayers = RoomHandler.Instance.players.FindAll(p => p.IsAlive && p is not AIController || p is AIController { IsPersonality: true });
            List<GameTask> sharedTasks = new();

            QPointsMissionHandler.RemoveMission();
            if (SettingsHandler.Instance.IsLocalGameWithBots())
            {
                // The task count is 30 plus 10 per extra player; for example, 4 players give 60.
                // The two branches differ only in the sabotage configuration passed.
                // AssignPlayerTasks clears the assigned lists first.
                AssignPlayerTasks(((activePlayers.Count - 1) * 10) + 30, ManualSabotageManager.SABOTAGE_ASSIGNMENT);
            }
            else
            {
                AssignPlayerTasks(((activePlayers.Count - 1) * 10) + 30, ManualSabotageManager.NONE);
            }

            GameTask[] currentPlayerTasks = null;
            EntityTaskComponent entityTasksComponent = null;
            // The entities covered are the local player, every bot, and everyone while in the
            // lobby.
            foreach (var player in activePlayers.FindAll(p1 => p1.IsLocalPlayer || GameManager.Instance.IsInLobby() || p1 is AIController))
            {
                if (player is AIController)
                {
                    ((AIController)player).taskHandler.ResetTaskList();
                }

                entityTasksComponent = player.GetComponent<EntityTaskComponent>();
                // Tasks flagged disableOnReplenish are left out of reconciliation.
                currentPlayerTasks = entityTasksComponent.tasks.FindAll(t => !t.disableOnReplenish).ToArray();
                GameTask task;
                for (var index = currentPlayerTasks.Length - 1; index >= 0; index--)
                {
                    task = currentPlayerTasks[index];
                    // The first task seen with a given taskId becomes the shared copy; once-only
                    // tasks are never matched here.
                    var sharedPlayerTask = sharedTasks.FirstOrDefault(t => task.taskId.Equals(t.taskId) && !t.canBeChosenOnce);
                    if (sharedPlayerTask == null)
                    {
                        sharedTasks.Add(task);
                    }
                    else
                    {
                        // The held task is replaced by the shared copy when the player is a
                        // FOWL_PLAY monster that has caught the task's caughtPlayerId. It is also
                        // replaced when the shared copy belongs neither to this player's character
                        // id nor to NO_PLAYER as an alwaysExecute task.
                        var caughtMonster = player.Role == EntityAuthority.FOWL_PLAY &&
                                            Array.Exists(((Monster)player).TaskHandler.currentlyCaughtPlayers,
                                                p => p.PlayerId == task.caughtPlayerId);
                        // If the assigned task isn't for the player, replace with a new one
                        if (caughtMonster || !(sharedPlayerTask.taskPlayerId.Equals(player.PlayerIsParticularCharacterId) || sharedPlayerTask.alwaysExecute && sharedPlayerTask.taskPlayerId.Equals(GlobalGameTask.NO_PLAYER)))
                        {
                            // This continue also skips the sortedAvailableTasks entry added at the
                            // end of the loop body.
                            if (player is AIController {IsPersonality: true})
                            {
                                // A personality bot keeps its own task here and the remaining
                                // tasks and players are still processed.
                                continue;
                            }

                            if (player is not AIController)
                            {
                                var currentDate = NetworkManager.Instance.GetNetworkEntity(player.PlayerIsParticularCharacterId).GetParameter("CurrentDate");
                                // A human keeps their own task when it has a higher sort index and
                                // the shared owner's CurrentDate is not later than theirs. A
                                // missing CurrentDate on the owner counts as now.
                                if (currentPlayerTasks[index].taskSortIndex > sharedPlayerTask.taskSortIndex
                                    && currentDate != null
                                    && ((NetworkManager.Instance.GetNetworkEntity(sharedPlayerTask.taskPlayerId).GetParameter("CurrentDate") as DateTime?) ?? DateTime.Now) <= (DateTime)currentDate)
                                {
                                    continue;
                                }
                            }

                            // The player takes the shared instance and becomes its authority.
                            entityTasksComponent.tasks = entityTasksComponent.tasks.Replace(currentPlayerTasks[index], sharedPlayerTask);
                            sharedPlayerTask.SetPlayerAuthority(player);
                            sharedTasks.Remove(task);
                        }
                    }

                    // Bots record each processed task key, in reverse list order.
                    if (player is AIController)
                    {
                        ((AIController) player).taskHandler.sortedAvailableTasks.Add(task.tasksDatabaseKey);
                    }
                }
            }

            currentPlayerTasks = null;

            AIController aiPlayer;
            List<string> tempTaskList;
            // Second pass: only once-only tasks are handed out, to one randomly chosen bot each.
            foreach (var task in sharedTasks)
            {
                if (!task.canBeChosenOnce)
                {
                    // Repeatable tasks are skipped here; only once-only tasks are handed out.
                    continue;
                }

                tempTaskList = new List<string>();
                for (var i = 0; i < activePlayers.Count; ++i)
                {
                    var player = activePlayers[i];
                    entityTasksComponent = player.GetComponent<EntityTaskComponent>();
                    // Humans always skip this step. Each bot skips it with about a 15% chance; a
                    // skipping bot has its task list reset to every repeatable task, with this
                    // task as its only possible task.
                    if (UnityEngine.Random.value > 0.85f || player is not AIController)
                    {
                        if (player is AIController) {
                            aiPlayer = (AIController)player;
                            aiPlayer.taskHandler.ResetTaskList();

                            aiPlayer.taskHandler.sortedAvailableTasks = new List<string>(tasks.Where(t => !t.canBeChosenOnce).Select(t => t.tasksDatabaseKey));
                            aiPlayer.taskHandler.possibleTasks = new List<string> { task.tasksDatabaseKey };
                        }

                        continue;
                    }

                    tempTaskList.Add(player.PlayerId);
                }

                // No candidate bot means this task goes to nobody.
                if (tempTaskList.Count == 0) continue;
                // Random.Range with int arguments excludes the upper bound, so every index in the
                // list can be chosen.
                var selectedPlayerId = tempTaskList[UnityEngine.Random.Range(0, tempTaskList.Count)];
                var realPlayer = activePlayers.Find(p => p.PlayerId.Equals(selectedPlayerId));
                entityTasksComponent = realPlayer.GetComponent<EntityTaskComponent>();
                // Append returns the new collection, which is why it is assigned back.
                entityTasksComponent.tasks = entityTasksComponent.tasks.Append(task);
                task.SetPlayerAuthority(realPlayer);
            }
        }

        public void AssignPlayerTasks(int number, int sabotageConfiguration)
        {
            // Both lists are emptied before either path runs. AssignTasksFowlPlay relies on this.
            assignedTasks.Clear();
            sortedAssignedTasks.Clear();
            QPointsMissionHandler.RemoveMission();
            if (SettingsHandler.Instance.IsLocalTwistedGame())
            {
                AssignTasksFowlPlay(number);
            }
            else
            {
                var lobbySpecial = LobbyEventsManager.GetEventByType(ELobbyEventType.ApriloryHouse);
                var hauntInHomes = LobbyEventsManager.HasLobbyEvent(ELobbyEventType.ApriloryHouse);
                // Generate a task pool to pick from (this does not take into account tasks that can only be done once per game (shared))
                var tasksList = new List<GameTask>();
                mapHandler ??= GameplayMapManager.Instance;
                foreach (var gameTask in tasks)
                {
                    // A task is filtered out by the selection helper, by the Sabotage category, by
                    // the map's own assignability rule, by a disabled room, or by the haunt event
                    // being active when the task is not a Haunting task. Task "18" has one more
                    // rule: it is skipped when its room has a power issue and either classic
                    // gameplay is set or the blackout event is inactive.
                    if (!Utilities.Utilities.CanTaskBeSelected(gameTask, ManualSabotageManager.MIN_TIMER < SettingsHandler.Instance.GetValue<SabotageOptions>(SettingsType.SabotageOption).sabotageCooldownDuration)) continue;

                    //If the room isn't enabled don't select, or if the task is during a lobby event that is enabled
                    if (gameTask.taskCategory == TaskCategory.Sabotage ||
                        mapHandler is IMapWithTasks map && !map.IsTaskAssignable(gameTask.taskId) ||
                        !mapHandler.GetRoomWithID(gameTask.assignedRoomId).Enabled ||
                        (hauntInHomes && gameTask.taskCategory != TaskCategory.Haunting))
                        continue;

                    //If the task is a black out but the room it awaits is on a blackout or a lobby event... and it should behave normally.
                    if (gameTask.taskId == "18" &&
                        mapHandler.GetRoomWithID(gameTask.assignedRoomId).CurrentPowerIssue !=
                        LightingSystemCategory.NO_POWER_EVENT &&
                        (SettingsHandler.Instance.GetValue<GameplayOptions>(SettingsType.GameplayOption)
                             .gameplayOption == GameplayOptions.GameplayOption.CLASSIC ||
                         !LobbyEventsManager.IsBlackoutEventActive(lobbySpecial))) continue;

                    // If the task can be completed any time, add it twice to the list of tasks
                    tasksList.Add(gameTask);
                    // An alwaysExecute task is added twice, which doubles its chance in the draw
                    // and lets it be drawn twice.
                    if (gameTask.alwaysExecute) tasksList.Add(gameTask);
                }

                // Stable insertion sort by taskSortIndex, ascending. Equal indexes keep their
                // input order; for example, indexes 0, 2, 1 become 0, 1, 2. Only the debug branch
                // below uses the result.
                var tasksToSortByPriority = new List<GameTask>();
                foreach (var task in tasksList)
                {
                    if (tasksToSortByPriority.Count == 0 || tasksToSortByPriority[^1].taskSortIndex <= task.taskSortIndex)
                    {
                        tasksToSortByPriority.Add(task);
                    }

                    else if (tasksToSortByPriority.Count > 0 && tasksToSortByPriority[^1].taskSortIndex > task.taskSortIndex)
                    {
                        // Inserts before the first entry with a strictly greater index.
                        for (var i = 0; i < tasksToSortByPriority.Count; i++)
                        {
                            if (tasksToSortByPriority[i].taskSortIndex <= task.taskSortIndex) continue;

                            tasksToSortByPriority.Insert(i, task);
                            break;
                        }
                    }
                }

                // The debug list starts with one fixed key that must exist in tasksDictionary,
                // followed by the sorted pool.
                if (Utilities.Utilities.DebugTasks())
                {
                    tasksList.Clear();
                    tasksList.Add(tasksDictionary["42+Hallway_Lobby"]);
                    tasksList.AddRange(tasksToSortByPriority);
                }

                GameTask tempTask;
                List<GameTask> taskPool;
                // Add new tasks to all players in game
                var possibleTasks = tasksList.Count;
                for (var j = 0; j < number; j++)
                {
                    Log.LogMessage("Amount of tasks " + j);
                    switch (possibleTasks)
                    {
                        case <= 0:
                            return;
                        // If there are more tasks to give, keep picking until every task has been given out
                        case > 0:
                            // Integer division unlocks higher sort indexes as more tasks are
                            // assigned. For example, with 10 assigned and 5 left, 10 / 5 = 2, so
                            // indexes 0 to 2 can be drawn. If nothing matches, the whole remaining
                            // list is used as the pool.
                            taskPool = tasksList.FindAll(t => t.taskSortIndex <= assignedTasks.Count / possibleTasks);
                            // When no entry has a low enough index, the whole remaining list is
                            // used as the pool.
                            if (taskPool.Count == 0) taskPool = tasksList;
                            tempTask = taskPool[UnityEngine.Random.Range(0, taskPool.Count)];

                            // Remove drops only the first occurrence, so the second copy of a
                            // doubled task stays drawable.
                            tasksList.Remove(tempTask);

                            // If selected task is valid and not in assigned task list, add it
                            if (SettingsHandler.Instance.IsTestEnvironment())
                            {
                                // In the test environment, a repeated key restarts the loop:
                                // number and possibleTasks drop by one, and j = -1 becomes 0 after
                                // continue. The continue also skips the possibleTasks decrement
                                // below. Earlier assignments stay in assignedTasks.
                                if (assignedTasks.ContainsKey(tempTask.tasksDatabaseKey))
                                {
                                    number--;
                                    possibleTasks--;
                                    j = -1;
                                    continue;
                                }
                            }

                            AssignTask(tempTask);

                            break;
                    }

                    // Reached only after a successful pick; the switch's break lands here.
                    possibleTasks--;
                }
            }
        }

        /// <summary>
        /// A simpler pool than the regular path: a task is kept when the selection helper allows it
        /// and its room is enabled. While the blackout event is active, Sabotage and alwaysExecute
        /// tasks are also dropped. Nothing is doubled or sorted, and the draw loop then works
        /// exactly like the one in AssignPlayerTasks.
        /// </summary>
        public void AssignTasksFowlPlay(int number)
        {
            // Generate a task pool to pick from (this does not take into account tasks that can only be done once per game (shared))
            var tasksList = new List<GameTask>();
            // This event is what IsBlackoutEventActive checks below.
            var lobbyEvent = LobbyEventsManager.GetEventByType(ELobbyEventType.MonsterMasher);
            mapHandler ??= GameplayMapManager.Instance;
            foreach (var gameTask in tasks)
            {
                if (!Utilities.Utilities.CanTaskBeSelected(gameTask, ManualSabotageManager.MIN_TIMER < SettingsHandler.Instance.GetValue<SabotageOptions>(SettingsType.SabotageOption).sabotageCooldownDuration)) continue;

                if (mapHandler.GetRoomWithID(gameTask.assignedRoomId).Enabled &&
                    !(LobbyEventsManager.IsBlackoutEventActive(lobbyEvent) &&
                      (gameTask.taskCategory == TaskCategory.Sabotage || gameTask.alwaysExecute)))
                {
                    tasksList.Add(gameTask);
                }
            }

            GameTask tempTask;
            List<GameTask> taskPool;
            // Counts down once per draw. When it reaches 0 the loop returns, even if fewer than
            // number tasks were assigned.
            var possibleTasks = tasksList.Count;
            for (var j = 0; j < number; j++)
            {
                switch (possibleTasks)
                {
                    case <= 0:
                        return;
                    // If there are more tasks to give, keep picking until every task has been given out
                    case > 0:
                        // Integer division: lower sort indexes are drawn first, and higher ones
                        // open up as more tasks are assigned.
                        taskPool = tasksList.FindAll(t => t.taskSortIndex <= assignedTasks.Count / possibleTasks);
                        if (taskPool.Count == 0) taskPool = tasksList;
                        tempTask = taskPool[UnityEngine.Random.Range(0, taskPool.Count)];

                        tasksList.Remove(tempTask);

                        // If selected task is valid and not in assigned task list, add it
                        if (SettingsHandler.Instance.IsTestEnvironment())
                        {
                            // In the test environment, a repeated key restarts the loop: number
                            // and possibleTasks drop by one, j returns to 0, and the decrement
                            // below is skipped.
                            if (assignedTasks.ContainsKey(tempTask.tasksDatabaseKey))
                            {
                                number--;
                                possibleTasks--;
                                j = -1;
                                continue;
                            }
                        }

                        AssignTask(tempTask);

                        break;
                }

                possibleTasks--;
            }
        }

        /// <summary>
        /// A null task is ignored. Otherwise a clone of the task is recorded for each target player
        /// and in the network database, then added to the local lists if its key is new.
        /// </summary>
        public void AssignTask(GameTask task, bool isFakeTask = false)
        {
            if (task == null)
            {
                return;
            }

            // Find all players to assign the task to
            string[] playersToAssignTo;
            // An explicit taskPlayerId limits the task to that one player.
            if (!string.IsNullOrEmpty(task.taskPlayerId))
            {
                playersToAssignTo = new[] { task.taskPlayerId };
            }
            else
            {
                // Assign to all players if the player ID is missing; used for tasks which all players can do (e.g. fishing)
                if (task.alwaysExecute)
                {
                    // alwaysExecute tasks go to the eight fixed IDs A to H.
                    playersToAssignTo = new[] { "A", "B", "C", "D", "E", "F", "G", "H" };
                }
                else
                {
                    // Other tasks without an owner go to the four fixed IDs A to D.
                    playersToAssignTo = new[] { "A", "B", "C", "D" };
                }
            }

            // Only assign the task to the players in the game
            var assignedTask = Instantiate(task, task.transform.position, task.transform.rotation, task.transform.parent);
            // prefabIndex records which template the clone came from, by instance ID.
            assignedTask.prefabIndex = task.GetInstanceID();
            foreach (var playerId in playersToAssignTo)
            {
                // Fake tasks skip the player task lists, but they still get the database entry and
                // enter assignedTasks.
                if (!isFakeTask)
                {
                    RoomHandler.Instance.GetPlayerWithID(playerId).GetComponent<EntityTaskComponent>().tasks.Append(assignedTask);
                    // Only the local player's assignments notify the map, and only when the map
                    // implements IMapWithTasks.
                    if (RoomHandler.Instance.GetPlayerWithID(playerId).IsLocalPlayer) (GameplayMapManager.Instance as IMapWithTasks)?.OnLocalTaskAssign(assignedTask);
                }
                    
                if (SettingsHandler.Instance.GameplayIs(GameplayOptions.GameplayOption.TEST_ENV))
                {
                    Log.Debug($"Adding Task <color=orange>'{assignedTask.name}'</color> to <color=green>Player {playerId}</color>.");
                }

                // One entry per player and sort index, so a later task with the same sort index
                // overwrites the earlier one's id. CompleteTask deletes the same key.
                NetworkManager.Instance.SetEntityDBValue(playerId, $"TaskSelected_{assignedTask.taskSortIndex}", assignedTask.taskId);

            }

            // Add task to dictionary if it's not already there (e.g. custom tasks)
            if (!assignedTasks.ContainsKey(assignedTask.tasksDatabaseKey))
            {
                // Guarded by the key check, because Dictionary.Add would throw on a repeated key.
                AddAssignedTaskToLists(assignedTask);
            }
        }

        /// <summary>
        /// Makes an assigned task usable: it sets the static flag, makes the local player the
        /// task's target through its update action, and enables the task. An unknown id only logs a
        /// warning.
        /// </summary>
        public void ConnectToTask(string id)
        {
            if (assignedTasks.TryGetValue(id, out var value))
            {
                CanTargetTasks = true;
                value.TargetUpdater.AddTargetPredicate(() => { value.TargetUpdater.currentTarget = RoomHandler.Instance.GetLocalPlayer(); });
                value.interactible = true;
                value.enabled = true;
            }
            else
            {
                Log.LogWarning($"Task ID {id} does not exist.");
            }
        }

        /// <summary>
        /// Reverses ConnectToTask. An unknown id only logs a warning.
        /// </summary>
        public void DisconnectFromTask(string id)
        {
            if (assignedTasks.TryGetValue(id, out var value))
            {
                value.TargetUpdater.RemoveTargetPredicate();
                value.interactible = false;
                value.enabled = false;
                CanTargetTasks = false;
            }
            else
            {
                Log.LogWarning($"Task ID {id} does not exist.");
            }
        }

        /// <summary>
        /// remote separates a completion run on this client from one reported by others. Only a
        /// local completion plays audio, commits analytics, and, unless isUnassign, raises
        /// OnComplete, broadcasts the metric and records the interaction. An unassign on the server
        /// refreshes the visuals but keeps the task in the lists. Every other call removes the task
        /// from the lists, and local ones update the CurrentTask net variable, remove the
        /// TaskSelected database entry, and destroy the object after three seconds unless silent.
        /// </summary>
        public void CompleteTask(string id, bool remote, bool silent = false, bool isUnassign = false, bool disableAnim = true)
        {
            var didAssign = assignedTasks.TryGetValue(id, out var value);

            if (didAssign)
            {
                GameManager.Instance.LogicUpdated = true;
                // Call every action corresponding to task completion

                TaskVisualiserUI.Instance.DestroyTaskVisual(value.playerAuthority, value);

                float soundFXDelay = 0;
                if (!remote)
                {
                    if (value.taskCompleteAudio != null)
                    {
                        AudioManager.Instance.Source.PlayOneShot(value.taskCompleteAudio);
                        // The delay equals the clip's length; PlaySFXAfterDelay receives it.
                        soundFXDelay = value.taskCompleteAudio.length;
                    }

                    value.clipped = true;
                    if (AnalyticsInstance.Instance != null)
                    {
                    	AnalyticsInstance.Instance.CommitTask(value.taskName);
                    }
                    if (!isUnassign)
                    {
                        value.OnComplete(disableAnim);

                        NetworkManager.Instance.TransmitAndForgetToAllClients(ServerToClientId.SINGLE_DATA, MessageOrigin.Server, EMetrics.HasTaskPlayerGageIncreased, value.playerAuthority);
                        StartCoroutine(PlaySFXAfterDelay(soundFXDelay, value));
                        // currentTarget must be a Component here; ConnectToTask sets it to the
                        // local player.
                        if (value.TargetUpdater.currentTarget != null)
                        {
                            RoomHandler.Instance.GetLocalPlayer().taskComponent.ReadInteraction(((Component)value.TargetUpdater.currentTarget).gameObject);
                        }
                    }
                }
                else
                {
                    // Remote completions mark the task as being completed before OnComplete runs.
                    value.IsBeingCompleted = true;
                    value.OnComplete(disableAnim);
                }

                if (isUnassign && NetworkManager.Instance && InstanceFinder.NetworkManager && InstanceFinder.NetworkManager.IsServer)
                {
                    NetworkManager.Instance.PlayerEntity.ResetInteractDB();
                    UpdateTaskVisuals();
                }
                else
                {
                    RemoveAssignedTaskFromLists(id);
                    // In a forced minigame, a local completion sends scores instead of refreshing
                    // the visuals.
                    if (GameManager.Instance.isForcingTasks && Utilities.Utilities.IsMinigame() && !remote)
                    {
                        MinigameConductorRemote.Instance.SendCurrentScores(value.id);
                    }
                    else
                    {
                        UpdateTaskVisuals();
                    }

                    if (!remote)
                    {
                        // The net variable is set to the completed task's priority value from
                        // GetTaskPriority.
                        NetworkManager.Instance.ForceUpdateNetVar(value.playerAuthority.PlayerId, "CurrentTask", GetTaskPriority(value));
                        if (!silent) Destroy(value.gameObject, 3);
                        // This removes the entry that AssignTask wrote, but under the local
                        // player's character id.
                        NetworkManager.Instance.DeleteEntityDBValue(RoomHandler.Instance.GetLocalPlayer().PlayerIsParticularCharacterId, $"TaskSelected_{value.taskSortIndex}");
                    }
                }
            }
            else
            {
                // A silent miss only logs a local warning; otherwise every client sees the error.
                if (!silent)
                {
                    Log.LogUIErrorMessageAllClients($"Task ID {id} does not exist.");
                }
                else
                {
                    Log.LogWarning($"Task ID {id} does not exist.");
                }
            }
        }

        /// <summary>
        /// Returns false for an unknown id. Otherwise the task goes through CompleteTask as an
        /// unassign with animation enabled, and any linked kitchen sink scene is reset.
        /// </summary>
        public bool UnAssignTask(string id, bool silent = false)
        {
            if (!assignedTasks.TryGetValue(id, out var value))
            {
                return false;
            }

            var isLocal = value.isLocal;
            // A task that is not local is handled as remote, so no sound, analytics or OnComplete
            // run for it.
            CompleteTask(id, !isLocal, silent, true, false);
            
            // The destroy in CompleteTask is delayed three seconds, so value is still usable here.
            var connectedKitchenSink = value.ConnectedScene?.GetComponentInChildren<KitchenSink>();
            if (connectedKitchenSink)
            {
                value.ConnectedScene.ShouldForceClearBlood = true;
                value.ConnectedScene.TableVariant = value.ConnectedScene.GetComponent<TableInitializer>().tableVariant;
                connectedKitchenSink.ForceSwitchSink(false);
            }
            return true;
        }

        private void AddAssignedTaskToLists(GameTask task)
        {
            // Throws on a repeated key; AssignTask checks for the key first.
            assignedTasks.Add(task.tasksDatabaseKey, task);

            // Task should get added after all other tasks (even if they are necessary to be finished first), so next task should be very last one in the list
            sortedAssignedTasks.Add(task);

            UIHandler.Instance.GameUI.UpdatePlayerTasksList();
        }

        private void RemoveAssignedTaskFromLists(string id)
        {
            // The task and its priority are read before the removal because both look at the lists
            // that the removal changes.
            var task = GetTaskWithID(id);
            var taskPriority = GetTaskPriority(task);
            assignedTasks.Remove(id);

            // Update position on the task bar for the player whose task has just been completed
            if (sortedAssignedTasks.Contains(task))
            {
                sortedAssignedTasks.Remove(task);
            }
            else
            {
                // If the task was not in the sorted list, it is removed from each bot or local
                // player whose CurrentTask value is at most its priority and who has tasks.
                foreach (var player in RoomHandler.Instance.players.FindAll(p => p is AIController || p.IsLocalPlayer))
                {
                    if (taskPriority < NetworkManager.Instance.GetEntityDBValue<int>(player.PlayerId, "CurrentTask") || !player.GetComponent<EntityTaskComponent>().hasTasks)
                    {
                        continue;
                    }

                    player.UpdateTasks(player.GetComponent<EntityTaskComponent>().tasks.Except(new[] { task }).ToArray());
                }
            }

            UIHandler.Instance.GameUI.UpdatePlayerTasksList();
        }

        /// <summary>
        /// Returns a rank from the task's priority level. CRITICAL gives 6, or 5 when the task is
        /// in both the local player's list and sortedAssignedTasks, because Find returns the same
        /// instance and the step difference is 0. POINTLESS gives 5, MODERATE gives 3, and any
        /// other level gives 1.
        /// </summary>
        public int GetTaskPriority(GameTask task)
        {
            var distanceCount = 1;
            switch (task.taskPriority)
            {
                case GameTask.TASK_PRIORITY.CRITICAL:
                    {
                        if (RoomHandler.Instance.GetLocalPlayer().GetComponent<EntityTaskComponent>().tasks.Contains(task))
                        {
                            if (sortedAssignedTasks.Contains(task))
                                distanceCount = Mathf.Abs(task.taskCurrentStepCount - sortedAssignedTasks.Find(t => t == task).taskCurrentStepCount);
                        }

                        distanceCount += 5;
                        break;
                    }

                case GameTask.TASK_PRIORITY.POINTLESS:
                    distanceCount += 4;
                    break;
                case GameTask.TASK_PRIORITY.MODERATE:
                    distanceCount += 2;
                    break;
            }

            return distanceCount;
        }

        private void OnAIDespawn(AIController _despawned, EAIStopReason _stopReason)
        {
            // Each task the despawned bot held is reassigned from its prefab; a null prefab is
            // skipped by AssignTask.
            if (_despawned is not null)
            {
                var tasksComponents = _despawned.GetComponent<EntityTaskComponent>();
                foreach (var t in tasksComponents.tasks)
                {
                    AssignTask(t.prefab);
                }
            }
        }

        private IEnumerator PlaySFXAfterDelay(float soundFXDelay, GameTask finishedTask)
        {
            yield return new WaitForSeconds(soundFXDelay);
        }

        /// <summary>
        /// Shows the first sorted task's image and the assigned count on the local player's task
        /// component. It does nothing when the list is empty.
        /// </summary>
        public void UpdateTaskVisuals()
        {
            // Create visual for first task, there should only ever be 1
            if (sortedAssignedTasks.Count > 0)
            {
                var activeTask = sortedAssignedTasks[0];

                var activeTaskVisual = RoomHandler.Instance.GetLocalPlayer().taskComponent;
                if (activeTaskVisual != null)
                {
                    activeTaskVisual.SetVisualImage(activeTask.taskImage, assignedTasks.Count, false);
                    // The component is moved to sibling index 10 among its parent's children.
                    activeTaskVisual.transform.SetSiblingIndex(10);
                }
            }
        }

        /// <summary>
        /// Returns null for an id that is not assigned.
        /// </summary>
        public GameTask GetTaskWithID(string id)
        {
            // If the task is in the queue, return it
            return !assignedTasks.TryGetValue(id, out var task) ? null : task;
        }
    }
}
