using System.Collections;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.HootAndSeek;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The sniper's scope and shot: the clicks of its two buttons, the coroutines that track the
    /// crosshair and the target under it, and the duck's look.
    /// </summary>
    public partial class Sniper
    {
        /// <summary>How near the crosshair a player must be to be shot.</summary>
        public const float KillRadius = 1f;

        /// <summary>Seconds the scope stays up after a kill before it is put away.</summary>
        public const float UnscopeAfterKillDelay = 15f;

        /// <summary>The cloth the duck wears (its colour's).</summary>
        private int ClothType => Owner != null ? Owner.ColorId : 0;

        /// <summary>Whether the holder's controls are switched off.</summary>
        private bool IsControlDeactivated
        {
            get => Owner is PlayerController controller && !controller.IsInputEnabled;
            set
            {
                if (Owner is PlayerController controller) controller.SetInputDisabled(value);
            }
        }

        private Renderer meshBody => BodyPart("Body");
        private Renderer meshHat => BodyPart("Hat");
        private Renderer meshEyes => BodyPart("Eyes");

        /// <summary>The colour behind the player on the HUD: its own colour.</summary>
        private Color playerBGColor => Objects.PlayerColor.GetColor(ClothType);

        /// <summary>The holder's body part of that name (made, empty, the first time it is missing).</summary>
        private Renderer BodyPart(string part)
        {
            Transform root = Owner != null ? Owner.transform : transform;
            Transform child = root.Find(part);
            if (child == null)
            {
                child = new GameObject(part).transform;
                child.SetParent(root, false);
            }
            var renderer = child.GetComponent<Renderer>();
            return renderer != null ? renderer : child.gameObject.AddComponent<SpriteRenderer>();
        }

        /// <summary>Hides the blood on the holder.</summary>
        private void HideBlood()
        {
            Transform blood = (Owner != null ? Owner.transform : transform).Find("Blood");
            if (blood != null) blood.gameObject.SetActive(false);
        }

        /// <summary>Whether the holder may use the sniper's skill: it is alive.</summary>
        private bool HasRoleToken() => Owner != null && Owner.IsAlive;

        /// <summary>A feedback that plays the animation of the parameter on the layer.</summary>
        private MMFeedback CreateTriggerFeedback(EAnimParam parameter, int layer) =>
            new MMFeedback(() => Animation.PlayFeedbackByMessage(parameter.ToString(), layer));

        /// <summary>The scope button: scopes in (aiming, the crosshair shown), or out when scoping.</summary>
        private void OnScopeClick()
        {
            if (isButtonStateInTransition) return;
            if (IsScoping())
            {
                StopScope();
                return;
            }
            StartScope();
            buttonState = HNSSniper.SniperButtonState.Kill;
            SwitchToState(buttonState);
            OnEnterScopeModeWithCrosshair();
        }

        /// <summary>The shot: the player under the crosshair is killed, and the scope comes down after a while.</summary>
        private void OnSniperKillClick()
        {
            if (!IsScoping() || target == null || Owner == null) return;
            Owner.Player.CmdCheckMurder(target.Player);
            SwitchToState(HNSSniper.SniperButtonState.Scope);
        }

        /// <summary>After a kill, the scope is put away once the delay is over.</summary>
        private IEnumerator C_UnscopingAfterKill()
        {
            yield return new WaitForSeconds(UnscopeAfterKillDelay);
            unscopingAfterKill = false;
            StopScope();
        }

        /// <summary>While scoping, the living player nearest the crosshair (within reach) is the target.</summary>
        private IEnumerator C_CheckForKillTargets()
        {
            while (crosshairTransform != null && IsScoping())
            {
                Vector3 aim = crosshairTransform.position;
                target = PlayableEntity.PlayableEntities.Values
                    .Where(e => e != null && e != Owner && e.IsAlive && Vector2.Distance(e.transform.position, aim) <= KillRadius)
                    .OrderBy(e => Vector2.Distance(e.transform.position, aim))
                    .FirstOrDefault();
                yield return new WaitForSeconds(CST_CROSSHAIR_UPDATE_DELAY);
            }
        }

        /// <summary>The crosshair follows the pointer (in the world), a step every update delay.</summary>
        private IEnumerator C_SendCrosshairPosition()
        {
            while (crosshairTransform != null)
            {
                var camera = Camera.main;
                Vector3 pointer = UI_MenuController.GetMousePosition();
                Vector3 world = camera != null ? camera.ScreenToWorldPoint(pointer) : pointer;
                world.z = crosshairTransform.position.z;
                crosshairTransform.position = Vector3.Lerp(crosshairTransform.position, world, CST_SNIPER_CROSSHAIR_MOVESPEED);
                yield return new WaitForSeconds(CST_CROSSHAIR_UPDATE_DELAY);
            }
        }
    }
}
