using System.Collections;
using System.Linq;
using Assets.Scripts.Managers.GameManagers.Maps.Carnival;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;

namespace Managers.GameManagers
{
    /// <summary>
    /// The carnival's party and ticket settings, the tickets the server hands out, the effects that
    /// last until the players' task states are reset, the ride's electricity, and the features
    /// replicated with their data.
    /// </summary>
    public partial class CarnivalManager
    {
        /// <summary>The name of the rabbit's clothing object in the scene.</summary>
        public const string RABBIT_CLOTHING_ID = "RabbitClothing";
        /// <summary>The name of the material a party puts on the monsters.</summary>
        public const string PARTY_MATERIAL_ON_NAME = "CarnivalPartyOn";

        [Separator("Party and Tickets")]
        /// <summary>Lobbies of at most this many players get their party tickets at map start.</summary>
        [SerializeField] private int partyAlmostFullySpawnedPlayerCount = 4;
        /// <summary>The tickets given at map start in such a lobby; -1 gives none.</summary>
        [SerializeField] private int partyAddedTicketsOnAllAlmostFullySpawned = -1;
        /// <summary>The tickets given at the start of every round after the first.</summary>
        [SerializeField] private int partyAddedTicketsOnNewRoundStarted = 1;
        /// <summary>The share of the players that must hold tickets before the ticket display shows.</summary>
        [SerializeField] private float ticketPercentageOfPlayersRequired = 0.5f;
        /// <summary>The tickets the wheel's ticket effect gives.</summary>
        [SerializeField] private int wheelOfEffectsTicketsBonusAmount = 2;
        /// <summary>The seconds the wheel's speed boost lasts.</summary>
        [SerializeField] private float boostTimeDuration = 10f;

        private int PartyAlmostFullySpawnedPlayerCount => partyAlmostFullySpawnedPlayerCount;
        private int PartyAddedTicketsOnAllAlmostFullySpawned => partyAddedTicketsOnAllAlmostFullySpawned;
        private int PartyAddedTicketsOnNewRoundStarted => partyAddedTicketsOnNewRoundStarted;
        private float TicketPercentageOfPlayersRequired => ticketPercentageOfPlayersRequired;
        private int WheelOfEffects_TicketsBonusAmount => wheelOfEffectsTicketsBonusAmount;
        private float Server_BoostTimeDuration => boostTimeDuration;

        /// <summary>
        /// Raised when the players' task states are reset (a meeting starts, the map stops): the
        /// effects that last until then end.
        /// </summary>
        public UnityEvent ResetPlayerTaskStates = new UnityEvent();

        public override void OnMapGenericMeetingStart()
        {
            base.OnMapGenericMeetingStart();
            ResetPlayerTaskStates.Invoke();
        }

        public override void OnMapGenericStop()
        {
            base.OnMapGenericStop();
            ResetPlayerTaskStates.Invoke();
        }

        /// <summary>Every entity in play, NPCs and missing players included.</summary>
        private int Server_GetNumberOfPlayers() => Game.GetAllPlayers().Count();

        /// <summary>Whether the entity's player may use, or should see, the role abilities: a living player with a role.</summary>
        private static bool PlayerCanUseOrShouldSeeRolesAbilities(PlayableEntity entity) =>
            entity != null && entity.Role != null && entity.IsAlive;

        /// <summary>Whether the concussion is on: the concussed voices' cutoff is below its maximum (it rises back as the ringing fades).</summary>
        private bool IsConcussionActive() =>
            concussedVoiceMixer != null && concussedVoiceMixer.audioMixer != null
            && concussedVoiceMixer.audioMixer.GetFloat(CONCUSSED_CUT_OFF_FREQ_ID, out float frequency)
            && frequency < CONCUSSED_CUT_OFF_MAX;

        private bool IsRabbitSabotageTicketActive() => Shared.SabotageActive(RABBIT_TICKET_TASK_ID);

        /// <summary>
        /// Makes the party's tickets available again (every popcorn machine usable); the tickets
        /// the players hold are kept, or all taken back when keepHeldTickets is false.
        /// </summary>
        private void ActivateAllPartyTickets(bool keepHeldTickets)
        {
            FindObjectsByType(typeof(PopcornMachine), FindObjectsSortMode.None).ResetInteractable();
            if (keepHeldTickets)
                return;
            foreach (PlayableEntity player in Game.GetAllPlayers())
            {
                if (player.character != null)
                    player.character.tickets = 0;
            }
            Ticket_ResetPlayerTickets();
        }

        /// <summary>
        /// The server (host) gives the player tickets: the player's count goes up (to 255 at most),
        /// and the new count goes to the player's client by the slot machine's feature data.
        /// </summary>
        private void AddTicketsToPlayers(PlayableEntity server, PlayableEntity player, int amount)
        {
            if (player == null || player.character == null || amount <= 0)
                return;
            byte count = (byte)Mathf.Min(player.character.tickets + amount, byte.MaxValue);
            player.character.tickets = count;
            (server != null ? server : player).NetworkExtended.FeatureDataSendToPlayerLocal(player.PhotonView, new object[]
            {
                EMapFeature.SlotMachine,
                new SlotMachineMapFeature.NetData { ticketReceivedCount = count }
            });
            if (player.IsLocal)
                Ticket_SetPlayerTicketCount(count);
        }

        /// <summary>Tells the character's player the task failed: the map's task-fail sound and a message.</summary>
        private void DisplayTaskFailure(string taskId, PlayerCharacter character)
        {
            PlayableEntity local = Game.GetLocalPlayer();
            if (character == null || local == null || local.character != character)
                return;
            MainManager.PlaySound(GetTaskFailSound());
            UIManager.ShowCenterMessage($"Task failed: {taskId}");
        }

        /// <summary>The ride's electricity goes off: the lights sabotage's animations and sound.</summary>
        private void SabotageElectrical_TurnOff()
        {
            Shared.ActiveSabotages.Add(Shared.SAB_LIGHTS);
            EnableSabotageAnimations(Shared.SAB_LIGHTS);
            MainManager.PlaySound(GetLightsOffSound());
        }

        /// <summary>The ride's electricity comes back: the lights sabotage ends.</summary>
        private void SabotageElectrical_TurnOn()
        {
            Shared.ActiveSabotages.Remove(Shared.SAB_LIGHTS);
            DisableSabotageAnimations(Shared.SAB_LIGHTS);
            MainManager.PlaySound(GetLightsOnSound());
        }

        /// <summary>A server timer's call: the feature (values 0) turned on or off (values 1) on every client, with the values after.</summary>
        private void Server_FeatureReplicationRPCE(object[] values) =>
            FeatureReplication((EMapFeature)values[0], (bool)values[1], values.Skip(2).ToArray());

        /// <summary>
        /// Turns the feature on or off on every client (through the map's view; here alone when
        /// not in a room), with the data that goes with it: for EMapFeature.None, the user ids of
        /// the players joining (or leaving) the party.
        /// </summary>
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled, object[] _data)
        {
            if (PhotonNetwork.InRoom && photonView != null)
                photonView.RPC(nameof(RPC_FeatureReplication), RpcTarget.All, (byte)_feature, _isEnabled, _data);
            else
                RPC_FeatureReplication((byte)_feature, _isEnabled, _data);
        }

        [PunRPC]
        private void RPC_FeatureReplication(byte _feature, bool _isEnabled, object[] _data)
        {
            // The master client keeps its own party list; the others follow it from the ids sent.
            if ((EMapFeature)_feature == EMapFeature.None && partiedPlayers != null && !PhotonNetwork.IsMasterClient)
            {
                foreach (string userId in _data.OfType<string>())
                {
                    var reference = new EntityReference(userId);
                    if (!_isEnabled)
                        partiedPlayers.Remove(reference);
                    else if (!partiedPlayers.Contains(reference))
                        partiedPlayers.Add(reference);
                }
            }
            FeatureReplication((EMapFeature)_feature, _isEnabled);
        }

        /// <summary>
        /// The boosted actor's sound: its source plays at the pitch for the seconds, and then at the
        /// pitch it had before.
        /// </summary>
        public static IEnumerator DelayedActorBoostAdjustment(AudioSource source, int seconds, float pitch)
        {
            if (source == null)
                yield break;
            float pitchBefore = source.pitch;
            source.pitch = pitch;
            yield return new WaitForSeconds(seconds);
            if (source != null)
                source.pitch = pitchBefore;
        }
    }
}
