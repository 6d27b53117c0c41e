using System.Linq;
using Handlers.GameHandlers.TaskHandlers;
using Objects.PlayerRoles.Classic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity's death state, its user id, the local entity, the sprite renderers taken from the
    /// sprite component table, and the per-role hooks the base class calls.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        public bool isDead;

        /// <summary>
        /// The entity this client plays: the spawned player controller that is local.
        /// </summary>
        public static PlayableEntity Instance => PlayerController.PlayerControllers.Values.FirstOrDefault(p => p.IsLocal);

        public string UserID => Id;
        public bool IsDead { get => isDead; set => isDead = value; }
        public bool IsDeadEntity => isDead;
        public bool IsAlive => !isDead;
        public EntityTaskComponent taskComponent => GetComponent<EntityTaskComponent>();
        public bool IsMainPlayer => IsLocal;
        /// <summary>Whether the entity is bound to its spawned player object (PlayerController.Initialize).</summary>
        public bool IsInitialized => spawnedPlayerHandler != null;

        public int GetSlotNumber() => entityNumber;
        public PlayerController GetPlayerController() => this as PlayerController;
        public PlayerController playerController => this as PlayerController;

        /// <summary>
        /// The room this entity is in (driven by its room updates).
        /// </summary>
        public string currentRoom_Driver => currentRoom;
        public string RoomName => currentRoom ?? string.Empty;

        [SerializeField] public PlayerCharacter character;

        /// <summary>
        /// The entity's body and the sounds and light it carries.
        /// </summary>
        public PlayerCharacter Character => character;
        public PlayerCharacter GetCharacter() => character;

        /// <summary>
        /// The mass of the entity's body.
        /// </summary>
        public float mass
        {
            get => rigidBody.mass;
            set => rigidBody.mass = value;
        }

        protected bool isHolding;
        public bool IsHolding => isHolding;

        /// <summary>
        /// The corrupt label shown over the entity, if its prefab has one.
        /// </summary>
        [SerializeField] private GameObject corruptLabelObject;
        public GameObject GetCorruptLabelObject() => corruptLabelObject;

        public bool GetIsOtherPlayer() => !IsLocal;

        /// <summary>
        /// After a move (a teleport) the entity holds nothing any more.
        /// </summary>
        public void RevalidateDraggable() => SetHolding(false);

        public void SetHoldingTrue() => SetHolding(true);
        public void SetHoldingFalse() => SetHolding(false);

        private void SetHolding(bool holding)
        {
            isHolding = holding;
            playerAnimator.SetBool("IsHolding", holding);
        }

        /// <summary>
        /// Ends the role's active ability.
        /// </summary>
        public void DeactivateAbility()
        {
            (PlayerRole as RevealableRoleController)?.Ability.DeactivateAbility();
        }

        /// <summary>
        /// Drops every morph at once.
        /// </summary>
        public void UnMorph()
        {
            isMorphed = false;
            StartCoroutine(CoMorph(Objects.MorphData.Empty(), true));
        }

        protected SpriteRenderer spriteBodyRenderer
        {
            get => GetPlayerSpriteComponent(PlayerSpriteComponents.Body);
            set => SpriteComponents[PlayerSpriteComponents.Body] = value;
        }
        /// <summary>
        /// The animator of the body sprite (where PlayerAnimator puts it).
        /// </summary>
        public Animator AnimationController => spriteBodyRenderer != null ? spriteBodyRenderer.GetComponent<Animator>() : null;
        protected SpriteRenderer hatSpriteRenderer => GetPlayerSpriteComponent(PlayerSpriteComponents.Hat);
        protected SpriteRenderer clothesBlinkSpriteRenderer => GetPlayerSpriteComponent(PlayerSpriteComponents.Blink);
        protected SpriteRenderer bitsSpriteRenderer => GetPlayerSpriteComponent(PlayerSpriteComponents.Bits);
        protected SpriteRenderer eyesSpriteRenderer => GetPlayerSpriteComponent(PlayerSpriteComponents.Eyes);
        protected SpriteRenderer playerCosmeticSprite => GetPlayerSpriteComponent(PlayerSpriteComponents.Clothes);
        protected GameObject playerShadow => GetPlayerSpriteComponent(PlayerSpriteComponents.Shadow)?.gameObject;
        protected PlayerNameTextRefs playerNameTextInstance => playerName;

        protected virtual void SetIsSilenced(bool value) => isSilenced = value;
        protected virtual void SetIsPreached(bool value) => isPreached = value;
        protected virtual void SetHeliumStatus(EHeliumLevels value) => heliumLevel = value;
        protected virtual void SetMarkedEffect(bool value) => isMarked = value;
        protected virtual void SetInfectedState(bool value) => isInfected = value;
        protected virtual void SetBountyScoreState(bool value) => isBountyScoreEnabled = value;

        public void SetPlayerNameColor(Color color)
        {
            if (playerName != null)
                playerName.SetColor(color);
        }

        /// <summary>
        /// Clears the round flags every game mode shares.
        /// </summary>
        protected virtual void ResetCommonRoleData()
        {
            killedBy = null;
            hasKilledThisRound = false;
            hasReportedProfessionalKill = false;
            isDowned = false;
            isSilenced = false;
            isPreached = false;
            isMarked = false;
            isInfected = false;
            hasBomb = false;
            HasBeenInvestigatedThisRound = InvestigatedState.None;
        }

        /// <summary>
        /// Specialized modes also drop the transformations an entity may still hold.
        /// </summary>
        protected virtual void ResetSpecializeRoleData()
        {
            ResetCommonRoleData();
            isMorphed = false;
            isInvisible = false;
            isDisguised = false;
        }

        /// <summary>
        /// Puts the worn cosmetics back when what is shown differs from what the player chose.
        /// </summary>
        protected void CheckCosmeticsToRevertToPlayer()
        {
            if (cosmetics.hat != unchangedCosmetics.hat || cosmetics.clothes != unchangedCosmetics.clothes)
                RevertCosmeticsToUnchanged();
        }

        protected virtual void SetDowned_CustomRoleType() { }
        protected virtual void TogglePlayerCosmeticsOff_CustomRoleType() { }
        protected virtual void TogglePlayerCosmeticsOn_CustomRoleType() { }

        protected void ToggleOffBomb()
        {
            hasBomb = false;
        }

        public void ToggleHighlight(bool isOn)
        {
            HighlightName(isOn);
        }

        private void SetAbovePositionToMonitorRoom()
        {
            if (currentVent != null)
                SetAbovePositionToLastVent(currentVent.transform);
        }

        private void SetAbovePositionToLastVent(Transform vent)
        {
            transform.position = new Vector3(vent.position.x, vent.position.y, transform.position.z);
        }
    }
}
