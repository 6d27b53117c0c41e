/*
 * Applies networked player state and cosmetic choices to the PlayableEntity it holds, which most
 * methods use without a null check. UpdatePlayerProperties copies a PlayerProperties snapshot onto
 * the entity, wires up the player's sub-handlers on the first call, and then picks at most one
 * highlight circle. The cosmetic Change methods update what the entity shows and, unless told not
 * to, record the id on an owned controller. ChangeColor also publishes the colour to the Photon
 * owner, optionally after a delay.
 */
using System.Collections;
using Handlers.MenuSceneHandlers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Rendering;

namespace Handlers.GameHandlers.PlayerHandlers {
    public partial class SpawnedPlayerHandler : MonoBehaviour {
        /// <summary>
        /// Read fresh each time. Spectators and locally eliminated players see the spectator alias,
        /// and everyone else sees a newly generated default offline id. UpdateCosmetics uses it as
        /// the nickname of every entity that is not an OwnedPlayerController.
        /// </summary>
        private static string streamerModePlayerAlias => GameHandler.IsSpectator || GameHandler.LocalIsEliminated
            ? PlayerProfileHandler.SpectatorAlias
            : IdGenerator.GenerateDefaultOfflineId();

        /// <summary>
        /// Handle to the pending delayed colour change. It runs on StaticCoroutine.instance rather
        /// than on this component, so deactivating this object would not end it by itself;
        /// OnDisable stops it explicitly.
        /// </summary>
        private Coroutine changeColorCoroutine;

        #region Monobehavior

        private void OnDisable() {
            StopChangeColorCoroutine();
        }

        #endregion

        #region Initialization

        public PlayableEntity PlayableEntity;

        /// <summary>
        /// Marks the entity as testing its mic before the GameObject is activated.
        /// </summary>
        public void Initialize() {
            ChangeIsTestingMic(true);

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Reached only from the init path of UpdatePlayerProperties, with PlayableEntity cast to
        /// PlayerController, so that path needs the entity to be one. The player is initialised
        /// with this handler before its nickname, stinger, whisper and hint handlers are given the
        /// entity.
        /// </summary>
        private void InitializePlayer(PlayerController player) {
            player.Initialize(this);

            player.PlayerNicknameHandler.SetPlayerTag(PlayableEntity);
            player.PlayerNicknameHandler.SetFriendsHandler(WellFriendsHandler.Instance);
            player.PlayerStingerHandler.SetPlayerStinger(PlayableEntity);
            player.WhisperHandler.SetWhisperCollider(PlayableEntity);
            player.ObjectHintHandler.SetObjectHintArrow(PlayableEntity);
        }

        /// <summary>
        /// Activates the GameObject and applies AI properties, which only resets the eyes to the
        /// default.
        /// </summary>
        public void InitializeAI(AIEntityPropertiesData propertiesData, CosmeticsData cosmeticsData) {
            gameObject.SetActive(true);

            UpdateAIProperties(propertiesData);
        }

        #endregion

        #region Properties (PlayerProps, Jobs, etc)

        public void UpdatePlayerProperties(PlayerProperties properties, bool init = false) {
            // Only an impostor who is not a serial killer can be time-critical. Moderators count
            // the Serve phase as well as TimeCritical, while others count only TimeCritical, so an
            // impostor in Serve is circled for a moderator and for no one else.
            bool timeIsCritical = false;
            if (PlayableEntity.IsImpostor && !PlayableEntity.IsSerialKiller) {
                if (PlayerProfileHandler.Instance.IsModerator) {
                    timeIsCritical = properties.ActivityPhase == (byte)PlayerProperties.Phase.TimeCritical || properties.ActivityPhase == (byte)PlayerProperties.Phase.Serve;
                } else {
                    timeIsCritical = properties.ActivityPhase == (byte)PlayerProperties.Phase.TimeCritical;
                }
            }
            // The init path runs InitializePlayer first. It also sets the off state, cooldowns,
            // room map and both carnival values, and passes false as the second argument for the
            // seeker hiding colour. The update path sets the remaining values without these.
            if (init) {
                InitializePlayer(PlayableEntity as PlayerController);
                PlayableEntity.SetOff(properties.IsDead);
                PlayableEntity.SetDead(properties.IsDead);
                PlayableEntity.SetIsTestingMic(properties.IsTestingMic);
                PlayableEntity.SetBio(properties.Bio);
                PlayableEntity.SetJob(_ => { }, (JobTypes)properties.Job);
                PlayableEntity.SetActivity(_ => { }, (ActivityType)properties.ActivityType);
                PlayableEntity.SetActivityPhase(() => { }, (PlayerProperties.Phase)properties.ActivityPhase);
                PlayableEntity.SetColor(properties.Color);
                PlayableEntity.SetNickname(properties.Nickname);
                PlayableEntity.SetNoMicMode(properties.NoMicMode);
                PlayableEntity.SetVoiceBanned(properties.VoiceBanned);
                PlayableEntity.SetInsideSkeld(properties.InSkeld);
                PlayableEntity.SetPlayerFrozen(properties.Frozen);
                PlayableEntity.SetReady(properties.Ready);
                PlayableEntity.SetReadyColliding(properties.ReadyColliding);
                PlayableEntity.SetIsBot(properties.IsBot);
                PlayableEntity.SetIsTestingMic(properties.IsTestingMic);
                PlayableEntity.SetIsDisconnected(properties.IsDisconnected);
                PlayableEntity.SetIsVertical(properties.IsVertical);
                PlayableEntity.SetOxygenMasked(properties.OxygenMasked);
                PlayableEntity.SetIsMoving(properties.IsMoving);
                PlayableEntity.SetIsGhost(properties.IsGhost);
                PlayableEntity.SetMaterial(properties.IsGhost ? MaterialType.Spatial : MaterialType.Off);
                PlayableEntity.SetIsFramed(properties.IsFramed);
                PlayableEntity.SetGMSpecialActivity(properties.IsDoingGmSpecialActivity);
                PlayableEntity.SetSeekerHidingColor(properties.SeekerHidingColor, false);
                PlayableEntity.SetHatsSkinIndex((byte)HatsSkinIndex.Default);
                // Cooldowns come from CooldownHandler as one packed value, and only at init.
                PlayableEntity.UpdateCooldowns(CooldownHandler.GetAllCooldownsPacked());
                PlayableEntity.SetRoomMap((RoomType)properties.CurrentRoom);
                PlayableEntity.SetIsMushroomed(properties.IsMushroomed);
                PlayableEntity.SetInCrystalProjection(properties.InCrystalProjection);
                PlayableEntity.SetIsPaused(properties.IsPaused);
                PlayableEntity.SetCarnivalCharging(properties.CarnivalCharging);
                PlayableEntity.SetCarnivalPassBlock(properties.CarnivalPassBlock, false);
                PlayableEntity.SetIsEnvironmentInteracting(properties.IsInteractingWithEnvironmentObject);
            } else {
                PlayableEntity.SetDead(properties.IsDead);
                PlayableEntity.SetIsTestingMic(properties.IsTestingMic);
                PlayableEntity.SetBio(properties.Bio);
                PlayableEntity.SetJob(_ => { }, (JobTypes)properties.Job);
                PlayableEntity.SetActivity(_ => { }, (ActivityType)properties.ActivityType);
                PlayableEntity.SetActivityPhase(() => { }, (PlayerProperties.Phase)properties.ActivityPhase);
                PlayableEntity.SetColor(properties.Color);
                PlayableEntity.SetNickname(properties.Nickname);
                PlayableEntity.SetNoMicMode(properties.NoMicMode);
                PlayableEntity.SetVoiceBanned(properties.VoiceBanned);
                PlayableEntity.SetInsideSkeld(properties.InSkeld);
                PlayableEntity.SetPlayerFrozen(properties.Frozen);
                PlayableEntity.SetReady(properties.Ready);
                PlayableEntity.SetReadyColliding(properties.ReadyColliding);
                PlayableEntity.SetIsBot(properties.IsBot);
                PlayableEntity.SetIsTestingMic(properties.IsTestingMic);
                PlayableEntity.SetIsDisconnected(properties.IsDisconnected);
                PlayableEntity.SetIsVertical(properties.IsVertical);
                PlayableEntity.SetOxygenMasked(properties.OxygenMasked);
                PlayableEntity.SetIsMoving(properties.IsMoving);
                PlayableEntity.SetIsGhost(properties.IsGhost);
                PlayableEntity.SetMaterial(properties.IsGhost ? MaterialType.Spatial : MaterialType.Off);
                PlayableEntity.SetIsFramed(properties.IsFramed);
                PlayableEntity.SetGMSpecialActivity(properties.IsDoingGmSpecialActivity);
                PlayableEntity.SetSeekerHidingColor(properties.SeekerHidingColor);
                PlayableEntity.SetHatsSkinIndex((byte)HatsSkinIndex.Default);
                PlayableEntity.SetIsMushroomed(properties.IsMushroomed);
                PlayableEntity.SetInCrystalProjection(properties.InCrystalProjection);
                PlayableEntity.SetIsPaused(properties.IsPaused);
                PlayableEntity.SetIsEnvironmentInteracting(properties.IsInteractingWithEnvironmentObject);
            }

            // The first matching case wins. An owned player that DonutSMPHandler reports as a
            // cultist gets the serial killer circle even with a kill timer running. Next, an
            // active kill timer or critical time gives the murder circle, then a HighlightColor
            // above 0 gives the highlight circle, and otherwise the circle is stopped.
            if (PlayableEntity is OwnedPlayerController ownedPlayerController && DonutSMPHandler.Instance.IsCultist(ownedPlayerController)) {
                CirclePlayerHandler.Instance.CirclePlayer(this, AlertArrowColorTypeExt.SerialKillerColor);
            } else if (properties.KillTimerActive) {
                CirclePlayerHandler.Instance.CirclePlayer(this, AlertArrowColorTypeExt.MurderColor);
            } else if (timeIsCritical) {
                CirclePlayerHandler.Instance.CirclePlayer(this, AlertArrowColorTypeExt.MurderColor);
            } else if (properties.HighlightColor > 0) {
                CirclePlayerHandler.Instance.CirclePlayer(this, AlertArrowColorTypeExt.HighlightColor);
            } else {
                CirclePlayerHandler.Instance.Stop(this);
            }

            // Runs on both paths and ties the rotation lock to the ghost flag.
            PlayableEntity.ShouldLockRotationToDead(properties.IsGhost);
        }

        public void UpdateAIProperties(AIEntityPropertiesData propertiesData) {
            ChangeEyes(CosmeticsHandler.DefaultEyes);
        }

        #endregion

        #region Cosmetics

        /// <summary>
        /// The hat is always applied. Pet and clothes are decided only on init: an owned player's
        /// pet is weighed against clothes, and a role controller takes the pet id and pets a player
        /// if it can. In any other case only the clothes change and the pet is left as it was.
        /// </summary>
        public void UpdateCosmetics(CosmeticsData cosmeticsData, bool init, bool changeUnchangedCosmetics, bool changeColorPref) {
            ChangeHat(cosmeticsData.hatId, changeUnchangedCosmetics);
            if (init && PlayableEntity is OwnedPlayerController ownedPlayerController) {
                // If the player may use pets and the chosen pet is an emote, the pet is cleared
                // and the chosen clothes are kept.
                bool mutuallyExclusive = CosmeticsHandler.Instance.CanUsePet(ownedPlayerController) && CosmeticsHandler.Instance.IsPetEmote(cosmeticsData.petId);
                if (mutuallyExclusive) {
                    ChangePet(CosmeticsHandler.NoPet, true, changeUnchangedCosmetics);
                    ChangeClothes(cosmeticsData.clothesId, changeUnchangedCosmetics);
                } else {
                    // Any real pet id, one that is neither empty nor NoPet, removes the clothes.
                    // For example, pet x with clothes y shows the pet and no clothes, while an
                    // empty pet id keeps y.
                    if ((!string.IsNullOrEmpty(cosmeticsData.petId)) && (cosmeticsData.petId != CosmeticsHandler.NoPet)) {
                        ChangeClothes(CosmeticsHandler.NoClothes, changeUnchangedCosmetics);
                    } else {
                        ChangeClothes(cosmeticsData.clothesId, changeUnchangedCosmetics);
                    }

                    ChangePet(cosmeticsData.petId, CosmeticsHandler.Instance.CanUsePet(ownedPlayerController), changeUnchangedCosmetics);
                }
            } else if (init && PlayableEntity is RoleController roleController) {
                roleController.SetPetId(cosmeticsData.petId);
                roleController.PetPlayerIfPossible();
            } else {
                ChangeClothes(cosmeticsData.clothesId, changeUnchangedCosmetics);
            }

            // These cosmetics are applied on every path.
            ChangeEyes(cosmeticsData.eyesId, changeUnchangedCosmetics);
            ChangeStinger(cosmeticsData.stingerId, changeUnchangedCosmetics);
            ChangeFart(cosmeticsData.fartId, changeUnchangedCosmetics);
            ChangeCard(cosmeticsData.cardId, changeUnchangedCosmetics);
            ChangeBanner(cosmeticsData.bannerId, changeUnchangedCosmetics);

            // Owned players get the text of the title picked by titleId as their nickname. Every
            // other entity gets the streamer-mode alias.
            if (PlayableEntity is OwnedPlayerController) {
                ChangeNickname(WellcosmeHandler.Get<Title>(cosmeticsData.titleId).titleText);
            } else {
                ChangeNickname(streamerModePlayerAlias);
            }

            // The colour changes only when asked for. ChangeColor is called with its defaults, so
            // an owned player's choice is also saved.
            if (changeColorPref) ChangeColor(cosmeticsData.colorCode);
        }

        /// <summary>
        /// Ghost forces guaranteedStartCall. A role controller is restyled for any role except
        /// Crewmate, and an owned player only for Crewmate; when the flag is set, either one is
        /// restyled. An entity that is neither type is left untouched.
        /// </summary>
        public void SetPlayerRole(RoleType playerRole, bool guaranteedStartCall = false) {
            var ownedPlayerController = PlayableEntity as OwnedPlayerController;
            var roleController = PlayableEntity as RoleController;

            if (playerRole == RoleType.Ghost) guaranteedStartCall = true;

            if (roleController != null && (playerRole != RoleType.Crewmate || guaranteedStartCall)) {
                // The steal decision is read before DropUsersCosmetics runs, and it is reused for
                // the death report and the kept kill timer. When stealing, accepting pets and
                // having a pet all hold, the pet is shown without pet use and the clothes are
                // kept. Otherwise a pet that is set and accepted clears the clothes.
                bool shouldStealCosmetics = roleController.ShouldStealCosmetics();
                roleController.DropUsersCosmetics();

                bool acceptsPet = roleController.AcceptsPets();
                bool mutuallyExclusive = shouldStealCosmetics && acceptsPet && roleController.HasSetPet();

                if (mutuallyExclusive) {
                    ChangePet(roleController.GetPetId(), false);
                    ChangeClothes(roleController.GetClothesId());
                } else {
                    if (acceptsPet && roleController.HasSetPet()) {
                        ChangeClothes(CosmeticsHandler.NoClothes);
                    } else {
                        ChangeClothes(roleController.GetClothesId());
                    }

                    ChangePet(roleController.GetPetId(), acceptsPet);
                }

                roleController.MakesDeathReport(shouldStealCosmetics);

                roleController.SetKeepKillTimerActive(shouldStealCosmetics);
            } else if (ownedPlayerController != null && (playerRole == RoleType.Crewmate || guaranteedStartCall)) {
                // Uses the same pet and clothes rule as the init path of UpdateCosmetics, but
                // reads the ids from the owned controller.
                bool mutuallyExclusive = CosmeticsHandler.Instance.CanUsePet(ownedPlayerController) && CosmeticsHandler.Instance.IsPetEmote(WellcosmeHandler.Get<Pet>(ownedPlayerController.GetPetId()));
                if (mutuallyExclusive) {
                    ChangePet(CosmeticsHandler.NoPet, true);
                    ChangeClothes(ownedPlayerController.GetClothesId());
                } else {
                    if ((!string.IsNullOrEmpty(ownedPlayerController.GetPetId())) && ownedPlayerController.GetPetId() != CosmeticsHandler.NoPet) {
                        ChangeClothes(CosmeticsHandler.NoClothes);
                    } else {
                        ChangeClothes(ownedPlayerController.GetClothesId());
                    }

                    ChangePet(ownedPlayerController.GetPetId(), CosmeticsHandler.Instance.CanUsePet(ownedPlayerController));
                }
            }
        }

        /// <summary>
        /// Hat and eyes are always recorded on an owned controller; only the clothes follow the
        /// flag.
        /// </summary>
        public void ChangePlayerCosmetics(string hatId, string clothesId, string eyesId, bool changeUnchangedClothes=true) {
            ChangeHat(hatId);
            ChangeClothes(clothesId, changeUnchangedClothes);
            ChangeEyes(eyesId);
        }

        /// <summary>
        /// Sets the entity's colour and publishes its colour name on the Photon owner; if there is
        /// no PhotonView or owner, the publish is skipped. For an owned player, unChangedColor also
        /// refreshes the presence list outside a party and recolours the controller.
        /// changePlayerPref stores the code in the profile and saves it to the server in the
        /// background.
        /// </summary>
        public void ChangeColor(int color, bool unChangedColor = true, bool changePlayerPref = true) {
            PlayableEntity.SetColor(color);
            // The room knows the player's colour by its name: its owner's property (the one the Stalker reads).
            PlayableEntity.PhotonView?.Owner?.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { [Managers.PeerInfo.PlayerColorKey] = Managers.PeerInfo.ColorName(color) });

            if (PlayableEntity is OwnedPlayerController localPlayerController) {
                if (unChangedColor) {
                    //check if should update players in UI
                    if (!localPlayerController.IsParty()) PresenceHandler.Instance.UpdatePlayersInUI();

                    //Update player Sprite
                    localPlayerController.SetColor(color);
                }

                if (changePlayerPref) {
                    PlayerProfileHandler.Instance.LocalPlayerCosmetics.colorCode = color;
                    //Update save on server
                    PlayerProfileHandler.Instance.SaveDataOnServerBackground();
                }
            }
        }

        /// <summary>
        /// Any pending delayed change is stopped first, so only the latest request lands. Two calls
        /// 0.5 s apart with a 1 s delay apply only the second colour, 1.5 s after the first call.
        /// </summary>
        public void ChangeColorWithDelay(int color, bool setChosenColor=true, float delay = 1f) {
            StopChangeColorCoroutine();
            changeColorCoroutine = StaticCoroutine.instance.StartCoroutine(C_ChangeColorWithDelay(color, setChosenColor, delay));
        }

        private void StopChangeColorCoroutine() {
            if (changeColorCoroutine != null) StaticCoroutine.instance.StopCoroutine(changeColorCoroutine);
        }

        private IEnumerator C_ChangeColorWithDelay(int color, bool setChosenColor=true, float delay = 1f) {
            yield return new WaitForSeconds(delay);
            // setChosenColor is passed on as changePlayerPref, and unChangedColor keeps its
            // default of true.
            ChangeColor(color, changePlayerPref: setChosenColor);
        }

        private void ChangeReadyState(int state) {
            PlayableEntity.SetReady(state == 1);
        }

        private void ChangeNoMicMode(bool state) {
            // Turning no-mic mode on first stops voice on every spawned PlayerController, this one
            // included. Turning it off only sets the flag.
            if (state) {
                foreach (var player in SpawnedPlayerCollection.Instance.GetCollection()) {
                    var playableEntity = player.PlayableEntity;

                    if (playableEntity == null) continue;
                    if (playableEntity is PlayerController playerController) playerController.PlayerSyncHandler.StopVoice();
                }
            }

            PlayableEntity.SetNoMicMode(state);
        }

        private void ChangeVoiceBanned(bool state) {
            PlayableEntity.SetVoiceBanned(state);
        }

        private void ChangeIsTestingMic(bool state) {
            PlayableEntity.SetIsTestingMic(state);
        }

        /// <summary>
        /// Clothes, eyes and pet below follow the same pattern: the entity's visible change always
        /// happens, and the id is recorded on an owned controller only when the flag is true.
        /// </summary>
        public void ChangeHat(string hatId, bool changeUnchangedHats = true) {
            PlayableEntity.ChangeHats(hatId);

            if (!changeUnchangedHats)
                return;

            if (PlayableEntity is OwnedPlayerController ownedPlayerController) {
                ownedPlayerController.SetHatId(hatId);
            }
        }

        public void ChangeClothes(string clothesId, bool changeUnchangedClothes = true) {
            PlayableEntity.ChangeClothes(clothesId);

            if (!changeUnchangedClothes)
                return;

            if (PlayableEntity is OwnedPlayerController ownedPlayerController) {
                ownedPlayerController.SetClothesId(clothesId);
            }
        }

        public void ChangeEyes(string eyesId, bool changeUnchangedEyes = true, bool changeWellGhost = true, bool useGhostCheck = true) {
            PlayableEntity.ChangeEyes(eyesId, changeWellGhost, useGhostCheck);

            if (!changeUnchangedEyes)
                return;

            if (PlayableEntity is OwnedPlayerController ownedPlayerController) {
                ownedPlayerController.SetEyesId(eyesId);
            }
        }

        /// <summary>
        /// Nothing is shown here; the fart id is only recorded on an owned controller.
        /// </summary>
        public void ChangeFart(string fartId, bool changeUnchangedFart = true) {
            if (PlayableEntity is OwnedPlayerController ownedPlayerController) {
                ownedPlayerController.SetFartId(fartId);
            }
        }

        public void ChangePet(string petId, bool canUsePet , bool changeUnchangedPet = true) {
            PlayableEntity.ChangePet(petId, canUsePet);

            if (!changeUnchangedPet)
                return;

            if (PlayableEntity is OwnedPlayerController ownedPlayerController) {
                ownedPlayerController.SetPetId(petId);
            }
        }

        /// <summary>
        /// Only PlayerController entities have a stinger; other entities are passed over.
        /// </summary>
        public void ChangeStinger(string stingerId, bool changeUnchangedStinger = true) {
            if (PlayableEntity is PlayerController playerController) {
                playerController.PlayerStingerHandler.ChangePlayerStinger(stingerId);

                if (!changeUnchangedStinger) return;

                if (playerController is OwnedPlayerController ownedPlayerController) {
                    ownedPlayerController.SetStingerId(stingerId);
                }
            }
        }

        /// <summary>
        /// Banner and card only record the id, and only on an owned controller with the flag set.
        /// </summary>
        public void ChangeBanner(string bannerId, bool changeUnchangedBanner = true) {
            if (PlayableEntity is not OwnedPlayerController ownedPlayerController) return;
            if (!changeUnchangedBanner) return;

            ownedPlayerController.SetBannerId(bannerId);
        }

        public void ChangeCard(string cardId, bool changeUnchangedCard = true) {
            if (PlayableEntity is not OwnedPlayerController ownedPlayerController) return;
            if (!changeUnchangedCard) return;

            ownedPlayerController.SetCardId(cardId);
        }

        private void ChangeNickname(string nickname) {
            PlayableEntity.SetNickname(nickname);

            // Owned players also keep the nickname on the controller, and the presence list is
            // refreshed when they are not in a party.
            if (PlayableEntity is OwnedPlayerController ownedPlayerController) {
                ownedPlayerController.SetNickname(nickname);

                if (ownedPlayerController.IsParty()) return;

                PresenceHandler.Instance.UpdatePlayersInUI();
            }
        }

        #endregion
    }
}
