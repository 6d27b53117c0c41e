using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A name label of the terror mode: its renderer is the text itself, and it is coloured with
    /// an outline.
    /// </summary>
    public class TerrorText : TextMeshPro
    {
        public new TMP_Text renderer => this;

        /// <summary>Colours the text and its outline.</summary>
        public void UpdateRendererColor(Color color, Color outline)
        {
            this.color = color;
            outlineColor = outline;
        }

        /// <summary>Colours the text; keepAlpha leaves its transparency as it was.</summary>
        public void SetColor(Color color, bool keepAlpha)
        {
            this.color = keepAlpha ? new Color(color.r, color.g, color.b, this.color.a) : color;
        }

        /// <summary>Fits the label's width to its text.</summary>
        public void SmartResize()
        {
            var rect = rectTransform;
            if (rect != null) rect.sizeDelta = new Vector2(preferredWidth, rect.sizeDelta.y);
        }
    }

    public static class TerrorTextExtensions
    {
        /// <summary>Colours the picture (a picture has no outline of its own).</summary>
        public static void UpdateRendererColor(this Graphic graphic, Color color, Color outline) => graphic.color = color;
    }

    /// <summary>
    /// The entity in the terror mode: the name label over its body, who drags it, and whether it
    /// is stunned by the drag or asleep.
    /// </summary>
    public class TerrorHandler
    {
        private readonly PlayableEntity owner;
        private TerrorText nameText;

        public TerrorHandler(PlayableEntity owner) => this.owner = owner;

        /// <summary>The user id of the player dragging the entity; null while nobody does.</summary>
        public string draggedBy;

        public bool dragStunned;
        public bool sleeping;

        /// <summary>The name shown over the entity's body once it is down.</summary>
        public TerrorText deadNameText
        {
            get
            {
                if (nameText != null) return nameText;
                var label = new GameObject("Dead Name Text");
                label.transform.SetParent(owner.transform, false);
                label.transform.localPosition = Vector3.up;
                return nameText = label.AddComponent<TerrorText>();
            }
        }
    }

    /// <summary>
    /// How an entity moves, as the terror roles read it: where it is, where it looks (x is 0
    /// while the look is free), and the movement forcers stopped.
    /// </summary>
    public class PlayerMovementData
    {
        private readonly PlayableEntity owner;

        public PlayerMovementData(PlayableEntity owner) => this.owner = owner;

        public Vector3 worldLocation => owner.transform.position;

        /// <summary>Where the entity looks: left or right while it moves, free (x 0) while it stands.</summary>
        public Vector2 lookDirection
        {
            get
            {
                bool moving = owner.Rigidbody != null && owner.Rigidbody.velocity.sqrMagnitude > 0.0001f;
                return moving ? new Vector2(owner.IsFacingRight() ? 1f : -1f, 0f) : Vector2.zero;
            }
        }

        public Vector3 lookDirectionV3 => lookDirection;

        /// <summary>The way the entity's body faces.</summary>
        public Vector3 facingDirection => owner.IsFacingRight() ? Vector3.right : Vector3.left;

        /// <summary>The last movement forcer stopped.</summary>
        public string StoppedForcer { get; private set; }

        /// <summary>Whether the entity stands on the ground (it is not carried along by a vent or a drag).</summary>
        public bool IsGrounded() => !owner.InVent && owner.terrorHandler.draggedBy == null;

        /// <summary>Stops the movement forcer of that name: the entity halts.</summary>
        public void StopMovementForcerWithName(string forcer)
        {
            StoppedForcer = forcer;
            if (owner.Rigidbody != null) owner.Rigidbody.velocity = Vector2.zero;
        }
    }

    /// <summary>The entity in the terror mode: its label, its movement, whether it is down or dragged.</summary>
    public abstract partial class PlayableEntity
    {
        private TerrorHandler terror;
        private PlayerMovementData movementData;

        public TerrorHandler terrorHandler => terror ??= new TerrorHandler(this);

        public PlayerMovementData player_data => movementData ??= new PlayerMovementData(this);

        public override string player => UserID;

        public bool dead => IsDead;

        /// <summary>The role the entity holds.</summary>
        public Objects.PlayerRoles.GGDRole MyRole() => PlayerRole;

        public bool isDragged => terrorHandler.draggedBy != null;

        /// <summary>Puts the entity at the position at once (instant or not), facing the look direction.</summary>
        public void SetTargetPosition(Vector3 position, Vector2 lookDirection, bool instant)
        {
            transform.position = position;
            if (lookDirection.x != 0f) FacingRight = lookDirection.x > 0f;
        }

        public void SetCurrentWorldLocation(Vector3 position) => transform.position = position;

        public void SetPlayerPosition(Vector3 position, Vector2 lookDirection) => SetTargetPosition(position, lookDirection, true);
    }
}
