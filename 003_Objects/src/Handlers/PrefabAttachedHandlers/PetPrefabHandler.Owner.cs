using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    /// <summary>
    /// The pet's owner, the pet it shows, and the ring that marks how far it may wander.
    /// </summary>
    public partial class PetPrefabHandler
    {
        public PetObject pet;
        public PlayableEntity owner;
        public PetExceedingUI ExUI = new PetExceedingUI();

        public void InitializePet(PlayableEntity _owner, PetObject _pet)
        {
            owner = _owner;
            pet = _pet;
            ExUI.SetRadius(_pet.exceedingUIRadiusDefault);
        }

        /// <summary>
        /// The ring shows only while the owner may use the pet.
        /// </summary>
        public void CheckExExAbility()
        {
            ExUI.Visible = owner != null && owner.CanUsePet;
        }
    }

    public class PetExceedingUI
    {
        public float Radius { get; private set; }
        public bool Visible { get; set; }

        public void SetRadius(float radius) => Radius = radius;
    }
}
