/*
 * Gives the Medium role an extra HUD button that runs a one-shot seance. Start clones the game's
 * use button, OnStartRound enables it with no cooldown, and a click runs OnMediumClick. The click
 * flags hide-and-seek on the game manager, collects impostor targets and, on a percentage roll,
 * sends each target a randomly drawn task paired with a random crewmate's vote. It then picks a
 * player by vote count from the targets plus the owner, and sends a seance carrying that player's
 * name and a colour image. Each return after the CanActivate check disables the button, and death
 * destroys it.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic {
    [Preserve]
    [RegisterRole(RoleType.Medium)]
    public partial class Medium : Goose {
        /// <summary>
        /// Set once in Start; OnStartRound and OnDeath dereference it, so both rely on Start having
        /// run first.
        /// </summary>
        private UICooldownButton button;

        public override string Name => "Medium";
        public override string SpotlightText => "The spirits jump to answer my call!";
        public override int Difficulty => 2;

        public override void Start() {
            base.Start();
            // Clones the HUD use button under the HUD transform, keeping its world position (the
            // true argument), then moves it 3 units up and scales it to 80%.
            GameObject buttonObject = Instantiate(HudManager.Instance.UseButton.gameObject, HudManager.Instance.transform, true);
            buttonObject.transform.localPosition = new Vector3(0, 3.0f, 0);
            buttonObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // Removes the clone's inherited click listeners so it does not perform the use action
            // it was copied from.
            buttonObject.GetComponent<PassiveButton>().OnClick.RemoveAllListeners();
            UICooldownButton mediumButton = buttonObject.AddComponent<UICooldownButton>();

            // The button image comes from the first SpriteRenderer on this role's own GameObject,
            // so that object must carry at least one.
            SpriteRenderer[] sprites = GetComponents<SpriteRenderer>();
            SpriteRenderer imageToUse = buttonObject.GetComponent<SpriteRenderer>();
            imageToUse.sprite = sprites[0].sprite;

            // Deactivating and reactivating the clone runs OnDisable and OnEnable on its
            // components, including the newly added UICooldownButton.
            buttonObject.SetActive(false);
            buttonObject.SetActive(true);
            // Stays non-interactable until OnStartRound turns it on.
            mediumButton.isInteractable = false;

            mediumButton.OnInteractHandler += OnMediumClick;
            button = mediumButton;
        }

        public override void Update() {
            base.Update();

            UpdateMediumButton();
        }

        /// <summary>
        /// Each round re-initialises GameConstants, enables the button and zeroes its cooldown, so
        /// the seance is usable straight away.
        /// </summary>
        public override void OnStartRound() {
            GameConstants.Initialize();
            button.isInteractable = true;
            button.SetCooldown(0);
        }

        private void OnMediumClick() {
            if (!CanActivate()) {
                return;
            }

            // Hide-and-seek and its start time are set on the shared GameManager before any target
            // check, so they stay set even when the button is then disabled for lack of targets.
            GameManager.Instance.IsHideAndSeek = true;
            GameManager.Instance.TimeHideAndSeekStarted = DateTimeExtensions.GetAdjustedNow();

            List<PlayableEntity> possibleTargets = GetImpostorTargets();

            if (possibleTargets.Count <= 0) {
                DisableButton();
                return;
            }

            // Integer RandomRange excludes the upper bound, so the roll is 0–99; a setting of 30
            // passes on 31 of 100 rolls (0 through 30).
            int randomNumber = Random.RandomRange(0, 100);
            if (randomNumber <= GameManager.Instance.LogicOptions.GetCurrentBaseGameOptions().ImpostorSeeRoles) {
                // The task pool is the emergency-button list when that mini-game modifier is
                // active, otherwise the default names; ToHashSet().ToList() removes duplicates so
                // no task is drawn twice.
                List<string> currentTasks = (GameManager.Instance.MiniGameModifiers.Modifiers.ContainsKey(GameManager.MiniGameModifier.EmergencyButtonTasks) ? GameModifierHandler.EmergencyButtonTasks : MiscStrings.Default_Task_Names).ToHashSet().ToList();

                if (currentTasks.Count <= 0) {
                    DisableButton();
                    return;
                }

                foreach (var possibleTarget in possibleTargets) {
                    // Each target gets a random vote from living crewmates other than itself,
                    // compared by friend code; a null vote skips the target without using up a
                    // task.
                    PlayerVoteArea randomPlayerVote = MeetingUtilities.GetRandomVote(
                    MeetingVoteUtilities.PlayerControlsToVotes(PlayerManager.Instance.PlayableEntities
                        .Where(x => x.Role.IsCrewmate && x.IsAlive && x.Player.FriendCode != possibleTarget.Player.FriendCode).ToList()));

                    if (randomPlayerVote == null) {
                        ZeroUtilities.LogMessage("Random player vote is null for possible target: " + possibleTarget.Player.Data.DefaultOutfit.PlayerName);
                        continue;
                    }

                    // Drawing and removing a task gives each target a different one; with 3 tasks
                    // and 5 targets the third send empties the pool and ends the seance before the
                    // final seance step.
                    int randomIndex = Random.RandomRange(0, currentTasks.Count);
                    string task = currentTasks[randomIndex];
                    int indexToInsertAt = Random.RandomRange(0, 2);

                    currentTasks.RemoveAt(randomIndex);
                    // The last argument is a random int from 0 to 9.
                    PlayerManager.Instance.SendPolymorphTask(possibleTarget, task, PlayerManager.Instance.GetPlayableEntityFromPlayerVote(randomPlayerVote), Random.RandomRange(0, 10));

                    // If there are no more tasks, stop seance
                    if (currentTasks.Count <= 0) {
                        DisableButton();
                        return;
                    }
                }
            }

            // The owner is inserted at index 0 to Count-1, so it always lands before the last
            // target, and is then tallied with the others.
            int randomIndexToInsert = Random.RandomRange(0, possibleTargets.Count);
            possibleTargets.Insert(randomIndexToInsert, OwnerEntity);
            List<PlayerVoteArea> playerVotes = MeetingVoteUtilities.PlayerControlsToVotes(possibleTargets);
            // First() needs MostVotedPlayerNames to return at least one name; that name is looked
            // up again to get its vote area.
            string deadPlayer = MeetingVoteUtilities.MostVotedPlayerNames(playerVotes).First();
            PlayerVoteArea olderPlayer = MeetingVoteUtilities.GetPlayerVoteAreaWithPlayerName(deadPlayer);

            // The chosen player's outfit colour id selects the matching role-animation image; ids
            // outside 0–17 use the red one.
            Sprite color = DestroyableSingleton<TranslationController>.Instance.GetImage(olderPlayer.DefaultOutfit.ColorId switch {
                0 => ImageNames.RedRoleAnimation,
                1 => ImageNames.BlueRoleAnimation,
                2 => ImageNames.GreenRoleAnimation,
                3 => ImageNames.PinkRoleAnimation,
                4 => ImageNames.OrangeRoleAnimation,
                5 => ImageNames.YellowRoleAnimation,
                6 => ImageNames.BlackRoleAnimation,
                7 => ImageNames.WhiteRoleAnimation,
                8 => ImageNames.PurpleRoleAnimation,
                9 => ImageNames.BrownRoleAnimation,
                10 => ImageNames.CyanRoleAnimation,
                11 => ImageNames.LimeRoleAnimation,
                12 => ImageNames.MaroonRoleAnimation,
                13 => ImageNames.RoseRoleAnimation,
                14 => ImageNames.BannaRoleAnimation,
                15 => ImageNames.GrayRoleAnimation,
                16 => ImageNames.TanRoleAnimation,
                17 => ImageNames.CoralRoleAnimation,
                _ => ImageNames.RedRoleAnimation
            });
            // Sends the seance and disables the button, so it works once per round.
            PlayerManager.Instance.SendSeance(deadPlayer, color);
            DisableButton();
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
            base.OnDeath(deathReason);
            // The cloned HUD button is removed after the base death handling.
            GameObject.Destroy(button.gameObject);
        }
    }
}
