/*
 * Finds and checks what the local player can act on. GetCollisionComponent turns a 2D collider
 * into a player, task, room, door or locker component. IsTargetValid then tests that component
 * against a requested type, with extra rules for players and rooms. An instance stores the current
 * target and a single update action; callers install the action with AddTargetPredicate and run it
 * through updateAction to refresh currentTarget. Collision handling stops while the game is
 * paused, while the chat option is on, or while the local entity is dead; validation stops in the
 * main menu or for a non-local tester.
 */
using System;
using System.Linq;
using Handlers.GameHandlers.TaskHandlers;
using Managers.GameManagers;
using Objects;
using Objects.UI;
using Room = Objects.UI.MapRoom;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public class TargetUpdater
    {
        /// <summary>
        /// Holds whatever the installed update action last wrote. IsTargetValid returns null for
        /// rejected targets, so null means there is no valid target.
        /// </summary>
        public object currentTarget;
        /// <summary>
        /// Holds at most one action: a new AddTargetPredicate call overwrites it instead of
        /// chaining.
        /// </summary>
        public Action updateAction;

        public void AddTargetPredicate(Action updateFunction)
        {
            updateAction = updateFunction;
        }

        /// <summary>
        /// Clearing the action leaves currentTarget as it was.
        /// </summary>
        public void RemoveTargetPredicate() => updateAction = null;

        /// <summary>
        /// The tests run in order: pause state, then the chat option, then whether the local entity
        /// is alive.
        /// </summary>
        public static bool LocalPlayerChecks()
        {
            if (GameManager.Instance.pauseState != PauseMenu.PauseState.UNPAUSED) return false;

            if (SettingsHandler.Instance.GetValue<ChatVisibilityOptions>(SettingsType.ChatVisibilityOption).IsChatOn)
            {
                return false;
            }

            return PlayableEntity.Instance.IsAlive;
        }

        /// <summary>
        /// A true result only means the local checks passed and, for Player-tagged colliders, that
        /// the entity was found. target can still be null when no tag or component matches, so
        /// callers must test it. The checks run in sequence and later matches overwrite earlier
        /// ones: a Door or Locker anywhere under the collider wins over a Task or Room tag, and a
        /// Locker wins over a Door.
        /// </summary>
        public static bool GetCollisionComponent(Collider2D collision, out MonoBehaviour target)
        {
            target = null;
            // Valid targets: PlayableEntities, GameTask, Room, Door

            // Do not execute if local PlayableEntities is dead
            if (!LocalPlayerChecks()) return false;

            // Do not execute if the collider object is the local player
            if (collision.name.Contains("PLAYER: " + PlayableEntity.Instance.UserID)) return false;

            if (collision.gameObject.CompareTag("Player"))
            {
                // The collider name is split on spaces and its third word is looked up as the
                // entity key. Player collider names therefore need at least three space-separated
                // words.
                if (PlayableEntity.TryGetEntity(collision.name.Split(' ')[2], out PlayableEntity entity))
                {
                    target = entity;
                }
                else
                {
                    return false;
                }
            }

            if (collision.gameObject.CompareTag("Task"))
            {
                target = collision.gameObject.GetComponentInChildren<TaskObjectHandler>();
            }

            if (collision.gameObject.CompareTag("Room"))
            {
                target = collision.gameObject.GetComponentInChildren<Room>();
            }

            // The Door and Locker lookups run whatever the collider's tag is.
            var doorCheck = collision.gameObject.GetComponentInChildren<Door>();
            if (doorCheck != null)
            {
                target = doorCheck;
            }

            var containerCheck = collision.gameObject.GetComponentInChildren<Locker>();
            if (containerCheck != null)
            {
                target = containerCheck;
            }

            return true;
        }

        /// <summary>
        /// Returns target as T when it passes the check for T, otherwise null. Except for
        /// PlayableEntity, the runtime type must equal T exactly, so subclasses are rejected.
        /// _conditions, when given, must also accept the target, but it is not consulted for
        /// PlayableEntity. Any T outside the listed types yields null.
        /// </summary>
        public static T IsTargetValid<T>(PlayableEntity tester, MonoBehaviour target, bool _takeItSelf = false, bool _useRoomCompatibility = true, Predicate<T> _conditions = null) where T : MonoBehaviour
        {
            // Only the local entity can test targets, and never in the main menu. A null tester
            // also fails the property pattern.
            if (GameManager.Instance.isMainMenu ||
                tester is not { IsLocal: true }) return null;
            if (target == null) return null;

            // Read up front for the room colour rule below.
            var testerTasksComponent = tester.taskComponent;

            //Player colliders have no color as they are allocated on their Transform: Cannot verify for this at run time.
            if (typeof(T) == typeof(PlayableEntity) && target is T)
            {
                // A player counts only if it is alive and listed in the tester's current room.
                var playable = (PlayableEntity)target;
                return tester.Room().PlayersInRoom.Contains(playable) && playable.IsAlive ? playable as T : null;
            }

            if (typeof(T) == typeof(Prop) && target.GetType() == typeof(T) && (_conditions == null || _conditions((T)target)))
                return target as T;


            if (typeof(T) == typeof(LockerGoalkeeper) && target.GetType() == typeof(T) &&
                (_conditions == null || _conditions((T)target)))
            {
                return target as T;
            }

            if (typeof(T) == typeof(GameTask) && target.GetType() == typeof(T) && (_conditions == null || _conditions((T)target)))
            {
                return target as T;
            }

            if (typeof(T) == typeof(GlobalGameTask) && target.GetType() == typeof(T) && (_conditions == null || _conditions((T)target)))
            {
                return target as T;
            }

            if (typeof(T) == typeof(Locker) && target.GetType() == typeof(T) &&
                (_conditions == null || _conditions((T)target)))
            {
                return target as T;
            }

            // Rooms go through _conditions first, then through the colour rule.
            if (typeof(T) == typeof(Room) && target.GetType() == typeof(T))
            {

                // If the tester's selected colour is one of these, every room qualifies.
                var coloursToIgnore = new[] { RoomColours.PURPLE, RoomColours.GREY, RoomColours.NONE };
                var room = target as Room;
                if (_conditions != null && !_conditions((T)target)) return null;
                // The selected colour is ColorOrder at index CandidateSelection. A room passes if
                // it has no colour, if the selected colour is PURPLE, GREY or NONE, or if the
                // room's colour equals the selected one. For example, a tester on PURPLE reaches
                // any room, while a tester on any other colour reaches only uncoloured rooms and
                // rooms of that colour.
                return room.Color == RoomColours.NONE || coloursToIgnore.Contains(testerTasksComponent.ColorOrder[testerTasksComponent.CandidateSelection])
                    ? room as T
                    : room.Color == testerTasksComponent.ColorOrder[testerTasksComponent.CandidateSelection]
                        ? room as T
                        : null;
            }

            if (typeof(T) == typeof(Door) && target.GetType() == typeof(Door) && (_conditions == null || _conditions((T)target)))
            {
                return target as T;
            }

            // Reached when T is unlisted, the runtime type differs, or a condition rejected the
            // target.
            return null;
        }
    }
}
