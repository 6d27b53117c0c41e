using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Carries the roles' state events between the clients: events sent to one player or to
    /// all, and the events queued to run in order (predetermined).
    /// </summary>
    public class StateMediator : MonoBehaviour
    {
        /// <summary>The events queued to run: their scope, name and arguments.</summary>
        public readonly List<(string scope, string name, List<string> args)> predeterminedEvents = new List<(string, string, List<string>)>();

        /// <summary>Every event handled on this client: to whom (null for all), its name, its data.</summary>
        public readonly List<(string target, string name, string data)> Handled = new List<(string, string, string)>();

        /// <summary>Raised with each event handled: to whom (null for all), its name, its data.</summary>
        public event Action<string, string, string> OnEvent;

        /// <summary>Sends the event to the player of that id.</summary>
        public void RpcToSender(string playerId, string eventName, string data) => Handle(playerId, eventName, data);

        /// <summary>Sends the event (with its data) to everyone in the scope.</summary>
        public void RpcToAll(string scope, string eventName, string data = null) => Handle(null, eventName, data);

        /// <summary>An event for everyone arrived: its scope and its data ("name,arguments...").</summary>
        [PunRPC]
        public void RpcToAllEvents(string scope, string data)
        {
            string name = data != null && data.Contains(",") ? data.Substring(0, data.IndexOf(',')) : data;
            Handle(null, name, data);
        }

        internal void Handle(string target, string eventName, string data)
        {
            Handled.Add((target, eventName, data));
            OnEvent?.Invoke(target, eventName, data);
        }
    }

    /// <summary>
    /// Runs the state events.
    /// </summary>
    public static class StateEvent
    {
        /// <summary>Runs the mediator's queued events in order, and empties the queue.</summary>
        public static void ProcessPredeterminedEvent(StateMediator mediator)
        {
            if (mediator == null) return;
            foreach (var (scope, name, args) in mediator.predeterminedEvents.ToArray())
                mediator.Handle(null, name, string.Join(",", args ?? new List<string>()));
            mediator.predeterminedEvents.Clear();
        }
    }

    /// <summary>
    /// The chat panel: the parent its buttons are put under, and the lines added to it.
    /// </summary>
    public class UIChat : MonoBehaviour
    {
        public Transform pnlParent;

        public readonly List<(string message, string sender)> Lines = new List<(string, string)>();

        private void Awake() => pnlParent ??= transform;

        public void AddChat(string message, string sender) => Lines.Add((message, sender));
    }

    /// <summary>
    /// The game's options screen: its settings' role buttons (the prefabs the roles copy).
    /// </summary>
    public class GameOptionManager : MonoBehaviour
    {
        public class RoleGameSetting
        {
            public UICooldownButton duckButton;
            public UICooldownButton pelicanButton;
        }

        public class GameSettingsUI
        {
            public RoleGameSetting roleGameSetting = new RoleGameSetting();
        }

        public GameSettingsUI UIGameSettings { get; } = new GameSettingsUI();

        private void Awake()
        {
            UIGameSettings.roleGameSetting.duckButton ??= MakeTemplate("DuckButton");
            UIGameSettings.roleGameSetting.pelicanButton ??= MakeTemplate("PelicanButton");
        }

        private UICooldownButton MakeTemplate(string name)
        {
            var button = Handlers.GameHandlers.PlayerHandlers.UIButtonFactory.CreateCooldownButton(name, string.Empty, null);
            button.transform.SetParent(transform, false);
            button.gameObject.SetActive(false);
            return button;
        }
    }

    /// <summary>The game's visual resources (sprites by name, from the resources folder).</summary>
    public static class VisualResourcesManager
    {
        public static Sprite GetSprite(string name) => Resources.Load<Sprite>("Sprites/" + name);
    }

    /// <summary>
    /// How the players may move: an option put on a player (stopped...).
    /// </summary>
    public class MovementOptionManager
    {
        public static MovementOptionManager Instance { get; } = new MovementOptionManager();

        private readonly Dictionary<PlayableEntity, EMovementOption> options = new Dictionary<PlayableEntity, EMovementOption>();

        public void SetMovementOption(EMovementOption option, PlayableEntity player)
        {
            if (player == null) return;
            options[player] = option;
            if (option == EMovementOption.Stop) player.CanMove = false;
        }

        public EMovementOption? GetMovementOption(PlayableEntity player) => player != null && options.TryGetValue(player, out var option) ? option : null;
    }

    /// <summary>The vents' events.</summary>
    public static class VentManager
    {
        public const string VentEvent = "VentEvent";
    }

    /// <summary>
    /// The end of the game: the count of the local player's side (the impostors it knows of).
    /// </summary>
    public class EndGameManager
    {
        public class RoleBody
        {
            public int imposters;
        }

        public static EndGameManager Instance { get; } = new EndGameManager();

        public RoleBody localPlayerRoleBody { get; } = new RoleBody();
    }

    /// <summary>
    /// The classic mode's role rules: the colour each role type is written in.
    /// </summary>
    public static class AURole
    {
        public static bool Started { get; private set; }

        /// <summary>The roles start (their round begins).</summary>
        public static void Start() => Started = true;

        /// <summary>The colour the role type is written in (html).</summary>
        public static string RoleTypeToHtmlColor(RoleType type) => "#" + ColorUtility.ToHtmlStringRGB(type.IsKiller() ? Color.red : Color.white);
    }

    /// <summary>Rich text styles.</summary>
    public static class ColorExtension
    {
        public static string Bold(string text) => "<b>" + text + "</b>";
    }

    /// <summary>
    /// The record of the match's events: the count of each side's roles.
    /// </summary>
    public class EventRecordManager
    {
        public static EventRecordManager Instance { get; } = new EventRecordManager();

        public int ImpostorCount { get; private set; }
        public int CrewCount { get; private set; }
        public readonly List<string> Records = new List<string>();

        /// <summary>A role of the side left (or joined) the count, for the reason given.</summary>
        public void UpdateRoleCount(bool impostor, bool added, string reason, bool isLocal = false)
        {
            int step = added ? 1 : -1;
            if (impostor) ImpostorCount += step;
            else CrewCount += step;
            Records.Add(reason);
        }
    }

    /// <summary>Converts a player who comes near (the clergy's conversion).</summary>
    public class ConvertOnApproach : MonoBehaviour
    {
        public string ConvertedBy { get; private set; }

        /// <summary>The player was converted by the player of that id.</summary>
        public void OnBeingConverted(string converterId) => ConvertedBy = converterId;
    }

    /// <summary>The kill conditions: the local player broke one.</summary>
    public static class EConditionKill
    {
        public static int Violations { get; private set; }

        public static void ConditionViolatedLocalPlayer() => Violations++;
    }
}
