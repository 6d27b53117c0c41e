/*
 * Supplies the shared Classic-mode behaviour built around two buttons: a report button for bodies
 * and a mark button that hands a bomb between players. Start creates both buttons hidden and
 * registers drag-and-drop predicates, and in the second AIAccessor callback it starts the
 * per-frame pass-check coroutine. OnStartGame then hooks each button's cooldown timer so that the
 * button greys out while the lobby reports this player in control. A handoff goes from OnMarkClick
 * or a local death into OnBomb, which either passes to a kidnapped player through PassBomb or
 * sends a BatonPass RPC, and then sets a 5 second mark cooldown. The mark button's caption doubles
 * as shared state: HANDOFF PENDING disables the button, and the removal paths and cooldown events
 * write UNAVAILABLE or HANDOFF READY.
 */
using System;
using System.Collections;
using System.Linq;
using APIs.DragAndDrop;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Logger = Utilities.Logger;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    public abstract partial class ClassicRole : GGDRole
    {
        /// <summary>
        /// Created hidden in Start and tinted with the first roleColors entry matching this role;
        /// OnStartGame only hooks its cooldown when it is non-null.
        /// </summary>
        public UIButton reportButton;
        /// <summary>
        /// Bomb handoff button whose txt_electricity caption is read back as state: HANDOFF PENDING
        /// keeps the button disabled, and UNAVAILABLE stops the cooldown callback from restoring
        /// HANDOFF READY.
        /// </summary>
        public UICooldownButton markButton;
        /// <summary>
        /// Coroutine handles assigned only inside the second AIAccessor callback in Start, so they
        /// stay null when that path does not run.
        /// </summary>
        private Coroutine checkForInteractables;
        private Coroutine checkForBomb;
        
        public override string GameType => "Classic";
        public override bool HasSpotlightOverride => false;
        public override bool TranslationNameRequiresTeam => false;
        
        /// <summary>
        /// Called before the first frame update.
        /// </summary>
        public override void Start()
        {
            base.Start();
            
            DragAndDropManager.RegisterAddPredicate(ReportButtonPredicate);
            DragAndDropManager.RegisterAddPredicate(BombTargetPredicate);
            
            // AIAccessor takes two callbacks. The first only logs the AI player's name. The second
            // checks PlayerAccessor and logs an error if that fails, yet still starts both
            // coroutines and keeps their handles.
            AIAccessor(player =>
            {
                Logger.Info("This CLassic role is for AI name: " + player.Name);
                
            },() =>
            {
                if (!PlayerAccessor(out _))
                    Logger.Error("This CLassic role does not work.");

                checkForInteractables = StartCoroutine(CheckForInteractables());
                checkForBomb = StartCoroutine(CheckToPassBomb());
            });

            // The button's gamepad handlers run when a card is added to it or removed from it; the
            // colour lookup takes the first roleColors entry whose roleType equals this role.
            reportButton = UIButtonFactory.CreateButton("Report Button", "Report", OnReportClick);
            reportButton.SetColor(null, Array.Find(GameManager.Instance.roleColors, a => a.roleType == RoleType).color);
            reportButton.gameObject.SetActive(false);
            reportButton.OnAddCard += ShowEmergencyButtonForGamepad;
            reportButton.OnRemoveCard += HideEmergencyButtonForGamepad;

            markButton = UIButtonFactory.CreateCooldownButton("Mark Button", "Bomb", OnMarkClick);
            // The mark button takes whichever Bomber or Kidnapper entry comes first in roleColors,
            // whatever this role's own type is.
            markButton.SetColor(null, Array.Find(GameManager.Instance.roleColors, a => a.roleType == RoleType.Bomber || a.roleType == RoleType.Kidnapper).color);
            markButton.gameObject.SetActive(false);
            markButton.OnAddCard += ShowEmergencyButtonForGamepad;
            markButton.OnRemoveCard += HideEmergencyButtonForGamepad;
            
            // Only non-Kidnapper roles get HANDOFF READY when the cooldown ends; a Kidnapper's
            // caption changes only through the direct writes in OnBomb and TryRemoveMark.
            if (this is not Kidnapper)
                markButton.OnCooldownOver += () => { markButton.txt_electricity.text = "HANDOFF READY"; };
        }

        /// <summary>
        /// Called when the round begins (for the server, immediately).
        /// </summary>
        public override void OnStartGame()
        {
            // Cooldowns (of the buttons Start made: a role whose own Start doesn't call it has none)
            if (reportButton != null && reportButton.Cooldown is Cooldown reportCooldown)
            {
                // Each time the timer invokes this callback, the button is re-evaluated. It is
                // disabled and grey while the lobby reports this player in control, and otherwise
                // enabled in the role colour. A null CurrentLobby makes the comparison false, so
                // the button is then enabled.
                reportCooldown.SubscribeToTimer(0, cooldown =>
                {
                    Button button = reportButton.GetButton();

                    if (Lobby.CurrentLobby?.IsPlayerInControl(PlayerId) == true)
                    {
                        button.interactable = false;
                        button.colors = button.colors.WithHighlighted(Color.grey).WithNormal(Color.grey);
                    }
                    else
                    {
                        button.interactable = true;
                        button.colors = button.colors.WithHighlighted(Color.white).WithNormal(Array.Find(GameManager.Instance.roleColors, a => a.roleType == RoleType).color);
                    }
                });

                // The cooldown starts only after subscribing, so the callback is already attached
                // when the timer begins.
                reportCooldown.StartCooldown();
            }
            
            // Cooldown is read through the UIButton type, so any member of that name hidden on
            // UICooldownButton is bypassed.
            if (markButton != null && ((UIButton)markButton).Cooldown is Cooldown bombCooldown)
            {
                bombCooldown.SubscribeToTimer(0, cooldown =>
                {
                    Button button = markButton.GetButton();

                    // Besides lobby control, a HANDOFF PENDING caption written by OnMarkClick or
                    // OnBomb also keeps the button disabled until the caption changes.
                    if (Lobby.CurrentLobby?.IsPlayerInControl(PlayerId) == true || markButton.txt_electricity.text == "HANDOFF PENDING")
                    {
                        button.interactable = false;
                        button.colors = button.colors.WithHighlighted(Color.grey).WithNormal(Color.grey);
                    }
                    else
                    {
                        button.interactable = true;
                        // When enabled, a Kidnapper shows the Goose colour; any other role shows
                        // white while bombed and the Bomber colour otherwise.
                        button.colors = button.colors.WithHighlighted(Color.white).WithNormal(this is Kidnapper ? Array.Find(GameManager.Instance.roleColors, a=> a.roleType == RoleType.Goose).color : bombed ? Color.white : Array.Find(GameManager.Instance.roleColors, a=> a.roleType == RoleType.Bomber).color);
                    }
                    
                    // For non-Kidnapper roles, the caption becomes HANDOFF READY only if it is
                    // neither pending nor unavailable and the remaining cooldown is zero or less;
                    // every other case writes UNAVAILABLE. For example, a PENDING caption turns
                    // UNAVAILABLE on the next call and then stays so in this callback, leaving the
                    // OnCooldownOver handler from Start to restore HANDOFF READY.
                    if (this is not Kidnapper && markButton.txt_electricity.text != "HANDOFF PENDING" && markButton.txt_electricity.text != "UNAVAILABLE" && cooldown.CooldownTime <= 0f) 
                        markButton.txt_electricity.text = "HANDOFF READY";
                    else if (this is not Kidnapper) 
                        markButton.txt_electricity.text = "UNAVAILABLE";
                });

                bombCooldown.StartCooldown();
            }
        }
        
        /// <summary>
        /// The predicate we'll use for whether cards can be dropped on reportButton.
        /// </summary>
        /// <param name="bodyHandler"> The card to which this predicate will be applied. </param>
        /// <returns> Whether the card can be dropped on reportButton </returns>
        protected bool ReportButtonPredicate(BodyHandler bodyHandler)
        {
            // Only a player body card, with a local player present and outside casual mode, gets
            // any handling. A dead owner requests a vote and restores the report button's colours.
            // Both returns are false, so the card itself is not accepted onto the button.
            if (bodyHandler is PlayerBodyHandler &&
                PlayerAccessor(true, out LocalGameplayPlayer player) &&
                !GameManager.Instance.isCasual)
            {
                PlayerData target = bodyHandler.Owner;

                if (target.dead)
                {
                    VoteHandler.Instance.SetVoteRequested(true);
                    reportButton.GetButton().colors =
                        reportButton.GetButton().colors.WithHighlighted(Color.white).WithNormal(
                            Array.Find(GameManager.Instance.roleColors, a => a.roleType == RoleType).color);
                    
                    // The transportation task is consulted only while it exists and is unfinished;
                    // TryToCancel(true) runs when this player's task data shows ButtonState false.
                    if (MapManager.Instance.ColoredTransportationTask != null && !MapManager.Instance.ColoredTransportationTask.IsTaskDone)
                    {
                        MapManager.Instance.ColoredTransportationTask.GetPlayerTaskData(out PlayerTaskData playerTaskdata);
                        
                        if (!playerTaskdata.ButtonState)
                        {
                            MapManager.Instance.ColoredTransportationTask.TryToCancel(true);
                        }
                    }

                    return false;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Runs when a card is added to either button and does nothing without a gamepad; on any
        /// map other than the two listed, nothing changes.
        /// </summary>
        private void ShowEmergencyButtonForGamepad()
        {
            if (!GameManager.Instance.IsGamepadConnected()) return;

            if (!GameplayManager.Instance.CompletedMyTasks && !GameManager.Instance.isCasual)
            {
                // Make buttons consistent similar to EmergencyRoomA if the player has some tasks left
                // and also to not be able to call a meeting
                switch (SceneTracker.currentMap)
                {
                    case Map.EmergencyRoomA:
                    case Map.TheRoom:
                        markButton.SwapAndShowButton(reportButton);
                        break;
                }
            }
        }

        /// <summary>
        /// The predicate we'll use for whether cards can be dropped on red emergency button.
        /// </summary>
        /// <param name="interactable"> The interactable on which this predicate will be applied. </param>
        /// <returns> Whether cards can be dropped on red emergency button </returns>
        private bool EmergencyButtonPredicate(Interactable interactable)
        {
            // Accepts only the emergency meeting interactable. Before returning true, it cancels
            // the unfinished coloured transportation task if this player's ButtonState is false.
            if (interactable is not EmergencyMeetingInteractable) return false;
            
            if (MapManager.Instance.ColoredTransportationTask != null && !MapManager.Instance.ColoredTransportationTask.IsTaskDone)
            {
                MapManager.Instance.ColoredTransportationTask.GetPlayerTaskData(out PlayerTaskData playerTaskdata);
                        
                if (!playerTaskdata.ButtonState)
                {
                    MapManager.Instance.ColoredTransportationTask.TryToCancel(true);
                }
            }
            
            return true;
        }
        
        private void OnReportClick()
        {
            // The body in reach is reported: the map calls the report meeting after its delay.
            if (BodyToReport() is BodyHandler body && GameplayMapManager.Instance != null)
                GameplayMapManager.Instance.CallReportWithDelay(PlayerId, body.bodyUserId);

            // With a local player, the meeting-button animation runs on this component, the
            // player's card is set to be relieved, and the camera state change runs as a coroutine
            // on PlayManager's instance.
            if (PlayerAccessor(true, out LocalGameplayPlayer player))
            {
                StartCoroutine(AnimationManager.PlayEmergencyMeetingButtonAnimation());
                PlayerAccessor(player =>
                {
                    player.MyCardDisplayer.SetToBeRelieved(true);
                    PlayManager.Instance.StartCoroutine(GameManager.Instance.ChangeCameraState());
                });
            }
        }

        /// <summary>
        /// After the base death handling, a locally controlled role attempts a handoff; OnBomb's
        /// guards decide whether anything is sent, and a touching target blocks it because onTouch
        /// is false.
        /// </summary>
        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            base.OnDeath(deathReason);
            
            if (PlayerIsLocal)
            {
                OnBomb();
            }
        }

        /// <summary>
        /// Hands the held bomb to bombTarget. It returns early while no target is set, while the
        /// two are still touching (save for the pass check's handoff on touch, onTouch), or when
        /// the target already holds a bomb.
        /// </summary>
        public void OnBomb(bool onTouch = false)
        {
            // bombTarget hasn't been decided yet, don't handoff bomb
            if (bombTarget == null) return;
            
            // bombTarget hasn't been completely disabled yet, don't handoff bomb
            if (!onTouch && Physics2D.IsTouching(bombTarget.myInteractable, myInteractable)) return;
            
            // your bomb has been handed off to another player, don't handoff bomb
            if (bombTarget.bombed) return;
            
            // sync with player at cage
            if (this is Kidnapper && KidnappedMarker.instance.TryGetKidnappedPlayerEntity(out PlayableEntity entity))
            {
                // For a Kidnapper with a kidnapped entity found, the caption becomes HANDOFF
                // PENDING, which disables the mark button. The bomb is then hidden here, and
                // PassBomb sets the kidnapped entity as the target and sends the RPC itself.
                markButton.txt_electricity.text = "HANDOFF PENDING";
                
                bomb.SetActive(false);
                PassBomb(entity);
            }
            else
            {
                // In every other case, the handoff is announced with a BatonPass RPC carrying
                // bombTarget's PlayerId.
                Start<PlayerRpcHandler>(g => g.SendRpc(PlayerId, OWRpcType.Gg, new object[]
                {
                    "BatonPass", false, bombTarget.PlayerId
                }));
            }

            // Any call that gets past the early returns, on either path, puts the mark button on a
            // 5 second cooldown.
            SetMarkButtonCooldown(5f);
        }

        /// <summary>
        /// Loops once per frame for as long as the coroutine runs. With a target, contact hands the
        /// bomb over through OnBomb(true), which skips the touching guard. Without a target, it
        /// watches for a bombed Kidnapper touching this card.
        /// </summary>
        private IEnumerator CheckToPassBomb()
        {
            while (true)
            {
                // Unity's bool conversion treats a destroyed target as absent.
                if (bombTarget)
                {
                    if (Physics2D.IsTouching(bombTarget.myInteractable, myInteractable))
                    {
                        OnBomb(true);
                    }
                    else if (Vector3.Distance(bombTarget.myInteractable.transform.position,
                                 myInteractable.transform.position) > 0.5f)
                    {
                        // When the target is more than 0.5 units away, it is sent to a point
                        // lerped toward this card's drag position by 1.5 × deltaTime. At deltaTime
                        // 0.02 that is 3% of the gap per frame; Vector3.Lerp clamps the factor at
                        // 1, so at deltaTime 0.667 or more the target goes straight to the drag
                        // position. An AIControllerDummy is added to the target if it has none.
                        if (gameObject.HasComponent<DragAndDropDraggable>(out var component))
                        {
                            var dragTarget = component.transform.position;
                            bombTarget.GetOrAddComponent<AIControllerDummy>().StartMoveToPosition(
                                Vector3.Lerp(bombTarget.transform.position, dragTarget, 1.5f * Time.deltaTime));
                        }
                    }
                }
                else
                {
                    // The Kidnapper instance must exist, its PlayableEntity must be live and
                    // bombed, and it must touch this card.
                    if (Kidnapper.instance != null && Kidnapper.instance.HasComponent<PlayableEntity>(
                            out PlayableEntity entity) && entity && entity.bombed &&
                        Physics2D.IsTouching(entity.myInteractable, myInteractable))
                    {
                        // If the entity holds the Kidnapper role, the loop waits frame by frame
                        // until bombTarget is set, then shows the bomb here and gives the
                        // Kidnapper a 5 second bomb cooldown.
                        if (entity.TryGetRole(out Kidnapper kidnapper))
                        {
                            while (!bombTarget) yield return new WaitForEndOfFrame();

                            bomb.SetActive(true);
                            kidnapper.SetBombCooldown(5f);
                        }
                    }
                }

                yield return null;
            }
        }
        
        /// <summary>
        /// The predicate we'll use for whether a bomb card can be dropped on a card.
        /// </summary>
        /// <param name="target"> The target card to which this predicate will be applied. </param>
        /// <returns> Whether cards can be dropped on target </returns>
        protected bool BombTargetPredicate(PlayableEntity target)
        {
            // Checked in order: a missing target, a target already bombed, a Celebrity, or any
            // target while syncing is refused; a target in contact is accepted.
            if (target)
            {
                if (target.bombed || target.TryGetRole(out Celebrity celebrity)) return false;
                    
                if (syncing) return false;
                    
                if (Physics2D.IsTouching(myInteractable, target.myInteractable))
                    return true;
                
                // A target not in contact is accepted only when the transportation task is done,
                // the gap exceeds transportDistance, and a transport moving it is stopped. An idle
                // AI target carried by AITaskTransportPlayer has that task interrupted. A human
                // target that is the local CurrentTransportation has its transporter dropped from
                // the dragging list and local transport stopped. Anything else is refused.
                if (MapManager.Instance.ColoredTransportationTask.IsTaskDone && Physics2D.Distance(myInteractable, target.myInteractable).distance > MapManager.Instance.ColoredTransportationTask.transportDistance)
                {
                    PlayerData data = target.Owner;
                    // stop any AI currently transporting card the player is stacking on
                    if (data.isAI)
                    {
                        if (!target.IsMoving && target.CurrentTransporter is AITaskTransportPlayer task)
                        {
                            AIManager.InterruptTransportationTask(target, task);
                            return true;
                        }
                    }
                    else
                    {
                        // stop the local transportation of the target
                        if (MapManager.Instance.ColoredTransportationTask.CurrentTransportation == target)
                        {
                            MapManager.Instance.ColoredTransportationTask.PlayersWhoAreCurrentlyDragging.Remove(MapManager.Instance.ColoredTransportationTask.CurrentTransporter);
                            MapManager.Instance.ColoredTransportationTask.CallStopLocalTransportation();
                                
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// The parameter shadows the field, so this.bombTarget is the field being assigned.
        /// </summary>
        private void PassBomb(PlayableEntity bombTarget)
        {
            this.bombTarget = bombTarget;
            
            // Only a Kidnapper sends the BatonPass RPC here; other roles send it from OnBomb.
            if (this is Kidnapper)
            {
                Start<PlayerRpcHandler>(g => g.SendRpc(PlayerId, OWRpcType.Gg, new object[]
                {
                    "BatonPass", false, bombTarget.PlayerId
                }));
            }
            
            // The bomb object is shown only on the client whose local player is the new target.
            if (LocalGameplayPlayer.Instance.PlayerId == bombTarget.PlayerId)
            {
                bomb.SetActive(true);
            }

            // After cancelling the current task, an enabled drag component is set to drop
            // automatically, and highlighting is cleared through TouchableEntityPiece if present,
            // otherwise through the transport.
            TaskHandler.TryCancelCurrentTask(true);

            if (HasComponent<DragAndDropDraggable>(out var dragComponent) && dragComponent.enabled)
            {
                dragComponent.ShouldAutomaticallyDrop = true;
            }

            if (HasComponent<TouchableEntityPiece>(out var piece))
            {
                piece.Highlight(false);
            }
            else if (Transports(out var transport))
            {
                transport.ResetHighlight();
            }
        }
        
        /// <summary>
        /// Nothing happens without targetOfBomb.
        /// </summary>
        public void OnMark()
        {
            if (targetOfBomb == null) return;
            
            // For a Kidnapper with a local player, the target's draggable highlight is removed;
            // GetComponent expects the target to carry a DragAndDropDraggable.
            if (this is Kidnapper && PlayerAccessor(out LocalGameplayPlayer player))
            {
                if (targetOfBomb != null) targetOfBomb.GetComponent<DragAndDropDraggable>().OnRemoveHighlight();
                
            }

            // A Bomber or Kidnapper target loses its bombed flag. If its combust timer is armed,
            // the pending Invoke is cancelled and its bomb hidden. Any other target is only
            // removed from markedPlayers.
            if (targetOfBomb.TryGetRole(out Bomber bomber))
            {
                bomber.bombed = false;

                if (bomber.boomOnCombust)
                {
                    bomber.CancelInvoke(nameof(Bomber.Invoke_Boom));
                    bomber.boomOnCombust = false;
                    // disable bomb only after invoke as we don't need to rpc another time when shadow blows up
                    bomber.bomb.SetActive(false);
                }
            }
            else if (targetOfBomb.TryGetRole(out Kidnapper kidnapper))
            {
                kidnapper.bombed = false;

                if (kidnapper.boomOnCombust)
                {
                    kidnapper.CancelInvoke(nameof(Kidnapper.Invoke_Explode));
                    kidnapper.boomOnCombust = false;
                    // disable bomb only after invoke as we don't need to rpc another time when shadow blows up
                    kidnapper.bomb.SetActive(false);
                }
            }
            else
            {
                markedPlayers.Remove(targetOfBomb);
            }
            
            // bombTarget is cleared for every target role. Any AIControllerDummy on the target is
            // destroyed inside AIAccessor's callback before Unmark runs.
            bombTarget = null;

            if (targetOfBomb.HasComponent<AIControllerDummy>(out var AIController))
            {
                AIAccessor(player =>
                {
                    DestroyImmediate(AIController);
                });
            }
            
            targetOfBomb.Unmark();
        }

        /// <summary>
        /// With a local player, TryRemoveMark runs first and its effects apply on both branches,
        /// and the targetee alert is hidden on both. Only when it succeeds and PlayerIsTargeteer
        /// holds is the local role also removed from dogIsAfterMe and activeDog.
        /// </summary>
        public void OnUnmark() //Call on targeteers and only the targeteers
        {
            if (PlayerAccessor(true, out LocalGameplayPlayer player))
            {
                if (!TryRemoveMark(true) || !PlayerIsTargeteer)
                {
                    LayoutView.Instance.targeteeAlert.SetVisibility(false);
                }
                else
                {
                    LayoutView.Instance.targeteeAlert.SetVisibility(false);
                    dogIsAfterMe.Remove(player.MyRole);
                    activeDog.Remove(player.MyRole);
                    LayoutView.Instance.targeteeAlert.SetVisibility(false);
                }
            }
        }

        /// <summary>
        /// The handoff is tried first, and the following runs even if OnBomb returned early. When
        /// NetworkAccessor(true) holds, the caption becomes HANDOFF PENDING, the material is
        /// cleared and the cool overlay enabled, so the cooldown callback keeps the button
        /// disabled.
        /// </summary>
        private void OnMarkClick()
        {
            OnBomb();
            
            if (NetworkAccessor(true))
            {
                markButton.txt_electricity.text = "HANDOFF PENDING";
                markButton.GetComponent<Image>().material = null;
                markButton.cool.enabled = true;
            }
        }
        
        /// <summary>
        /// The body is empty, so a meeting start does nothing at this level.
        /// </summary>
        public override void OnMeetingStart(string reporter)
        {
            
        }

        /// <summary>
        /// Returns false without a local player. Otherwise it reverts targetOfBomb's card. Unless
        /// forceBombTextRemoval is set, it then rearms the mark button, moves the bomb to a Bomber
        /// bombTarget, clears bombTarget and adjusts the corpse count. Finally it sets the local
        /// HUD's mark button to Unavailable and returns true.
        /// </summary>
        private bool TryRemoveBomb(bool forceBombTextRemoval = false)
        {
            if (PlayerAccessor(true, out LocalGameplayPlayer player))
            {
                Kidnapper kidnapper = this as Kidnapper;

                // switch card from target of bomb back to normal
                if (targetOfBomb)
                {
                    // only do this if target of bomb wasn't a role because those have special things that need to happen first
                    if (!localTargetOfBombGotRole)
                    {
                        // begin normal player
                        if (targetOfBomb.GameplayPlayer != null)
                        {
                            // A human target's HUD mark button is set to CanBomb, its bombedText
                            // is hidden, and its Bomb Timer entry is removed from the matching
                            // timing display. IsEntireCrewOrKidnapperTarget receives this role
                            // cast to Kidnapper, which is null for other roles.
                            if (targetOfBomb.GameplayPlayer.hudCanvas != null)
                                targetOfBomb.GameplayPlayer.hudCanvas.SetMarkButton(MarkButtonState.CanBomb);

                            LayoutView.Instance.GetCardUIFromID(targetOfBomb.PlayerId, out CardUI cardUI);
                            {
                                if (cardUI.textCanvases.TryGetValue("bombedText", out TextCanvas value))
                                    value.SetVisibility(false);
                                const string name = "Bomb Timer";
                                ReadyUIManager.Instance.TryRemove(name,
                                    IsEntireCrewOrKidnapperTarget(kidnapper) ? TimingDisplay.Kidnapper : TimingDisplay.GenericTiming
                                );
                            }
                        }
                        // end normal player

                        // begin bot
                        else if (targetOfBomb.HasComponent<AIControllerDummy>(out var component))
                        {
                            // A bot whose AIControllerDummy targets this role goes back to
                            // contemplating.
                            if (targetOfBomb.GetComponent<AIControllerDummy>().target == this) component.StartContemplating();
                        }
                        // end bot
                    }
                    else
                    {
                        // A target that received a role clears its bomb through RemoveNullRoleBomb
                        // instead.
                        targetOfBomb.RemoveNullRoleBomb();
                    }
                }

                // everything in this bracket is done on card losing bomb, but not when something else happens besides that
                if (!forceBombTextRemoval)
                {
                    // bomber is null when there is no bombTarget or it has no Bomber component, so
                    // both branches below then skip the transfer.
                    Bomber bomber = bombTarget?.GetComponent<Bomber>();

                    // disarm bomb cooldown
                    markButton.SetTimer(15);
                    markButton.GetComponent<Image>().material = null;
                    markButton.cool.enabled = false;
                    markButton.distance = 18;

                    // begin kidnapper
                    if (kidnapper)
                    {
                        // give bomb to kidnap target (or kidnapped player / kidnap bomber target)
                        if (bomber)
                        {
                            // Under a Kidnapper, the Bomber is flagged bombed without its bomb
                            // being shown, and a modded Bomber also has its combust timer disarmed
                            // and its bomb hidden.
                            bomber.bombed = true;

                            if (bomber.IsModded)
                            {
                                bomber.boomOnCombust = false;
                                bomber.CancelInvoke(nameof(Bomber.Invoke_Boom));
                                bomber.bomb.SetActive(false);
                            }
                        }
                        // end kidnapper
                    }
                    else
                    {
                        // give bomb to bomb target
                        if (bomber)
                        {
                            // For other roles, the Bomber is flagged bombed with its bomb shown,
                            // and a modded Bomber has its combust timer disarmed while the bomb
                            // stays visible.
                            bomber.bombed = true;
                            bomber.bomb.SetActive(true);

                            if (bomber.IsModded)
                            {
                                bomber.boomOnCombust = false;
                                bomber.CancelInvoke(nameof(Bomber.Invoke_Boom));
                            }
                        }
                    }

                    // make manual bomb transfer have a cooldown like the on auto transfer has
                    if (this is not Kidnapper) markButton.StartCooldown();

                    // remove bomb target
                    bombTarget = null;

                    // send rpc if corpse are to be uncounted (always when local player is dead and otherwise when the Hiatus corpse count modifier is not selected)
                    if (player.Data.dead || !GameManager.Instance.IsModded ||
                        !player.MyRole.MyModifiers.Contains(Modifier.Hiatus))
                    {
                        // A game that is not modded also takes the RPC path; only a living modded
                        // player with Hiatus queues bodies locally through CorpseCollector.
                        Start<PlayerRpcHandler>(g => g.SendGlobalRpc(OWRpcType.Gg, new object[]
                        {
                            "Ressurect", false, -1 // -1 specify that this is an decrement and not a hard set to zero
                        }));
                    }
                    else
                    {
                        CorpseCollector.Instance.QueueBodiesToRemove();
                    }

                    // display target disappeard when kidnapper bomb has been removed
                    if (targetOfBomb != null && !targetOfBomb.HasComponent<AIControllerDummy>() &&
                        targetOfBomb.GameplayPlayer != null)
                    {
                        // translatable
                        const string key = "KidnapTargetDisappeared";
                        // Shown only for a human target without an AIControllerDummy; the literal
                        // is the fallback when the translation key is not found.
                        const string value = "Target disappeared";
                        TranslationController.Instance.TryFindText(key, out string translatedText, value);
                        TaskAlert.Instance.TryShow("kidnapTargetDisappeared", translatedText);
                    }

                    // The caption ends as UNAVAILABLE, which the OnStartGame cooldown callback
                    // then keeps.
                    markButton.txt_electricity.text = "UNAVAILABLE";
                }

                // device ready
                if (player.hudCanvas != null)
                    player.hudCanvas.SetMarkButton(MarkButtonState.Unavailable);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false without a local player. A Kidnapper clears its mark on the server, blanks
        /// both cards' texts, clears targetOfBomb and resets its button. Any other role reverts
        /// targetOfBomb's card but leaves targetOfBomb set.
        /// </summary>
        private bool TryRemoveMark(bool forceBombTextRemoval = false)
        {
            if (PlayerAccessor(true, out LocalGameplayPlayer player))
            {
                if (this is Kidnapper)
                {
                    Kidnapper kidnapper = this as Kidnapper;
                    
                    // The server calls and card lookups read targetOfBomb.PlayerId, so they must
                    // run before it is set to null below; the textCanvases indexers require the
                    // targetMarked and bombedText keys to exist.
                    LocalGameplayPlayer.Instance.MyRole.TryGetExtension<TargeteeMarker>().ServerUnmark(PlayerId, targetOfBomb.PlayerId);
                    LocalGameplayPlayer.Instance.MyRole.TryGetExtension<KidnappedMarker>().ServerRemove(PlayerId);

                    LayoutView.Instance.GetCardUIFromID(targetOfBomb.PlayerId, out CardUI targetBlankCard);
                    LayoutView.Instance.GetCardUIFromID(kidnapper.PlayerId, out CardUI blankCard);

                    blankCard.textCanvases["targetMarked"].SetText("");
                    targetBlankCard.textCanvases["bombedText"].SetText("");

                    targetOfBomb = null;
                    player.hudCanvas.DisableTimer();
                    markButton.txt_electricity.text = "UNAVAILABLE";
                    markButton.StartCooldown();

                    // The spotlight is removed only while the Kidnapper spotlight scene is found.
                    if (SceneHandler.GetScene(SceneNames.Kidnapper_Spotlight_Scene, out var scene))
                    {
                        Kidnapping.RemoveSpotlight(kidnapper);
                    }

                    return true;
                }
                // switch card from target of bomb back to normal
                if (targetOfBomb)
                {
                    // remove hunter mark
                    if (markedPlayers.Contains(targetOfBomb))
                        markedPlayers.Remove(targetOfBomb);

                    // begin normal player
                    if (targetOfBomb.GameplayPlayer != null)
                    {
                        // A human target's HUD mark button becomes Unavailable here, where
                        // TryRemoveBomb sets CanBomb; its bombedText is hidden and its Bomb Timer
                        // entry removed.
                        if (targetOfBomb.GameplayPlayer.hudCanvas != null)
                            targetOfBomb.GameplayPlayer.hudCanvas.SetMarkButton(MarkButtonState.Unavailable);

                        LayoutView.Instance.GetCardUIFromID(targetOfBomb.PlayerId, out CardUI cardUI);
                        {
                            if (cardUI.textCanvases.TryGetValue("bombedText", out TextCanvas value))
                                value.SetVisibility(false);

                            const string name = "Bomb Timer";
                            ReadyUIManager.Instance.TryRemove(name,
                                IsEntireCrewOrKidnapperTarget() ? TimingDisplay.Kidnapper : TimingDisplay.GenericTiming
                            );
                        }
                    }
                    // end normal player

                    // begin bot
                    else if (targetOfBomb.HasComponent<AIControllerDummy>(out var component))
                    {
                        // A bot chasing this role goes back to contemplating.
                        if (targetOfBomb.GetComponent<AIControllerDummy>().target == this) component.StartContemplating();
                    }
                    // end bot
                }

                // device ready
                if (player.hudCanvas != null)
                    player.hudCanvas.SetMarkButton(MarkButtonState.Unavailable);

                return true;
            }

            return false;
        }

        /// <summary>
        /// When a player is available, both coroutines are started on this component.
        /// </summary>
        public void OnRemoteBomb()
        {
            if (PlayerAccessor(out _))
            {
                StartCoroutine(RemoteCheckToPassBomb());
                StartCoroutine(CheckForBomb());
            }
        }

        /// <summary>
        /// This coroutine also starts CheckForBomb through CoroutineHandler. Each frame it pulls
        /// bombTarget toward this card's drag position while they are more than 0.5 units apart. It
        /// makes no handoff itself: contact just ends it, and it keeps looping while bombTarget is
        /// unset.
        /// </summary>
        private IEnumerator RemoteCheckToPassBomb()
        {
            CoroutineHandler.Start(CheckForBomb);
            
            while (true)
            {
                if (bombTarget)
                {
                    if (Physics2D.IsTouching(bombTarget.myInteractable, myInteractable))
                    {
                        yield break;
                    }

                    if (Vector3.Distance(bombTarget.myInteractable.transform.position,
                            myInteractable.transform.position) > 0.5f)
                    {
                        // The lerp factor here is 2 × deltaTime. At deltaTime 0.02 the target
                        // covers 4% of the gap per frame, and at 0.5 or more the clamp at 1 puts
                        // it straight at the drag position.
                        if (gameObject.HasComponent<DragAndDropDraggable>(out var component))
                        {
                            var dragTarget = component.transform.position;
                            bombTarget.GetOrAddComponent<AIControllerDummy>().StartMoveToPosition(
                                Vector3.Lerp(bombTarget.transform.position, dragTarget, 2f * Time.deltaTime));
                        }
                    }
                }

                yield return null;
            }
        }
    }
}
