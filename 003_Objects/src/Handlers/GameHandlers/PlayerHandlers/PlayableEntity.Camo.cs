using System.Collections;
using System.Collections.Generic;
using Managers.GameManagers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The states that change how another player is shown to the local player.</summary>
    public enum SpecificIndicatorStateType
    {
        /// <summary>A camouflaged enemy (Tastes Like Chicken) too far from the view's centre: it is not drawn.</summary>
        Hidden_TLC_Camo_Player
    }

    /// <summary>
    /// The transparency of an entity's cloak: every sprite of the entity is drawn with the cloak's
    /// alpha, set at once or faded to.
    /// </summary>
    public class EntityAlphaController
    {
        /// <summary>How long a fade of the cloak takes, in seconds.</summary>
        public const float FADE_DURATION = 0.5f;

        private readonly PlayableEntity entity;

        private Coroutine fade;

        public EntityAlphaController(PlayableEntity entity) => this.entity = entity;

        /// <summary>The cloak's alpha (1 when the entity is drawn in full).</summary>
        public float AlphaCloak { get; private set; } = 1f;

        /// <summary>Sets the cloak's alpha at once, stopping a fade.</summary>
        public void ForceAlphaCloak(float alpha)
        {
            StopFade();
            Apply(Mathf.Clamp01(alpha));
        }

        /// <summary>Fades the cloak's alpha to the value (at once when the entity is inactive).</summary>
        public void SetAlphaCloak(float alpha)
        {
            StopFade();
            alpha = Mathf.Clamp01(alpha);
            if (entity == null || !entity.isActiveAndEnabled)
            {
                Apply(alpha);
                return;
            }
            fade = entity.StartCoroutine(Fade(alpha));
        }

        private IEnumerator Fade(float target)
        {
            float start = AlphaCloak;
            for (float t = 0f; t < FADE_DURATION; t += Time.deltaTime)
            {
                Apply(Mathf.Lerp(start, target, t / FADE_DURATION));
                yield return null;
            }
            Apply(target);
            fade = null;
        }

        private void StopFade()
        {
            if (fade != null && entity != null)
                entity.StopCoroutine(fade);
            fade = null;
        }

        private void Apply(float alpha)
        {
            AlphaCloak = alpha;
            if (entity == null)
                return;
            foreach (SpriteRenderer sprite in entity.GetSpriteRenderers())
            {
                Color color = sprite.color;
                color.a = alpha;
                sprite.color = color;
            }
        }
    }

    /// <summary>
    /// The entity's parts the camouflage (Tastes Like Chicken) uses: the death event of all
    /// entities, the indicator states that hide it, its cloak's alpha and the camo layer of the
    /// local player.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        /// <summary>Raised when any entity dies, after the game manager's own death event.</summary>
        public static event GameManager.OnDeath OnDeathEvent;

        /// <summary>Tells the OnDeathEvent listeners of a death.</summary>
        public static void RaiseDeathEvent(bool isKillerKnown, PlayableEntity killer, PlayableEntity killed) =>
            OnDeathEvent?.Invoke(isKillerKnown, killer, killed);

        private readonly HashSet<SpecificIndicatorStateType> indicatorStates = new HashSet<SpecificIndicatorStateType>();

        /// <summary>The sprites a hiding state turned off, turned on again when the last one is removed.</summary>
        private readonly List<SpriteRenderer> spritesHiddenByState = new List<SpriteRenderer>();

        private EntityAlphaController alphaController;

        private int layerBeforeTLCCamo = -1;

        public EntityAlphaController PlayerAlphaController => alphaController ??= new EntityAlphaController(this);

        public Transform GetTransform() => transform;

        public GameObject GetGameObject() => gameObject;

        /// <summary>The entity's sprites (found in its children when none were gathered).</summary>
        public SpriteRenderer[] GetSpriteRenderers() =>
            AllPlayerSpriteComponentsArray != null && AllPlayerSpriteComponentsArray.Length > 0
                ? AllPlayerSpriteComponentsArray
                : GetComponentsInChildren<SpriteRenderer>(true);

        public bool HasSpecificIndicatorState(SpecificIndicatorStateType state) => indicatorStates.Contains(state);

        /// <summary>Adds the state; false when the entity has it already. A hiding state stops drawing the entity.</summary>
        public bool TryAddSpecificIndicatorState(SpecificIndicatorStateType state)
        {
            if (!indicatorStates.Add(state))
                return false;
            if (indicatorStates.Count == 1)
            {
                foreach (SpriteRenderer sprite in GetSpriteRenderers())
                {
                    if (sprite != null && sprite.enabled)
                    {
                        sprite.enabled = false;
                        spritesHiddenByState.Add(sprite);
                    }
                }
            }
            return true;
        }

        /// <summary>Removes the state; false when the entity did not have it. The entity is drawn again when no state is left.</summary>
        public bool TryRemoveSpecificIndicatorState(SpecificIndicatorStateType state)
        {
            if (!indicatorStates.Remove(state))
                return false;
            if (indicatorStates.Count == 0)
            {
                foreach (SpriteRenderer sprite in spritesHiddenByState)
                {
                    if (sprite != null)
                        sprite.enabled = true;
                }
                spritesHiddenByState.Clear();
            }
            return true;
        }

        /// <summary>Whether the entity is on the camo layer.</summary>
        public bool TLCCamoEnabled { get; private set; }

        /// <summary>
        /// Puts the entity on the camo layer (TLCCamo), or back on its own layer. Nothing changes
        /// when the project has no camo layer.
        /// </summary>
        public void SetEnableTLCCamo(bool enable)
        {
            int camoLayer = ManagementRef.Layers.GameLayers.TLCCamo;
            if (camoLayer < 0 || enable == TLCCamoEnabled)
                return;
            TLCCamoEnabled = enable;
            if (enable)
            {
                layerBeforeTLCCamo = gameObject.layer;
                gameObject.layer = camoLayer;
            }
            else if (layerBeforeTLCCamo >= 0)
            {
                gameObject.layer = layerBeforeTLCCamo;
            }
        }
    }
}
