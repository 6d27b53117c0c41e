using System;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// The carnival's slot machine: its reels stop on the order the server drew, its light effects
    /// show the colour of its pill, and the tickets a spin won come to the player who spun.
    /// </summary>
    public class SlotMachineMapFeature : MapFeature
    {
        /// <summary>What a spin sends to the player who spun: the tickets won, and how the next spin starts.</summary>
        [Serializable]
        public class NetData
        {
            public int ticketReceivedCount;
            public ESlotMachineSpinType startingState;
        }

        [SerializeField] private Transform[] reels = new Transform[0];

        /// <summary>Where the spin's light effects go.</summary>
        public GameObject lightFXLocation;

        /// <summary>The pill's colour: red when true, blue when false.</summary>
        public bool ColorPill;

        public ESlotMachineState state;

        /// <summary>The rotations the reels stop at, one a reel, as the server drew them.</summary>
        public Quaternion[] randomOrder = new Quaternion[0];

        /// <summary>How the next spin starts, as last sent to this client's player.</summary>
        public ESlotMachineSpinType startingState;

        private void Awake()
        {
            if (featureIdentifier == EMapFeature.None)
                featureIdentifier = EMapFeature.SlotMachine;
        }

        /// <summary>The spin ends: each reel stops at its rotation in the order drawn.</summary>
        public void OnStop()
        {
            for (int i = 0; i < reels.Length && i < randomOrder.Length; i++)
            {
                if (reels[i] != null)
                    reels[i].localRotation = randomOrder[i];
            }
        }

        /// <summary>
        /// Takes what the spin sent to this client's player: the player holds the tickets won, and
        /// the next spin starts as sent.
        /// </summary>
        public override void OnFeatureData(object data)
        {
            if (data is not NetData netData)
                return;

            startingState = netData.startingState;
            byte tickets = (byte)Mathf.Clamp(netData.ticketReceivedCount, 0, byte.MaxValue);
            PlayableEntity local = PlayableEntity.Instance;
            if (local != null && local.character != null)
                local.character.tickets = tickets;
            if (CarnivalManager.Instance != null)
                CarnivalManager.Instance.Ticket_SetPlayerTicketCount(tickets);
        }
    }
}
