using Handlers.GameHandlers;
using UnityEngine;
using Utilities;

namespace Objects.PlayerRoles.Classic
{
    public partial class Undertaker
    {
        /// <summary>The range bands of a drag: near the body, and on it (picked up at once).</summary>
        private static readonly int[] targetRanges = { 0, 1 };

        public const string SabotageGeese00071Label = "SABOTAGE_GEESE_00071";
        public const string SabotageGeese00070LocaleLabel = "SABOTAGE_GEESE_00070";
        public const string SabotageGeese00081Label = "SABOTAGE_GEESE_00081";
        public const string RoleUndertakerSkillName = "ROLE_UNDERTAKER_SKILL";

        static Undertaker()
        {
            Locale.SetDefault(SabotageGeese00071Label, "Drag");
            Locale.SetDefault(SabotageGeese00070LocaleLabel, "No body in reach.");
            Locale.SetDefault(SabotageGeese00081Label, "Dragging the body.");
            Locale.SetDefault(RoleUndertakerSkillName, "Dragging");
        }

        /// <summary>Whether the drag warning is up, and whether the drop popup is.</summary>
        public bool DragWarningShown { get; private set; }
        public bool DropPopUpShown { get; private set; }

        /// <summary>Asks the server to start dragging the body.</summary>
        private void CmdStartDrag(GameObject body)
        {
            var bodyHandler = body != null ? body.GetComponent<BodyHandler>() : null;
            if (bodyHandler == null) return;
            if (Player.PlayerController != null) Player.PlayerController.TargetBody = bodyHandler;
            currentlyDragging = bodyHandler;
            Controller.SpawnAbility(EAbilityType.UndertakerDrag, body);
        }

        private void ShowDragWarning()
        {
            DragWarningShown = true;
            DropPopUpShown = false;
        }

        /// <summary>Shows every client the popup of the dropped body.</summary>
        private void RpcShowDropPopUp()
        {
            DragWarningShown = false;
            DropPopUpShown = true;
        }

        /// <summary>Shows (or hides) the body's sprite on every client; the index picks the sprite (-1: all of them).</summary>
        private void RpcToggleBodySprite(int index, GameObject body, bool visible)
        {
            if (body == null) return;
            var renderers = body.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < renderers.Length; i++)
                if (index < 0 || index == i) renderers[i].enabled = visible;
        }

        private void CmdToggleBodySprite(int index, GameObject body, bool visible) => RpcToggleBodySprite(index, body, visible);
    }
}
