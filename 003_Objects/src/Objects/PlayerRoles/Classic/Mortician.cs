/*
 * Implements the Mortician role's forensics ability through a cloned HUD button. When a body is
 * closer than 1 by GetDistanatobody, a click recolours it with its owner's colour for
 * ABILITY_COOLDOWN seconds and replicates the material to others. The button's cooldown comes from
 * a "Turn On Forensics" value in the local cache, capped each round at the kill cooldown option.
 * Update counts the use down, reverts the body when the use ends, and keeps the body's exit
 * listener sending a forensic replication. OnReplication handles outline messages and forensic
 * messages; the latter reset every local Mortician's cooldown and apply the replicated colour
 * material to the matching body.
 */
using System;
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
    [RegisterRole(RoleType.Mortician)] 
    public partial class Mortician : Goose {
        /// <summary>
        /// Seconds of each use; useTimer is set to this on activation and counted down by Update.
        /// </summary>
        private const int ABILITY_COOLDOWN = 3;

        private UICooldownButton button;
        /// <summary>
        /// Seconds left in the current use; zero or less means idle.
        /// </summary>
        private float useTimer;
        /// <summary>
        /// True from activation until useTimer runs out.
        /// </summary>
        public bool currentlyUsing;
        /// <summary>
        /// Not cleared when a use ends, so Update keeps re-adding its exit listener and OnDeath can
        /// still revert it.
        /// </summary>
        private BodyHandler currentBody;
        /// <summary>
        /// Friend code of the examined body's parent player.
        /// </summary>
        private string bodyOriginalOwner;

        public override string Name => "Mortician";
        public override string SpotlightText => "One must get all the evidence before becoming ghost!";

        public override int Difficulty => 2;

        public override void Start() {
            base.Start();

            GameObject buttonObject = Instantiate(HudManager.Instance.UseButton.gameObject, HudManager.Instance.transform, true);
            buttonObject.transform.localPosition = new Vector3(0, 3.0f, 0);
            buttonObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            buttonObject.GetComponent<PassiveButton>().OnClick.RemoveAllListeners();
            UICooldownButton morticianButton = buttonObject.AddComponent<UICooldownButton>();

            SpriteRenderer[] sprites = GetComponents<SpriteRenderer>();
            SpriteRenderer imageToUse = buttonObject.GetComponent<SpriteRenderer>();
            imageToUse.sprite = sprites[0].sprite;

            buttonObject.SetActive(false);
            buttonObject.SetActive(true);
            morticianButton.isInteractable = false;

            morticianButton.OnInteractHandler += OnForensicsClicked;
            button = morticianButton;

            // Only a living Mortician starts on the cached cooldown.
            if (IsAlive)
            { 
                GameManager.Instance.Cache.LocalCache.TryGetValue<uint>("Turn On Forensics",
                    out uint  totalIncreaseCooldown);
                button.SetCooldown(totalIncreaseCooldown);
            }

            useTimer = 0;
        }

        public override void OnStartRound() {
            GameConstants.Initialize();
            GameManager.Instance.Cache.LocalCache.TryGetValue<uint>("Turn On Forensics",
                out uint totalIncreaseCooldown);

            // The round cooldown is the smaller of the kill cooldown option and the cached value,
            // and a tie uses the kill cooldown. For example, with a kill cooldown of 25, a cached
            // 30 gives 25 and a cached 20 gives 20.
            if (GameHandler.Instance!.SettingsHandler.GetCurrentGameOptions()
                    .GetNumber(Int32OptionNames.KillCooldown) <=
                (float)totalIncreaseCooldown)
            {
                button.SetCooldown(
                    GameHandler.Instance!.SettingsHandler.GetCurrentGameOptions()
                    .GetNumber(Int32OptionNames.KillCooldown), true);   
            }
            else
            {
                button.SetCooldown(
                    totalIncreaseCooldown, true);       
            }
            
            useTimer = 0;
        }

        public override void Update() {
            base.Update();
            
            // Counts down by frame time; on the frame it crosses zero the use ends and, if there
            // is a body, its outfit, colour material and target flag are restored.
            if (useTimer > 0) {
                useTimer -= Time.deltaTime;

                if (useTimer <= 0) {
                    ZeroUtilities.LogMessage(Name + " is no longer current using their ability.", "DARKBLUE");
                    currentlyUsing = false;

                    if (currentBody == null) {
                        return;
                    }

                    currentBody.RevertOutfit();
                    currentBody.SetColorMat();
                    currentBody.isTarget = false;
                }
            }

            if (currentBody == null) {
                return;
            }

            // Every frame with a body, the exit listeners are replaced by a single one that
            // replicates the forensic event; the lambda reads currentBody when it fires, not when
            // it is added.
            DeadBody component = currentBody.GetComponent<DeadBody>();
            component.onExit.RemoveAllListeners();
            component.onExit.AddListener(() => {
                PlayerManager.Instance.SendBodyForensicReplication(GameData.Instance.GetPlayerById(currentBody.PlayerId).Object.FriendCode);
            });
        }

        private void OnForensicsClicked() {
            if (!CanActivate()) {
                return;
            }

            // Bodies are sorted by distance, and the chosen one is the nearest that appears only
            // once in the list and is closer than 1, so a body listed twice is never picked.
            var body = PlayerUtilities.AllBodies.OrderBy(PlayerUtilities.GetDistanatobody).ToList();
            var lowestBody = body.FirstOrDefault(x => body.Count(z => z == x) == 1 && PlayerUtilities.GetDistanatobody(x) < 1);

            if (lowestBody == null) {
                return;
            }

            currentlyUsing = true;
            currentBody = lowestBody;
            // Starts the 3-second use that Update counts down.
            useTimer = ABILITY_COOLDOWN;

            // The body's owner is found from ParentId, but when the body's PlayerId is the
            // Mortician's own, the Mortician's outfit colour and entity are used instead.
            var current = GameData.Instance.GetPlayerById(currentBody.ParentId);
            var currentPlayer = current.Object;
            var currentFriendCode = currentPlayer.FriendCode;
            bodyOriginalOwner = currentFriendCode;
            var colorMat = currentBody.PlayerId == OwnerEntity.Player.PlayerId
                ? OwnerEntity.Player.GetDefaultOutfit().ColorId
                : currentPlayer.GetDefaultOutfit().ColorId;

            currentBody.SetSpot();
            currentBody.GetComponentInChildren<SpriteRenderer>().material = HatManager.Instance.PlayerMaterial;
            currentBody.SetColor(currentBody.PlayerId == OwnerEntity.Player.PlayerId ? OwnerEntity : PlayerManager.Instance.GetPlayableEntityFromPlayerControlFriendCode(currentFriendCode));

            // Other clients receive the body's ParentId and the colour id.
            PlayerManager.Instance.SendBodyForensicMatReplication(currentBody.ParentId, colorMat);
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
            base.OnDeath(deathReason);

            if (currentBody == null) {
                return;
            }

            // A Mortician who dies during or after a use reverts the last examined body.
            currentBody.RevertHandler();
        }

        /// <summary>
        /// Without an examined body nothing happens; otherwise the heartbeat sound is stopped
        /// unless GetSound("HeartBeat").IsM_Null() is true.
        /// </summary>
        public override void OnDestroy() {
            if (currentBody == null) {
                return;
            }

            if (!SoundManager.Instance.GetSound("HeartBeat").IsM_Null()) {
                PlayerUtilities.StopHeartBeatSound();
            }
        }

        public override void OnReplication(params string[] replicationData) {
            switch (replicationData[0]) {
                case ReplicationKeys.BodyReplicationKey:
                    // Body messages carry a friend code at [2], and that player's bodies are found
                    // by ParentId. With several, the first one closer than 1 is used and First
                    // throws if none is; with exactly one it is used at any distance, and with
                    // none bodies[0] throws.
                    var bodies = PlayerUtilities.AllBodies.Where(x => x.ParentId ==
                                                                      PlayerManager.Instance
                                                                          .GetPlayableEntityFromPlayerControlFriendCode(replicationData[2])
                                                                          .Player.PlayerId).ToList();

                    var body = bodies.Count > 1 ? bodies.First(x => PlayerUtilities.GetDistanatobody(x) < 1) : bodies[0];

                    if (!body) {
                        return;
                    }

                    // The outline is AcceptedGreen only when [2] equals DangerOutlineKey, and
                    // clear otherwise.
                    body.outlineColor = replicationData[2] switch {
                        ReplicationKeys.DangerOutlineKey => Palette.AcceptedGreen,
                        _ => Color.clear
                    };

                    var component = body.GetComponent<DeadBody>();
                    component.onExit.RemoveAllListeners();
                    // The exit listeners are replaced by one that restores the body's shader, a
                    // black outline, its opacity flags and its handler state.
                    component.onExit.AddListener(() => {
                        body.SetMatToShader();
                        body.outlineColor = Color.black;
                        body.lowerOpacity = false;
                        body.revertLower = false;
                        body.RevertHandler();
                        body.GetComponentInChildren<SpriteRenderer>().material.SetFloat("_Outline", 1);
                        body.GetComponentInChildren<SpriteRenderer>().material.SetColor("_OutlineColor", body.outlineColor);
                        body.RevertOpacity();
                    });

                    break;

                case ReplicationKeys.BodyForensicKey:
                    // When the cache holds the forensics value, every Mortician among the local
                    // player's entities has its button cooldown reset to that value and marked as
                    // cooling down.
                    if (GameManager.Instance.Cache.LocalCache.TryGetValue<uint>("Turn On Forensics",
                        out uint totalIncreaseCooldown))
                    {
                        foreach (var entity in GameHandler.Instance!.LocalPlayer.Entities)
                        {
                            if (entity.Role as Mortician == null)
                            {
                                continue;
                            }
                            var currentMortician = (Mortician)entity.Role;
                            currentMortician.button.ResetCooldown(totalIncreaseCooldown);
                            currentMortician.button.isCoolingDown = true;
                        }
                    }

                    // Forensic messages carry the friend code at [1] and a colour name at [2]; the
                    // body is chosen the same way as for body messages.
                    var bodiesToGet = PlayerUtilities.AllBodies.Where(x => x.ParentId ==
                                                                         PlayerManager.Instance
                                                                             .GetPlayableEntityFromPlayerControlFriendCode(replicationData[1])
                                                                             .Player.PlayerId).ToList();

                    var bodyToUse = bodiesToGet.Count > 1
                        ? bodiesToGet.First(x => PlayerUtilities.GetDistanatobody(x) < 1)
                        : bodiesToGet[0];


                    if (!bodyToUse) {
                        return;
                    }

                    // The colour name is parsed to EMaterialColors, falling back to None. Only
                    // when ColorToMaterialEnum yields a material is the outline keyword disabled,
                    // the body and back colours set, and the body flagged as recoloured.
                    if (ColorToMaterialEnum
                        .GetColor(Enum.TryParse<EMaterialColors>(replicationData[2], out var color)
                            ? color
                            : EMaterialColors.None, out var mat)) {
                        bodyToUse.GetComponentInChildren<SpriteRenderer>().material.DisableKeyword("OUTLINE_ON");
                        bodyToUse.GetComponentInChildren<SpriteRenderer>().material.SetColor("_BodyColor", mat.Color);
                        bodyToUse.GetComponentInChildren<SpriteRenderer>().material.SetColor("_BackColor", mat.BackColor);
                        bodyToUse.modifiedColor = true;
                        bodyToUse.currBodyColor = mat;
                        bodyToUse.modifiedByISH = true;
                    }

                    break;
            }
        }
    }
}
