using System;
using System.Collections.Generic;
using Managers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The parts of a player's body the roles reach into: its sprite, its vision circle.
    /// </summary>
    public class MyPlayerBody
    {
        /// <summary>The vision circle around the player.</summary>
        public class VisionParts
        {
            public GameObject Circle;
        }

        /// <summary>What draws the player's sprite.</summary>
        public class SpriteParts
        {
            public Transform transform;
        }

        private readonly PlayableEntity entity;

        public MyPlayerBody(PlayableEntity entity)
        {
            this.entity = entity;
            var circle = new GameObject("VisionCircle");
            circle.transform.SetParent(new GameObject("Vision").transform, false);
            circle.transform.parent.SetParent(entity.transform, false);
            MyVision = new VisionParts { Circle = circle };
            SpriteHandler = new SpriteParts { transform = entity.transform };
        }

        public Transform transform => entity.transform;

        public VisionParts MyVision { get; }

        public SpriteParts SpriteHandler { get; }

        public SpriteRenderer PlayerSpriteRenderer => entity.GetComponentInChildren<SpriteRenderer>() ?? entity.gameObject.AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// The data of the player's active round: the names of its targets.
    /// </summary>
    public class ActivePlayerData
    {
        public readonly List<string> TargetNames = new List<string>();
    }

    /// <summary>
    /// The entity as the mod's roles see it: its body, whether it moves, its abilities, the
    /// custom data it sends, its name text and outline, the net objects set on it, and its murder.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private MyPlayerBody myPlayerBody;
        private readonly Dictionary<string, object> netObjects = new Dictionary<string, object>();
        private bool canMove = true;

        /// <summary>Raised when the entity is cleaned up (it leaves the match).</summary>
        public event Action OnPlayerCleanup;

        /// <summary>Raised with each piece of custom data the entity sends: key and data.</summary>
        public static event Action<PlayableEntity, string, string> OnCustomData;

        public MyPlayerBody MyPlayerBody => myPlayerBody ??= new MyPlayerBody(this);

        public ActivePlayerData ActivePlayerData { get; } = new ActivePlayerData();

        public PlayerData PlayerData => Data;

        /// <summary>What holds the entity's hat.</summary>
        public GameObject hatHolder => GetComponent<PlayerCosmeticsHandler>() is PlayerCosmeticsHandler cosmetics && cosmetics.hatHolder != null
            ? cosmetics.hatHolder
            : Utilities.ComponentExtensions.GetOrAddComponent<PlayerCosmeticsHandler>(this).hatHolder;

        /// <summary>Where the entity stands.</summary>
        public Vector3 Position => transform.position;

        /// <summary>The entity's networked object data (its id, as the network knows it).</summary>
        public string MyNetworkedObjectData => UserID;

        /// <summary>Whether a player (not an AI) plays the entity.</summary>
        public bool IsPlayer => !(this is AIController);

        /// <summary>Whether the entity has left the match.</summary>
        public bool Disconnected { get; private set; }

        public bool CanMove
        {
            get => canMove && IsAlive;
            set => canMove = value;
        }

        /// <summary>The entity the player aims at.</summary>
        public PlayableEntity Target { get; set; }

        /// <summary>Whether the entity was murdered (its murder was sent).</summary>
        public bool IsMurdered { get; private set; }

        /// <summary>The name text over the entity, the background colour behind it, and whether cupid linked it.</summary>
        public string NameText { get; private set; } = string.Empty;
        public string BackgroundColor { get; private set; }
        public bool LinkedByCupid { get; set; }
        public Func<object, Subtitle> OutlineMarker { get; private set; }

        public void ClearAbilities() => Controller.RemoveAbility(Controller.ActiveAbility);

        /// <summary>Ends the ability in use, if any; false when there was none.</summary>
        public bool TryClearAbilities()
        {
            if (Controller.ActiveAbility == EAbilityType.None) return false;
            ClearAbilities();
            return true;
        }

        /// <summary>Sends the custom data to every client (its roles hear it as a replication).</summary>
        public void RpcSendCustomData(string key, string data)
        {
            OnCustomData?.Invoke(this, key, data);
            var parts = new List<string> { UserID, key };
            parts.AddRange((data ?? string.Empty).Split('|'));
            PlayerManager.Instance.Broadcast(parts.ToArray());
        }

        /// <summary>Sends the target's murder: it is marked murdered, and dies.</summary>
        public void RpcSetMurdered(PlayableEntity target)
        {
            if (target == null) return;
            target.IsMurdered = true;
            target.Data.KillerId = UserID;
            if (!target.IsDead) target.TurnIntoGhost(EDeathReason.Killed);
        }

        public void SetOutline(Color color) => SetOutline(true, color);

        /// <summary>Outlines the entity in the colour (html, such as "#7a7a7a").</summary>
        public void SetOutline(string htmlColor)
        {
            if (ColorUtility.TryParseHtmlString(htmlColor, out Color color)) SetOutline(true, color);
        }

        /// <summary>Outlines the entity in the colour, with the marker made for it (a clear colour takes the outline off).</summary>
        public void SetOutline(Color color, Func<object, Subtitle> marker)
        {
            SetOutline(color.a > 0f, color);
            OutlineMarker = color.a > 0f ? marker : null;
            netObjects["Outline_Color"] = color;
        }

        public void SetNameText(string text)
        {
            NameText = text ?? string.Empty;
            netObjects["_NameText"] = NameText;
        }

        /// <summary>Takes the net object of that key off the entity.</summary>
        public void ClearNetObject(string key) => netObjects.Remove(key);

        public object GetNetObject(string key) => netObjects.TryGetValue(key, out var value) ? value : null;

        /// <summary>The role options are updated for the cause (the role's buttons show what its state allows).</summary>
        public void UpdateRoleOptions(CauseOfActionCommunicator.UpdateOptionsCause cause) => LastRoleOptionsCause = cause;

        /// <summary>Why the role options were last updated; null before they were.</summary>
        public CauseOfActionCommunicator.UpdateOptionsCause? LastRoleOptionsCause { get; private set; }

        public bool HasBeenLinkedByCupid() => LinkedByCupid;

        public void SetBackgroundColor(string htmlColor) => BackgroundColor = htmlColor;

        public void ClearBackgroundColor() => BackgroundColor = null;

        /// <summary>The entity leaves the match.</summary>
        public void Cleanup()
        {
            Disconnected = true;
            OnPlayerCleanup?.Invoke();
        }
    }
}
