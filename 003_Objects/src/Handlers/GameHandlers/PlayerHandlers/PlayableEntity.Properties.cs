/*
 * Declares the small enums and the static cooldown table used by the player properties, plus the
 * PlayableEntity part that stores those properties. Most setters overwrite a field with no change
 * check. SetJob, SetActivity and SetActivityPhase compare first and invoke the given callback only
 * on a real change. Cosmetic changes pass to the sprite checks, and ChangePet respawns the pet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Byte-sized, with None as 0, which is also the value of an unset job field.
    /// </summary>
    public enum JobTypes : byte
    {
        None
    }

    public enum ActivityType : byte
    {
        None
    }

    /// <summary>
    /// The material the entity's sprites are drawn with: plain, or the see-through spatial one of
    /// ghosts.
    /// </summary>
    public enum MaterialType
    {
        Off,
        Spatial
    }

    public enum HatsSkinIndex : byte
    {
        Default
    }

    public enum RoomType : byte
    {
        None
    }

    /// <summary>
    /// The running cooldowns by name, packed for sending: each a name and the seconds left.
    /// </summary>
    public static class CooldownHandler
    {
        /// <summary>
        /// One table shared by every caller; readonly fixes only the reference, so entries can
        /// still be added and removed.
        /// </summary>
        public static readonly Dictionary<string, float> cooldowns = new Dictionary<string, float>();

        /// <summary>
        /// Returns a copy, so changes to it never touch the table and later table changes never
        /// reach it; a table holding kill at 12.5 yields a new dictionary with that same pair.
        /// </summary>
        public static Dictionary<string, float> GetAllCooldownsPacked() => new Dictionary<string, float>(cooldowns);
    }

    /// <summary>
    /// The networked player properties as the entity holds them; each setter stores the value and
    /// the callback forms report a change.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        protected bool isOff;
        protected bool isTestingMic;
        protected string bio;
        protected JobTypes job;
        protected ActivityType activity;
        protected PlayerProperties.Phase activityPhase;
        protected int colorId;
        protected bool noMicMode;
        protected bool voiceBanned;
        protected bool insideSkeld;
        protected bool playerFrozen;
        protected bool ready;
        protected bool readyColliding;
        protected bool isBot;
        protected bool isDisconnected;
        protected bool isVertical;
        protected bool oxygenMasked;
        protected bool isMoving;
        protected MaterialType materialType;
        protected bool isFramed;
        protected bool gmSpecialActivity;
        protected byte seekerHidingColor;
        /// <summary>
        /// Starts true, matching the default of SetSeekerHidingColor's shown parameter.
        /// </summary>
        protected bool seekerHidingColorShown = true;
        protected byte hatsSkinIndex;
        /// <summary>
        /// This entity's own cooldown set, replaced as a whole by UpdateCooldowns.
        /// </summary>
        protected Dictionary<string, float> cooldowns = new Dictionary<string, float>();
        protected RoomType roomMap;
        protected bool isMushroomed;
        protected bool inCrystalProjection;
        protected bool isPaused;
        protected bool carnivalCharging;
        protected bool carnivalPassBlock;
        protected bool isEnvironmentInteracting;
        protected bool lockRotationToDead;

        /// <summary>
        /// False in the base class; a derived entity may override it.
        /// </summary>
        public virtual bool IsImpostor => false;
        public virtual bool IsSerialKiller => false;

        public void SetOff(bool off) => isOff = off;
        public void SetDead(bool dead) => isDead = dead;
        public void SetIsTestingMic(bool testing) => isTestingMic = testing;
        public void SetBio(string newBio) => bio = newBio;
        public void SetColor(int color) => colorId = color;
        public int ColorId => colorId;
        public void SetNickname(string newNickname) => Nickname = newNickname;
        public void SetNoMicMode(bool value) => noMicMode = value;
        public void SetVoiceBanned(bool value) => voiceBanned = value;
        public void SetInsideSkeld(bool value) => insideSkeld = value;
        public void SetPlayerFrozen(bool value) => playerFrozen = value;
        public void SetReady(bool value) => ready = value;
        public void SetReadyColliding(bool value) => readyColliding = value;
        public void SetIsBot(bool value) => isBot = value;
        public void SetIsDisconnected(bool value) => isDisconnected = value;
        public void SetIsVertical(bool value) => isVertical = value;
        public void SetOxygenMasked(bool value) => oxygenMasked = value;
        public void SetIsMoving(bool value) => isMoving = value;
        public void SetIsGhost(bool value) => IsGhost = value;
        public void SetMaterial(MaterialType type) => materialType = type;
        public void SetIsFramed(bool value) => isFramed = value;
        public void SetGMSpecialActivity(bool value) => gmSpecialActivity = value;
        public void SetHatsSkinIndex(byte index) => hatsSkinIndex = index;
        public void SetRoomMap(RoomType room) => roomMap = room;
        public void SetIsMushroomed(bool value) => isMushroomed = value;
        public void SetInCrystalProjection(bool value) => inCrystalProjection = value;
        public void SetIsPaused(bool value) => isPaused = value;
        public void SetCarnivalCharging(bool value) => carnivalCharging = value;
        public void SetIsEnvironmentInteracting(bool value) => isEnvironmentInteracting = value;
        public void ShouldLockRotationToDead(bool value) => lockRotationToDead = value;

        /// <summary>
        /// Copies the packed dictionary, so later changes to it do not reach the entity; a null
        /// argument makes the copy constructor throw ArgumentNullException.
        /// </summary>
        public void UpdateCooldowns(Dictionary<string, float> packed) => cooldowns = new Dictionary<string, float>(packed);

        /// <summary>
        /// The seeker's hiding colour; shown says whether the colour is displayed.
        /// </summary>
        public void SetSeekerHidingColor(byte color, bool shown = true)
        {
            seekerHidingColor = color;
            seekerHidingColorShown = shown;
        }

        /// <summary>
        /// Blocks the carnival pass; notify says whether the change is reported.
        /// </summary>
        public void SetCarnivalPassBlock(bool value, bool notify = true) => carnivalPassBlock = value;

        /// <summary>
        /// An equal value returns early, so onChanged fires only on a change; for example, SetJob
        /// with None while job is None does nothing. A null callback is allowed.
        /// </summary>
        public void SetJob(Action<JobTypes> onChanged, JobTypes newJob)
        {
            if (job == newJob)
                return;
            job = newJob;
            // The field is updated before the callback, so the callback already sees the new job
            // on the entity.
            onChanged?.Invoke(newJob);
        }

        public void SetActivity(Action<ActivityType> onChanged, ActivityType newActivity)
        {
            if (activity == newActivity)
                return;
            activity = newActivity;
            onChanged?.Invoke(newActivity);
        }

        /// <summary>
        /// This callback takes no argument; it can read the new phase from the entity, which is set
        /// first.
        /// </summary>
        public void SetActivityPhase(Action onChanged, PlayerProperties.Phase newPhase)
        {
            if (activityPhase == newPhase)
                return;
            activityPhase = newPhase;
            onChanged?.Invoke();
        }

        public void ChangeHats(string hatId) => CheckHatSprite(hatId);
        public void ChangeClothes(string clothesId) => CheckClothesSprite(clothesId);
        public void ChangeEyes(string eyesId, bool changeWellGhost = true, bool useGhostCheck = true) => CheckEyesSprite(eyesId, useGhostCheck);

        /// <summary>
        /// Wears the pet and respawns it, or drops it when it may not be used.
        /// </summary>
        public void ChangePet(string petId, bool canUsePet)
        {
            // The pet id is stored even when the pet may not be used.
            cosmetics.pet = petId;
            CanUsePet = canUsePet;
            // Any current pet is always removed first, so an allowed change ends with exactly the
            // new pet and a disallowed one ends with none.
            DespawnPet();
            if (canUsePet)
                SpawnPet();
        }
    }
}
