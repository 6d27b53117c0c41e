using System.Collections.Generic;
using APIs.DragAndDrop;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player this client owns: the cosmetics it chose are kept as its unchanged cosmetics, and
    /// whether it plays in a party.
    /// </summary>
    public partial class OwnedPlayerController : PlayerController
    {
        public static OwnedPlayerController localPlayer => PlayableEntity.Instance as OwnedPlayerController;

        public bool inParty;

        public bool IsParty() => inParty;

        /// <summary>
        /// Interactables whose proximity zone this player stands in, in the order it entered them.
        /// </summary>
        public readonly List<Interactable> interactablesInReach = new List<Interactable>();

        /// <summary>
        /// How many proximity zones this player stands in (each zone adds one on enter).
        /// </summary>
        public int LocalizationProximity;

        public void AddInteractable(Interactable interactable)
        {
            if (interactable != null && !interactablesInReach.Contains(interactable)) interactablesInReach.Add(interactable);
        }

        public void RemoveInteractable(Interactable interactable) => interactablesInReach.Remove(interactable);

        public void SetHatId(string id) => UnchangedCosmetics.hat = id;
        public void SetClothesId(string id) => UnchangedCosmetics.clothes = id;
        public void SetEyesId(string id) => UnchangedCosmetics.eyes = id;
        public void SetFartId(string id) => UnchangedCosmetics.fart = id;
        public void SetPetId(string id) => UnchangedCosmetics.pet = id;
        public void SetStingerId(string id) => UnchangedCosmetics.stinger = id;
        public void SetBannerId(string id) => UnchangedCosmetics.banner = id;
        public void SetCardId(string id) => UnchangedCosmetics.card = id;

        public string GetClothesId() => UnchangedCosmetics.clothes;
    }
}
