/*
 * Implements the Parasite role, a Duck variant that tracks one implanted player by id and two
 * cooldown buttons, transform and implant-kill. Which button shows depends on whether the local
 * client is that implanted player and whether the Parasite is inside a carrier. Start builds both
 * buttons hidden, OnStartGame chooses the implanted id, and OnStartRound picks a new one if that
 * player has died and toggles the buttons. Update keeps the implant-kill button's interactivity in
 * step with nearby victims. OnReplication routes named remote calls to OnCollected, Release,
 * Implant and OnImplantKillClick, which all share implantedPlayerId and isInCarrier.
 */
using Handlers;
using Objects.Shared;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Parasite)]
    public partial class Parasite : Duck
    {
        /// <summary>
        /// Passed to the implant-kill button both as its cooldown length and as its first running
        /// cooldown in Start.
        /// </summary>
        private const int IMPLANT_KILL_COOLDOWN = 10;
        private const int TRANSFORM_COOLDOWN = 5;
        /// <summary>
        /// Release compares each vent's parent MapRoom name against this to choose the vent the
        /// Parasite is sent to.
        /// </summary>
        private const string PARASITE_INSIDE_ROOM_NAME = "ParasiteInside";

        // visuals
        private UICooldownButton transformButton;
        private UICooldownButton implantKillButton;

        // params
        private string implantedPlayerId;
        /// <summary>
        /// OnCollected sets this and uses it to return early on a second call; OnStartRound and
        /// Update read it to decide which button is visible and active.
        /// </summary>
        public bool isInCarrier;
        /// <summary>
        /// Holds the last value pushed to the implant-kill button's Interactivity by Update.
        /// </summary>
        private bool implantKillInteractive;

        public override string Name => "Parasite";

        public override string SpotlightText => "Use the equipment in the control room to attach to someone. \nThis allows you to kill and transform into them!";

        public override bool HasSpotlightOverride => false;

        public override int Difficulty => 2;

        public override bool CanVote => false;

        protected override bool CanVent => false;

        public override void Start()
        {
            base.Start();
            // Cleared here so no stale id is compared against before OnStartGame assigns one.
            implantedPlayerId = "";
            // Both buttons are copies of the shared duck button template, parented to the chat
            // panel, using the role icon.
            transformButton = Instantiate(gameOptionManager.UIGameSettings.roleGameSetting.duckButton, uichat.pnlParent);
            transformButton.gameObject.SetActive(true);
            transformButton.ChangeSprite(role.RoleIcon);
            transformButton.ChangeCooldown(TRANSFORM_COOLDOWN);
            transformButton.OnClick.AddListener(OnTransformClick);
            transformButton.ActivateCoolDown(TRANSFORM_COOLDOWN);


            implantKillButton = Instantiate(gameOptionManager.UIGameSettings.roleGameSetting.duckButton, uichat.pnlParent);
            implantKillButton.gameObject.SetActive(true);
            implantKillButton.ChangeSprite(role.RoleIcon);
            implantKillButton.ChangeCooldown(IMPLANT_KILL_COOLDOWN);
            implantKillButton.OnClick.AddListener(OnImplantKillClick);
            implantKillButton.ActivateCoolDown(IMPLANT_KILL_COOLDOWN);
            
            // Both buttons start hidden; OnCollected and OnStartRound later show the one that fits
            // the local client.
            implantKillButton.gameObject.SetActive(false);
            transformButton.gameObject.SetActive(false);
            isInCarrier = false;
        }

        public override void OnStartGame()
        {
            // If the local player is the current target, the role's own entity collects the
            // Parasite at once; otherwise an implanted player id is chosen.
            if(PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == currentTarget.Get<string>(EPlayerProperty.PlayerId))
                OnCollected(playableEntity);
            else
            {
                // selects the real target, never the local role
                var targetId = currentTarget.Get<string>(EPlayerProperty.PlayerId);
                // A Pelican target is kept as the implanted player; any other target is replaced
                // by a random player entity that is not this role's own entity.
                if(currentTarget.Get<RoleType>(EPlayerProperty.PlayerRoleTypeClassic) == RoleType.Pelican)
                    implantedPlayerId = targetId;
                else
                {
                    var playerEntities = GameManager.Instance.playerEntities;
                    // Random.Range with int bounds excludes the upper bound, so the index runs
                    // from 0 to Count - 1.
                    var trueTarget = playerEntities[UnityEngine.Random.Range(0, playerEntities.Count)];
                    while (trueTarget == playableEntity)
                        trueTarget = playerEntities[UnityEngine.Random.Range(0, playerEntities.Count)];
                    implantedPlayerId = trueTarget.Player.playerId;
                        
                }
            }
            
        }

        public override void OnStartRound()
        {

            // Button effects and the dead-implant check run only on the client whose turn it is.
            if (GameManager.Instance.IsLocalPlayersTurn())
            {
                // Only the implanted player's client gets the implant-kill effect, while the
                // transform effect is applied on every client that reaches this branch.
                if(PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId)
                    implantKillButton.ApplyEffect();
                transformButton.ApplyEffect();

                // check if implanted is dead
                if (GameManager.Instance.GetPlayerEntity(implantedPlayerId).isDead)
                {
                    // if dead, find someone else to implant on
                    var livePlayerIds = GameManager.Instance.GetLivingPlayerIds();
                    // Draws again from the living players until the pick is neither a Pelican nor
                    // a Parasite, then points currentTarget at that player's properties.
                    implantedPlayerId =
                        livePlayerIds[UnityEngine.Random.Range(0, livePlayerIds.Count)];
                    while (GameManager.Instance.GetPlayerRoleType(implantedPlayerId) == RoleType.Pelican 
                           || GameManager.Instance.GetPlayerRoleType(implantedPlayerId) == RoleType.Parasite)
                        implantedPlayerId =
                            livePlayerIds[UnityEngine.Random.Range(0, livePlayerIds.Count)];

                    // set that as the current target
                    currentTarget = GameManager.Instance.GetPlayerEntity(implantedPlayerId).Player.playerProps;
                }
            }


            // Implant-kill shows only for the implanted player while carried, and transform only
            // for the implanted player while not carried, so at most one of the two is visible.
            if (PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId && isInCarrier)
                implantKillButton.gameObject.SetActive(true);
            else
                implantKillButton.gameObject.SetActive(false);


            if (PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId && !isInCarrier)
                transformButton.gameObject.SetActive(true);
            else
                transformButton.gameObject.SetActive(false);
        }


        public override void Update()
        {
            base.Update();

            // Runs every frame while carried, so the button follows whether a victim is in range.
            if (PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId &&
                isInCarrier && GameManager.Instance.gameInProgress)
                implantKillInteractive = implantKillButton.Interactivity = CanImplantKill();
        }


        public override void OnPelicanRelease()
        {
            // Announces the release in chat as the Moderator speaker, using the base role's Name
            // rather than this override.
            uichat.AddChat(base.Name + " has been released", "Moderator");
        }

        /// <summary>
        /// Called when the Parasite is picked up by a carrier
        /// </summary>
        public void OnCollected(PlayableEntity carrier)
        {
            // prevent multiple buttons
            if (isInCarrier)
                return;
            // Set before any other step so that a repeated call, for example a replicated
            // OnCollected, returns at the guard above.
            isInCarrier = true;


            // we are in the game
            if (GameManager.Instance.gameInProgress)
            {

                // set color over head
                carrier.Player.mesh.material.SetColor("_GlowColor", Color.green);


                // no move
                if(PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId)
                    MovementOptionManager.Instance.SetMovementOption(EMovementOption.Stop, playableEntity);
                else
                    stateMediator.RpcToSender(implantedPlayerId, "StopMove", string.Empty);



                // Both buttons are activated and given their effects, then the branch below leaves
                // one visible: implant-kill on the implanted player's client and transform on
                // every other client.
                implantKillButton.gameObject.SetActive(true);
                transformButton.gameObject.SetActive(true);

                if (PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId)
                    implantKillButton.ApplyEffect();
                transformButton.ApplyEffect();
                
                if (PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId)
                {
                    transformButton.gameObject.SetActive(false); 
                    implantKillButton.gameObject.SetActive(true);
                }
                else
                {
                    transformButton.gameObject.SetActive(true);
                    implantKillButton.gameObject.SetActive(false);
                }

            }


        }

        /// <summary>
        /// The Pelican places the Parasite on an alive player
        /// </summary>
        /// <param name="player"></param>
        public void Implant(PlayableEntity player)
        {

            // For a living target, the Parasite moves onto the target and is then sent to a random
            // vent. The target glows red and becomes the implanted player, and a ButtonRelease
            // event goes to all clients.
            if (!player.isDead)
            {
                playableEntity.transform.position = player.transform.position;

                // go to a random vent
                var vents = GameManager.Instance.MapManager.VentsObject.Vents;
                // The vent index is drawn from 0 to Length - 1.
                var randomVent = vents[UnityEngine.Random.Range(0, vents.Length)];


                // AllBuffered makes the vent move replay for clients that join later. The payload
                // is the vent event name, player id and vent index, followed by the two filler
                // fields.
                photonView.RPC(nameof(StateMediator.RpcToAllEvents), RpcTarget.AllBuffered, "INHERIT",
                    $"{VentManager.VentEvent},{playableEntity.Player.playerId},{randomVent.VentIndex},{-1},{0}"); // note that -1 and 0 are used as filler

                
                // set color over head
                player.Player.mesh.material.SetColor("_GlowColor", Color.red);


                implantedPlayerId = player.Player.Get<string>(EPlayerProperty.PlayerId);

                // release button
                stateMediator.RpcToAll("INHERIT", "ButtonRelease");
            }

            else
            {
                // For a dead target nothing is implanted; a queue of chat events is built instead
                // and handed to the state mediator.
                Debug.Log("Player is dead! Instant kill!");


                // send a random message why by the Pelican who its was
                pending = true;
                // Each tuple holds a scope tag, an event name and that event's string arguments.
                var predeterminedEvents = new List<(string, string, List<string>)>();
                predeterminedEvents.Add(("INHERIT", "ButtonCreate", new List<string>())); // Pelican makes the next one when a kill occurs
                    // Quote rows are chosen by role type minus one, and the column range uses
                    // that row's length.
                    string quote = PlayableEntity.chatQuotes[(int)Player.playerRoleTypeClassic - 1][
                        UnityEngine.Random.Range(0, PlayableEntity.chatQuotes[(int)Player.playerRoleTypeClassic - 1].Length)]; // chats a quote after killing
                    // Joins the speaker name and the quote with the ¤ separator, the same
                    // separator the colored chat entries below use between text, color and
                    // speaker.
                    predeterminedEvents.Add(("INHERIT", "ChatDeath",
                        new List<string>() { $"{Player.playerName}¤{quote}" }));


                movementBufferTime = 0f;



                // extra link is to announce the Parasite would be in control room
                predeterminedEvents.Add(("INHERIT", "CustomChatColorSpeaker",
                    new List<string>() { "You see a feature unlike anything seen on Maples..." + $"¤{"#aa4400"}" + $"¤{(player.Player.playerName == "" ? player.Player.playerId : player.Player.playerName)}" }));
                predeterminedEvents.Add(("INHERIT", "CustomChatColor",
                    new List<string>() { "It would be inside the Control Room¤#ff0000" }));


                // Appends to the mediator's shared list and processes it in one call, so
                // ButtonCreate, ChatDeath and the two colored chats keep this order. In the first
                // colored chat the speaker falls back to the player id when the name is empty.
                stateMediator.predeterminedEvents.AddRange(predeterminedEvents);
                StateEvent.ProcessPredeterminedEvent(stateMediator);
            }
        }

        /// <summary>
        /// The Parasite is removed from whomever it is implanted on
        /// </summary>
        public void Release()
        {

            // go to a random vent inside the control room
            var vents = GameManager.Instance.MapManager.VentsObject.Vents;
            // Takes the first vent whose parent MapRoom is the inside room and sends one buffered
            // vent event for it; if no vent matches, no event is sent.
            foreach (Vent v in vents)
                if (v.gameObject.GetComponentInParent<Objects.UI.MapRoom>().RoomName == PARASITE_INSIDE_ROOM_NAME)
                {
                    photonView.RPC(nameof(StateMediator.RpcToAllEvents), RpcTarget.AllBuffered, "INHERIT",
                        $"{VentManager.VentEvent},{playableEntity.Player.playerId},{v.VentIndex},{-1},{0}");
                    break;
                }
        }

        public void OnImplantKillClick()
        {
            // offloaded to state mediator in ImplantKillButton
        }

        /// <summary>
        /// Whether the Implant Kill can be interacted with
        /// </summary>
        /// <returns></returns>
        private bool CanImplantKill()
        {
            // Returns true as soon as one living player who is not the implanted player and not an
            // Impostor stands less than 2.5 units from the implanted player's entity, and false if
            // no one does.
            foreach (var player in GameManager.Instance.playerEntities)
                if (!player.isDead && player.Player.Get<string>(EPlayerProperty.PlayerId) != implantedPlayerId &&
                    player.Role != RoleType.Impostor && Vector3.Distance(player.transform.position,
                        GameManager.Instance.GetPlayerEntity(implantedPlayerId).transform.position) < 2.5f)
                    return true;
            return false;
        }

        private void OnTransformClick()
        {
            // offloaded to implanted button
        }

        /// <summary>
        /// Index 0 names the method and index 1 holds a player id looked up in playerReference;
        /// Release and OnImplantKillClick ignore the id, and unknown method names do nothing.
        /// </summary>
        public override void OnReplication(params string[] replicationData)
        {
            var method = replicationData[0];
            var data = replicationData[1];

            switch (method)
            {
                case "OnCollected":
                    OnCollected(GameManager.Instance.playerReference[data]);
                    break;
                case "Release":
                    Release();
                    break;
                case "Implant":
                    Implant(GameManager.Instance.playerReference[data]);
                    break;
                case "OnImplantKillClick":
                    OnImplantKillClick();
                    break;
            }
        }

        /// <summary>
        /// Hides both buttons; then, on the implanted player's client only, AURole.Start is called
        /// again.
        /// </summary>
        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            implantKillButton.gameObject.SetActive(false);
            transformButton.gameObject.SetActive(false);


            // remain the disguise
            if (PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) == implantedPlayerId)
                AURole.Start();

        }
    }
}
