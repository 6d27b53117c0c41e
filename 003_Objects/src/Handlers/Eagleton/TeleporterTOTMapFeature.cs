using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Utilities;

namespace Handlers.Eagleton
{
    /// <summary>
    /// Seasonal variant in which only teleporters with an entry in the shared-pair map are usable.
    /// </summary>
    public class TeleporterTOTMapFeature : TeleporterMapFeature
    {
        /// <summary>
        /// Maps an entry teleporter ID to the teleporter ID that is passed on to
        /// LocalPlayerGenericTeleport, which then sends the player to that teleporter's own
        /// connecting ID.
        /// </summary>
        [SerializeField] private SerializableDictionary<string, string> trickOrTreatSharedTeleporters;
        
        /// <summary>
        /// Replaces the base setup entirely; base.OnFeatureEnable is not called, so only the
        /// OnRoundStart subscription is repeated here.
        /// </summary>
        public override void OnFeatureEnable()
        {
            gameManager.OnRoundStart += OnRoundStart;
            
            foreach (KeyValuePair<string, TeleportLocation> teleporter in teleporters)
            {
                // If there is no pair, just disable.
                if (trickOrTreatSharedTeleporters.TryGetValue(teleporter.Key, out string destinationTeleporter))
                {
                    // A paired teleporter still has to be enabled by default for this mode to be
                    // shown; it gets its listeners either way, for TeleporterSetActive to turn it on.
                    if (teleporter.Value.EnabledByDefault(gameManager.modeOfPlay))
                    {
                        teleporter.Value.InteractableObject().gameObject.SetActive(true);   
                    }
                    else
                    {
                        teleporter.Value.InteractableObject().gameObject.SetActive(false);
                    }
                    
                    teleporter.Value.InteractableObject().OnHover.AddListener(
                        multiController => teleporter.Value.InteractableObject().GetComponent<SpriteOutlineController>()
                            .ToggleGroupOutline(multiController.Any(c => c.IsLocal)));

                    teleporter.Value.InteractableObject().OnAction.AddListener(
                        multiController =>
                        {
                            // Clicking goes through the mapped pair ID, as
                            // RunTeleporterTrigger does.
                            LocalPlayerGenericTeleport(destinationTeleporter);
                        });
                }
                else
                {
                    teleporter.Value.InteractableObject().gameObject.SetActive(false);
                    continue;
                }
            }
        }

        public override void RunTeleporterTrigger(string teleporterID)
        {
            // fail conditions first
            if (!teleporters.ContainsKey(teleporterID)) return;

            if (!teleporters.TryGetValue(teleporterID, out TeleportLocation outLocation) ||
                (!outLocation.EnabledByDefault(gameManager.modeOfPlay) && !outLocation.InteractableObject().gameObject.activeSelf))
                return;

            // A teleporter that has no pair entry is ignored.
            if (!trickOrTreatSharedTeleporters.TryGetValue(teleporterID, out string pairedTeleporter)) return;
            LocalPlayerGenericTeleport(pairedTeleporter);
        }
    }
}
