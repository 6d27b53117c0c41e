/*
 * Drives one banner entry in the collectables UI. Initialize shows the selection outline when the
 * local player's showcase, on this tab's type, holds this banner or the "-1" entry. SetBought
 * moves the entry under the gem store container. CheckIfLocked looks the banner up in the shared
 * banners collection to set its overlay and price tag, or moves some battle-pass point banners
 * into the showcase rewards container. The bufferPosition that CheckIfLocked records on that move
 * is the position SetBought restores, and both methods find their containers by scene object name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class BannerPrefabHandler : BaseUnlockablePrefabHandler {
    [Header("Banner UI")]
    [SerializeField] Image selectedOutline;
    [SerializeField] Image noneIcon;

    public override void Initialize(Handlers.LobbyHandlers.CollectablesTabHandler tab) {
        this.currentTab = tab;
        // Reward image and tier are set before any early return, so they are refreshed even when
        // there is no showcase data and the outline is turned off.
        SetRewardImage();
        SetTier();

        if(showcaseData == null) {
            SelectHandlerActive(false);
            return;
        }

        // Only the local player's showcase can mark an entry as selected; a showcase with another
        // UID leaves the outline off.
        if(showcaseData.uid == PlatformSettings.GetUID()) {
            // When Showcase Is On The Current Selected Category
            if(showcaseData.patch.type == tab.GetTabType()) {
                // When Showcase Is Equipped (Always Assume Equipped When No None)
                if(showcaseData.patch.id == parsedRewardID) {
                    SelectHandlerActive(true);
                    return;
                } else {
                    // If None Is The Equipped To This Tab By Assumption As Well
                    if(parsedRewardID == "-1") {
                        SelectHandlerActive(true);
                        return;
                    }
                }
            }
        }

        SelectHandlerActive(false);
    }

    public override void SetBought() {
        if(GameObject.Find("GemStoreContainer")) {
            // Assigning transform.parent keeps the world position, so the local position, rotation
            // and scale are reset right after to fit the container; bufferPosition holds the
            // grid-snapped position if CheckIfLocked moved this entry.
            this.transform.parent = GameObject.Find("GemStoreContainer").transform;

            this.transform.localPosition = bufferPosition;
            this.transform.localRotation = Quaternion.identity;
            this.transform.localScale = Vector3.one;

            GemStoreHandler gemStoreHandler = GameObject.Find("GemStoreContainer").GetComponent<GemStoreHandler>();
            gemStoreHandler.AddNewReward(this);
        }
    }

    public override bool CheckIfLocked() {
        // Any id other than "-1" is searched in the shared banners collection; "-1" and ids with
        // no matching entry fall to the end and return true with the overlay shown.
        if(!parsedRewardID.Equals("-1")) {
            BannersCollection banners = GameObject.Find("SharedStaticDataContainer").GetComponent<SharedStaticDataContainer>().GetBannersCollection();

            foreach (BannersCollection.Data bannerData in banners.banners) {
                if(bannerData.bannerId.Equals(parsedRewardID)) {
                    // Type matching ignores case, so "Basic" and "BASIC" both take the first case.
                    switch (bannerData.type.ToLower()) {
                        case "basic": {
                            int blackLotusCost = bannerData.price;

                            // For basic banners, true means already bought: the splash overlay
                            // shows and the price tag hides. Otherwise the price goes into the gem
                            // tag, the gem cost object shows, the coin cost object hides and false
                            // is returned.
                            if(cachedBoughtRewards.Contains(parsedRewardID)) {
                                EnableSplashOverlay(true);
                                EnablePriceTag(false);
                                return true;
                            }

                            EnableSplashOverlay(false);
                            EnablePriceTag(true);

                            if(gemsPriceTag != null) {
                                gemsPriceTag.text = blackLotusCost.ToString();
                            } else {
                                Debug.LogError("[Gem Store Handler] : Gems Price Tag Not Defined!");
                            }

                            if(gemCostObject != null) {
                                gemCostObject.SetActive(true);
                            }

                            if(coinCostObject != null) {
                                coinCostObject.SetActive(false);
                            }

                            return false;
                        }
                        case "bp_point":
                            // Default To Parent To New Container
                            string bpPointContainerName = "ShowcaseRewardsContainer";

                            // Check If Locked, If Not, Move Object To New Container
                            if(bannerData.gridX == 0 && bannerData.gridY == 0) {
                                if(bannerData.battlePassLockObject != null) {
                                    if(bannerData.battlePassLockObject.pointLock) {
                                        if(GameObject.Find(bpPointContainerName) == null) {
                                            // This break and the ones below leave the switch, not
                                            // the loop, so the scan goes on and, without another
                                            // matching entry, ends in the final branch returning
                                            // true.
                                            break;
                                        }

                                        // Parent To BP-Containers
                                        this.transform.parent = GameObject.Find(bpPointContainerName).transform;

                                        // Add Lock To BP-Container Lock
                                        GameObject.Find(bpPointContainerName).GetComponent<LockedObject_ShowcaseContainer>().AddLockedReward(this);

                                        // Round Grid X & Y
                                        int gridX = Mathf.RoundToInt(this.GetComponent<RectTransform>().localPosition.x / 230);
                                        // Positions snap to a 230 by -200 grid. For example, a
                                        // local position of (470, -390) gives cell (2, 2) and is
                                        // moved to (460, -400). Dividing y by -200 makes rows
                                        // below the origin positive.
                                        int gridY = Mathf.RoundToInt(this.GetComponent<RectTransform>().localPosition.y / -200);

                                        // Update Locations
                                        this.GetComponent<RectTransform>().localPosition = new Vector3(gridX * 230, gridY * -200);
                                        // Kept so SetBought can restore this snapped position
                                        // after reparenting.
                                        bufferPosition = this.GetComponent<RectTransform>().localPosition;

                                        // Add To BP Collections
                                        if(GameObject.Find("Collection - BP Tab - 2") == null) {
                                            break;
                                        }

                                        GameObject.Find("Collection - BP Tab - 2").GetComponent<AbstractBPScrollingCollection>().AddReward(this);
                                        break;
                                    }
                                }
                            }

                            // bp_point banners use isLocked instead of a price tag: bought ones
                            // get the overlay, isLocked false and true; others get isLocked true
                            // and false.
                            if(cachedBoughtRewards.Contains(parsedRewardID)) {
                                // Set Buttons
                                EnableSplashOverlay(true);
                                isLocked = false;

                                // Return Result
                                return true;
                            }

                            // Set Buttons
                            EnableSplashOverlay(false);
                            isLocked = true;

                            // Return Result
                            return false;
                        // Level banners leave the switch and, unless a later entry matches, end in
                        // the final branch returning true.
                        case "level":
                            break;
                    }
                }
            }
        }

        // None Level / Select Nothing
        EnableSplashOverlay(true);
        return true;
    }
}
