/*
 * Lets the local undertaker pick up and carry dead players with a single toggle button.
 * OnDragClick chooses the body to start carrying or ends the current carry. Update then moves the
 * held body to the carrier each frame and restyles its name label. ResetDrag ends a carry and
 * starts a 3-second cooldown. StartDraggingPlayer and StopDraggingPlayer set or clear the body's
 * draggedBy and send the matching drag event. isDragging, currentlyDragging and the inherited
 * drag_cooldown_timer are the state these methods share.
 */
using System;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Handlers.GameHandlers;
using Managers;

namespace Objects.PlayerRoles.TastesLikeChicken
{
    [Preserve]
    [RegisterRole(RoleType.TLCUndertaker)]
    public class TLCUndertaker : TastesLikeChickenRole
    {
        /// <summary>
        /// Seconds the drag button stays locked after each drop; ResetDrag applies it both to the
        /// button and to drag_cooldown_timer.
        /// </summary>
        private const float DRAG_BUTTON_COOLDOWN = 3;
        private UICooldownButton dragButton;


        /// <summary>
        /// True from StartDraggingPlayer until ResetDrag; Update also clears it when the held
        /// entity stops being valid.
        /// </summary>
        public bool isDragging;
        /// <summary>
        /// Entity being carried; null when nothing is held, and Update skips all carrying work
        /// while it is null.
        /// </summary>
        private PlayableEntity currentlyDragging;
        public override string Name => Localization.Instance.GetLocalizedString("TLC_undertaker_name");
        public override string SpotlightText => Localization.Instance.GetLocalizedString("TLC_undertaker_spotlight");
        public override bool HasSpotlightOverride => false;
        public override ESoundSFX IntroSound => default;
        public override int Difficulty => 0;

        public override void CreateRoleButtons()
        {
            base.CreateRoleButtons();
            if (player == Client.Instance.UserId)
            {
                // Placed one slot to the left of the kill button: the x coordinate subtracts a
                // second BUTTON_SIZE plus BUTTON_MARGIN from the kill button's x. Bound to key
                // Alpha2.
                dragButton = CreateButton(ResourceManager.Instance.GetSprite("UI_Task_Farming_Ghost_Drag_Button_Drop"),
                    new Rect(
                        UIRoleController.Instance.buttonParent.rect.width - UIRoleController.BUTTON_EDGE_OFFSET - UIRoleController.BUTTON_SIZE
                        - UIRoleController.BUTTON_SIZE - UIRoleController.BUTTON_MARGIN,
                        UIRoleController.Instance.buttonParent.rect.height - UIRoleController.BUTTON_EDGE_OFFSET - UIRoleController.BUTTON_SIZE,
                        UIRoleController.BUTTON_SIZE,
                        UIRoleController.BUTTON_SIZE),
                    KeyCode.Alpha2, () => OnDragClick());
            }
        }

        public override void Update()
        {
            base.Update();

            if (player == Client.Instance.UserId)
            {
                // The carry is dropped when the held entity has no role or its role's player no
                // longer matches the entity's user id. This happens before any positioning, so a
                // stale body is never moved.
                if (currentlyDragging == null || currentlyDragging.role == null || currentlyDragging.role.player != currentlyDragging.GetUserId())
                {
                    if (isDragging)
                        ResetDrag();
                    return;
                }

                // A fixed offset is turned into the carrier's object space by its look direction
                // and added to its world location, so the body keeps the same place relative to
                // the carrier whichever way it faces.
                Vector3 targetPos = player_data.worldLocation + GGDRole.transformToObjectSpace(player_data.worldLocation, new Vector3(0.08f, 0.4f, -0.4f), player_data.lookDirection);

                // The target position, current world location and player position are all set to
                // the same point each frame.
                currentlyDragging.SetTargetPosition(targetPos, player_data.lookDirection, false);
                currentlyDragging.SetCurrentWorldLocation(targetPos);
                currentlyDragging.SetPlayerPosition(targetPos, player_data.lookDirection);

                string name = Client.Instance.NameForUserId(currentlyDragging.player);
                if (string.IsNullOrWhiteSpace(name))
                    name = Localization.Instance.GetLocalizedString("sys_unknown");

                // The second argument is true when facing left (look x below 0).
                name = RichTextSystem.ConvertTextAndTags(name, player_data.lookDirection.x < 0);
                // A battle-royale printed name, when one exists for the held player, replaces the
                // client name.
                if (UIBattleroyaleModeRoleController.Instance != null && UIBattleroyaleModeRoleController.Instance.customPlayerData != null && UIBattleroyaleModeRoleController.Instance.customPlayerData.ContainsKey(currentlyDragging.player))
                    name = UIBattleroyaleModeRoleController.Instance.customPlayerData[currentlyDragging.player].printedName;

                currentlyDragging.terrorHandler.deadNameText.SetText(name);
                // The sign of the x scale flips with facing: -1 when looking right, 1 otherwise.
                // The size is the first line's right extent times 64, floored at 1. For example,
                // an extent of 0.025 gives 1.6, and 0.01 gives 0.64, which is raised to 1.
                currentlyDragging.terrorHandler.deadNameText.renderer.transform.localScale = new Vector3((player_data.lookDirection.x > 0 ? -1f : 1f) * Mathf.Max(1f, currentlyDragging.terrorHandler.deadNameText.textInfo.lineInfo[0].lineExtents.max.x * 64f), 1f, 1f);
                // White while carrying with the cooldown over. Otherwise blue when the tasks text
                // reads exactly "100%", and red for any other text.
                currentlyDragging.terrorHandler.deadNameText.UpdateRendererColor(isDragging && drag_cooldown_timer <= 0f ? Color.white : (UIController.Instance.tasksCompletedText.text == "100%" ? new Color(0.29411766f, 0.7058824f, 1f, 1f) : new Color(1f, 0.227451f, 0.36078432f, 1f)), currentlyDragging.terrorHandler.deadNameText.outlineColor);

                if (isDragging && drag_cooldown_timer <= 0f)
                {
                    // The lerp factor is 0.8 plus or minus up to 0.1, re-rolled every frame, so
                    // the label flickers between 0.7 and 0.9 of the way from yellow to white.
                    currentlyDragging.terrorHandler.deadNameText.SetColor(Color.Lerp(Color.yellow, Color.white, 0.8f + (UnityEngine.Random.Range(0f, 0.1f) * (UnityEngine.Random.value < 0.5f ? 1f : -1f))), false);
                }
                else
                {
                    currentlyDragging.terrorHandler.deadNameText.SetColor(Color.white, false);
                }

                // A cooldown of 5 seconds or less is shown in precise seconds, a longer one in
                // minutes, and an elapsed one as an empty string.
                if (dragButton != null)
                    dragButton.SetCooldownText(drag_cooldown_timer > 0f ? (drag_cooldown_timer <= 5f ? drag_cooldown_timer.FormatGameSecondsPrecisionWithSeconds() : drag_cooldown_timer.FormatGameSecondsNoPrecisionWithMinutes()) : "");
            }
        }        
        /// <summary>
        /// isDragging is always cleared. The sprite swap, cooldown, stop event and clearing of
        /// currentlyDragging happen only when dragButton exists, which is only for the local
        /// player.
        /// </summary>
        private void ResetDrag()
        {
            isDragging = false;
            if (dragButton != null)
            {
                dragButton.GetDefaultButton().image.sprite = ResourceManager.Instance.GetSprite("UI_Task_Farming_Ghost_Drag_Button_Pickup");

                EntityControllerManager.Instance.StartCooldownOnButton(dragButton.GetDefaultButton(), DRAG_BUTTON_COOLDOWN);
                // The timer is set alongside the manager cooldown because Update and OnDragClick
                // read drag_cooldown_timer directly.
                this.drag_cooldown_timer = DRAG_BUTTON_COOLDOWN;
                // The drag stop is sent whenever a body is currently held.
                if (currentlyDragging != null)
                {
                    StopDraggingPlayer();
                }
                currentlyDragging = null;
            }
        }

        /// <summary>
        /// Toggle handler: a second press while carrying drops the body; a press while the cooldown
        /// is still running does nothing.
        /// </summary>
        private void OnDragClick()
        {
            if (isDragging)
            {
                ResetDrag();
            }
            else if (drag_cooldown_timer <= 0f)
            {
                // The nearest entity is taken up front as the last fallback, used only if neither
                // the territory search nor the stop branch acts.
                EntityControllerBase _entity_to_kill = EntityControllerManager.Instance.ClosestEntity(entity, pressButtonMaxRange);

                bool foundGhost = false;
                bool stoppedDrag = false;
                // The territory search runs only while the undertaker stands in its own territory.
                // It takes the first match across all territories: a dead playable entity, or a
                // body that is not the local user's and whose role is not evil.
                if (this.TLC_territory.PlayerCurrentlyInHisOwnTerritory(this.player_data))
                {
                    string foundDead = null;
                    foreach (var therror in AllTerritories())
                    {
                        var entity_to_kill = therror.TryToFindReviveEntity(this.player_data);
                        if (entity_to_kill != null && (entity_to_kill is PlayableEntity && (entity_to_kill as PlayableEntity).dead
                            || entity_to_kill is DeadBody && (entity_to_kill as DeadBody).player != Client.Instance.UserId && !(entity_to_kill as DeadBody).role.IsEvil))
                        {
                            foundDead = entity_to_kill.player;
                            break;
                        }
                    }

                    if(!string.IsNullOrWhiteSpace(foundDead))
                    {
                        var ent = PlayerManager.Instance.GetEntityByUserID(foundDead);
                        if(ent!= null)
                        {
                            // A body that someone is already dragging is left alone.
                            if (!ent.isDragged)
                            {
                                foundGhost = true;
                                StartDraggingPlayer(ent);
                            }
                        }
                    }
                }

                // With nothing picked up, a press also sends a drag stop when the local entity
                // itself is marked as dragged by the local user and its role is TLCHunter or
                // TLCIdentityThief.
                if (!foundGhost && entity.terrorHandler != null && entity.terrorHandler.draggedBy == Client.Instance.UserId && (entity.MyRole() is TLCHunter || entity.MyRole() is TLCIdentityThief))
                {
                    stoppedDrag = true;
                    StopDraggingPlayer();
                }

                // Fallback: the nearest entity is carried if it is a dead playable entity.
                if(!foundGhost && !stoppedDrag && _entity_to_kill != null && (_entity_to_kill is PlayableEntity) && (_entity_to_kill as PlayableEntity).dead)
                {
                    foundGhost = true;
                    StartDraggingPlayer(_entity_to_kill as PlayableEntity);
                }

                if(foundGhost)
                {
                    // The button shows the drop sprite while a body is held; ResetDrag switches it
                    // back to the pickup sprite.
                    dragButton.GetDefaultButton().image.sprite = ResourceManager.Instance.GetSprite("UI_Task_Farming_Ghost_Drag_Button_Drop");
                }
            }
        }

        /// <summary>
        /// The stop event is sent before draggedBy is cleared on the held body.
        /// </summary>
        public void StopDraggingPlayer()
        {
            CommandConnection(TerrorEventType.DraggedStop, null, null, null);
            currentlyDragging.terrorHandler.draggedBy = null;
        }

        /// <summary>
        /// State is set before the start event is sent, so Update begins carrying this entity on
        /// its next frame.
        /// </summary>
        public void StartDraggingPlayer(PlayableEntity player)
        {
            isDragging = true;
            currentlyDragging = player;
            currentlyDragging.terrorHandler.draggedBy = Client.Instance.UserId;
            CommandConnection(TerrorEventType.DraggedStart, null, null, null);
        }

        /// <summary>
        /// The carry is released before the base death handling runs, so a dead undertaker does not
        /// keep holding a body.
        /// </summary>
        public override void OnDeath(EDeathReason reason)
        {
            this.ResetDrag();
            base.OnDeath(reason);
        }

    }
}
