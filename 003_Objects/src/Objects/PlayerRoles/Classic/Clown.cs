/*
 * Gives the Clown a Helium Prank cooldown button in place of venting and secret passageways. Start
 * builds the button hidden with a 20 second cooldown, OnStartRound starts that cooldown, and a
 * replicated SyncStartRound posts a chat line and reruns OnStartRound. A click halves shoeSize,
 * reattaches the hat to the player's sprite, and keeps a hidden clone whose scale changes
 * reposition the hat, then sends the size by RPC. OnDeath doubles shoeSize back, and OnDestroy
 * destroys the clones and resets this player's shoe displays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Logger = Utilities.Logger;
using Object = UnityEngine.Object;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Clown)]
    public partial class Clown : Duck
    {
        private const float HELIUM_COOLDOWN = 20f;
        private UICooldownButton heliumPrank;
        /// <summary>
        /// Hidden clones created by clicks; OnDestroy destroys the remaining ones and clears the
        /// list.
        /// </summary>
        private readonly List<GameObject> heliumRefObjects = new List<GameObject>();
        public override string Name => "Clown";
        public override string SpotlightText => "Your funniest friend is the Saboteur.";
        public override int Difficulty => 0;
        public override bool HasSpotlightOverride => false;
        
        protected override bool CanVent => false;
        protected override bool CanUseSecretPassageways => false;

        #region Helium Prank Start
        
        public override void Start()
        {
            base.Start();
            heliumPrank = UIButtonFactory.CreateCooldownButton("HeliumPrank Button", "Helium Prank", OnHeliumClick);
            heliumPrank.SetColor(Color.black, Array.Find(GameManager.Instance.roleColors, a => a.roleType == RoleType.BloodContractor).color);
            heliumPrank.txt_electricity.text = "Placed USB Device:\n<color=green>ACTIVE</color>";
            heliumPrank.CooldownTime = HELIUM_COOLDOWN;
            heliumPrank.TimerTextColor(Color.green);
            // Checked when the cooldown ends. With CooldownTime 20, neither branch runs. At 5 the
            // timer text turns red. At 3 it turns red, then magenta, and the caption switches to
            // FUSE OUT.
            heliumPrank.OnCooldownOver += () =>
            {
                if (heliumPrank.CooldownTime <= 6)
                {
                    heliumPrank.TimerTextColor(Color.red);
                }

                if (heliumPrank.CooldownTime <= 3)
                {
                    heliumPrank.TimerTextColor(Color.magenta);
                    heliumPrank.txt_electricity.text = "Placed USB Device:\n<color=red>FUSE OUT</color>";
                }
            };
            
            heliumPrank.gameObject.SetActive(false);
        }
        
        public override void OnStartRound()
        {
            base.OnStartRound();

            heliumPrank.GetComponent<UICooldownButton>().StartCooldown();
        }

        private void OnHeliumClick()
        {
            // Without a player, nothing happens, including the statistic.
            if (!PlayerAccessor(out _))
                return;
            
            GameManager.Instance.LogStatistic(Statistic.AbilitiesUsed, PlayerId, (int)RoleAction.AbilityUsed);

            // Scale shoe sizes
            shoeSize *= 0.5f;
            
            // Set local shoes inverted flag
            bool shoeInvertFlag =
                Object.FindObjectsOfType<PlayerCosmeticsHandler>()
                    .Where(a => !a.IsBot)
                    .Any(z => z.PlayerCosmetics.ShoeID == "shoes_officialswap");
            // Shoes invert locally when any non-bot player wears shoes_officialswap, and the flag
            // is written to every shoe of this player.
            for (int i = 0; i < RepresentingPlayer.MyShoes.Length; i++)
                RepresentingPlayer.MyShoes[i].InvertLocalShoes = shoeInvertFlag;

            // begin using hats
            if (RepresentingPlayer.myCosmetic.hatImage.sprite != null && RepresentingPlayer.hasOwnHat)
            {
                // Runs only when a hat sprite exists and the player has its own hat. idx gives
                // sortingOrder 2 + idx and a z of newT's z minus (idx × 0.01 + 0.01): idx 0 gives
                // order 2 and 0.01 below, idx 1 gives order 3 and 0.02 below.
                foreach (var transforms in RepresentingPlayer.hatOrientations)
                {
                    var idx = RepresentingPlayer.hatOrientations.IndexOf(transforms);

                    if (LayoutView.Instance.GetCardUIFromID(PlayerId, out CardUI card))
                    {
                        if (card != null) card.hatImage.sprite = RepresentingPlayer.myCosmetic.hatImage.sprite;
                    }

                    foreach (var t in PlayManager.Instance.GetAllPlayers())
                    {
                        // Only this role's player is handled, and the break stops the search at
                        // the first match.
                        if (t == null || t.PlayerId != PlayerId) continue;

                        var playerObj = t.gameObject;
                        // Reads the sprite renderer after the null check above.
                        var flipX = playerObj.GetComponent<SpriteRenderer>().flipX;

                        // A flipped sprite mirrors the orientation in the hatOrientations entry
                        // itself: x 0.3 becomes 0.7 and zRot changes sign.
                        if (flipX)
                        {
                            transforms.x = 1 - transforms.x;
                            transforms.zRot = -transforms.zRot;
                        }

                        var hatRenderer = t.hatHolder.GetComponent<SpriteRenderer>();
                        var hatTransform = t.hatHolder.transform;

                        hatRenderer.sortingLayerName = "HUD";
                        hatRenderer.sortingOrder = 2 + idx;

                        hatTransform.parent = playerObj.transform;
                        hatTransform.localRotation = Quaternion.AngleAxis(transforms.zRot, Vector3.forward);

                        // The clone is parented under the player with its world position kept,
                        // then deactivated and flagged HideAndDontSave; its ObjectModifier
                        // listener repositions the hat.
                        GameObject refObject = Instantiate(playerObj, playerObj.transform, true);
                        heliumRefObjects.Add(refObject);

                        DontDestroyOnLoad(refObject);
                        refObject.SetActive(false);
                        refObject.hideFlags = HideFlags.HideAndDontSave;

                        ObjectModifier modifier = refObject.AddComponent<ObjectModifier>();

                        modifier.onValueChanged.AddListener((oldT, newT) =>
                        {
                            if (!RepresentingPlayer.hasOwnHat) return;

                            // When the x scale changes sign, the orientation is mirrored again.
                            // Then x = newScale.x × (0.5 − refScale.x × t.x), so with both scales
                            // 1 and t.x 0.3 the hat sits at 0.2.
                            if (oldT.localScale.x > 0 != newT.localScale.x > 0)
                            {
                                transforms.x = 1 - transforms.x;
                                transforms.zRot = -transforms.zRot;
                            }

                            hatTransform.localPosition = new()
                            {
                                x = newT.localScale.x * (-refObject.transform.localScale.x * transforms.x + 0.5f),
                                y = newT.localScale.y * (-refObject.transform.localScale.y * transforms.y + 0.5f),
                                z = newT.localPosition.z - idx * 0.01f - 0.01f
                            };
                        });

                        break;
                    }
                }
            }

            // end using hats

            RepresentingPlayer.RpcSetGhostSizes(shoeSize);
        }
        
        /// <summary>
        /// Doubling undoes one halving: a size of 1 goes to 0.5 after one click and back to 1, but
        /// after two clicks 0.25 only returns to 0.5.
        /// </summary>
        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            base.OnDeath(deathReason);
            
            // Revert shoe sizes
            shoeSize *= 2f;
            for (int i = 0; i < RepresentingPlayer.MyShoes.Length; i++)
                RepresentingPlayer.MyShoes[i].InvertLocalShoes = false;
            RepresentingPlayer.hatHolder.GetComponent<SpriteRenderer>().flipX = false;
            
            // Shoe images on this player's card in the role's view are unflipped only when the
            // view and the card exist.
            LayoutView view = UserInterface.GetView(ViewName) as LayoutView;
            if (view != null)
            {
                CardUI card = view.GetCardUIFromID(PlayerId);
                if (card != null)
                    foreach (var image in card.shoesContainer.images)
                        image.flipX = false;
            }
        }

        public override void OnDestroy() {

            foreach (var refObject in heliumRefObjects)
                if (refObject != null) Destroy(refObject);
            heliumRefObjects.Clear();

            // Every ShoeDisplay attached to this player that has a LocalDisplay gets its flip
            // cleared.
            Object[] shoes = FindObjectsOfType(typeof(ShoeDisplay));
            if (shoes != null) {
                foreach (var shoe in shoes)
                {
                    ShoeDisplay shoeDisplay = shoe as ShoeDisplay;

                    if (shoeDisplay != null && shoeDisplay.playerAttached == PlayerId && shoeDisplay.LocalDisplay)
                    {
                        shoeDisplay.LocalDisplay.flipX = false;
                    }
                }
            }
        }

        /// <summary>
        /// Expects at least one element. SyncStartRound announces the prank in chat and reruns
        /// OnStartRound, which restarts the helium cooldown; any other message goes to the base
        /// role.
        /// </summary>
        public override void OnReplication(params string[] replicationData) {
            Logger.Info("Card data replication data: " + string.Join(", ", replicationData));

            switch(replicationData[0]) {
                //start round       
                case "SyncStartRound":
                    RoomChatController.Instance.AddMessage("" + GetTranslationName() + " has played a prank. Everyone has had their shoe size halved.", false);

                    OnStartRound();
                    break;
                default:
                    base.OnReplication(replicationData);
                    break;
            }
        }
        
        #endregion
    }
}
