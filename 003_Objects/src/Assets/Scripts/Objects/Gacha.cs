using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using ClawMachine;

namespace Assets.Scripts.Objects
{
    [Serializable]
    public partial class GachaMachine {
        // Mandatory parameteres
        public string   machineId;
        public string   licenseId;

        // Optional parameters
        public string           machineName;
        public GachaDateRange   availabilityDates;
        public GachaCost        cost;
        public string           freePlayCurrencyType;
        public int              ranking;
        public bool             outOfOrder; // "Coming soon" state instead of/in addition to scheduled availability
        // BG Colors
        public string bgColor;
        public string bgFreePlayColorLeft;
        public string bgFreePlayColorRight;
        public string bgTimerFillColor;
        public string bgTimerInnerShadowColor;
        public string bgTimerBorderColor;
        public GachaMachineStats machineStats;

        // UI Data Converted
        public Color                            convertedBgColor;
        public Color                            convertedBgFreePlayColorLeft;
        public Color                            convertedBgFreePlayColorRight;
        public Color                            convertedBgTimerFillColor;
        public Color                            convertedBgTimerInnerShadowColor;
        public Color                            convertedBgTimerBorderColor;
        // Event Machine
        public string                           eventName;
        public bool                             useThresholdFromCurrency;
        public int                              lifetimeEarnedThreshold;
        public int                              currencyLimit;
        public GachaDateRange                   tokenDropDates;
        // Asset data
        public Dictionary<string, GachaAssetLocation>   assetData;
        public GachaAssetPositions                      assetDataPositions;
        // Message
        public GachaMessage                     gachaMessage;
        // Banner
        public BannerColor                      bannerColor;
        // Loot table 
        public List<GachaPossiblePrize>         currentLootTable;
        public List<GachaPossiblePrize>         guaranteedLootTable;
        public int                              guaranteedPullCount;
        public GachaNumberRange                 guaranteedDust;

        public string GetSeasonalKey()
        {
            string key = "";

            foreach(GachaPossiblePrize prize in currentLootTable)
            {
                key += prize.type + "_" + prize.id + "-";
            }

            return key;
        }

        public string GetMachineName(bool translateName) {
            return machineName;
        }

        public bool IsMachineAvailable() {
            // State machine is the valid state. In State Machine is different from Coming Soon.
            bool stateValid = LicenseManager.IsInStateMachine();
            bool availabilityDatesValid = availabilityDates.IsValid();
            bool useEventThreshold = useThresholdFromCurrency && gachaMessage != null;
            bool eventThresholdValid = GachaManager.Instance.GetLifetimeEarned(machineId, CurrencyManager.instance.GetBalance(freePlayCurrencyType)) >= (useEventThreshold ? GachaManager.Instance.GetLifetimeEarnedThreshold(gachaMessage) : 0);

#if DEVELOPMENT_BUILD
            Debug.Log($"{machineId} available: State OK: {stateValid} Availability dates OK: {availabilityDatesValid} Event Threshold OK: {eventThresholdValid}");
#endif

            return  stateValid &&
                    availabilityDatesValid &&
                    eventThresholdValid;
        }

        public bool IsOutOfOrder() {
            return outOfOrder;
        }

        // Takes into account the lifetime earned threshold if configured
        public bool CanContinuePullingFromEventMachine() {
            // We need a guaranteed amount of tokens just to start pulling from the machine
            GachaManager.Instance.ChangeLifetimeEarned(machineId, lifetimeEarnedThreshold, CurrencyManager.instance.GetBalance(freePlayCurrencyType));

            // If the threshold is set to 0, we're always free to continue pulling until we reach the max amount of tokens available
            if(lifetimeEarnedThreshold == 0) {
                return (CurrencyManager.instance.GetBalance(freePlayCurrencyType) < currencyLimit);
            }

            // If the threshold is set to a value greater than 0
            return  GachaManager.Instance.GetLifetimeEarned(machineId, CurrencyManager.instance.GetBalance(freePlayCurrencyType)) >= lifetimeEarnedThreshold &&
                    CurrencyManager.instance.GetBalance(freePlayCurrencyType) < currencyLimit;
        }

        public void ConvertColors() {
            convertedBgColor = GetColor(bgColor);
            convertedBgFreePlayColorLeft = GetColor(bgFreePlayColorLeft);
            convertedBgFreePlayColorRight = GetColor(bgFreePlayColorRight);
            convertedBgTimerFillColor = GetColor(bgTimerFillColor);
            convertedBgTimerInnerShadowColor = GetColor(bgTimerInnerShadowColor);
            convertedBgTimerBorderColor = GetColor(bgTimerBorderColor);
        }

        private Color GetColor(string hexCode) {
            if(string.IsNullOrEmpty(hexCode)){
                return Color.white;
            }

            if (!ColorUtility.TryParseHtmlString(hexCode, out Color returnColor)) {
                return Color.white;
            }

            return returnColor;
        }

    }

    [Serializable]
    public partial struct GachaNumberRange {
        public int min;
        public int max;

        public GachaNumberRange (int _min, int _max) {
            this.min = _min;
            this.max = _max;
        }
    }
    
        // Mandatory parameters
    [Serializable]
    public class GachaAssetLocation {
        public string   url;
        public string   fileName;
        public string   hash;
    }

    [Serializable]
    public class GachaAssetPositions {
        public Vector2  machinePosition;
        public Vector2  meterPosition;
        public Vector2  meterScale;
        public Vector2  clawPosition;
        public Vector2  clawTopPosition;
        public Vector2  joystickPosition;
        public Vector2  purchaseButtonsPosition;
    }  

    [Serializable]
    public class GachaMessage {     
        //Optional parameters
        public string   titleTranslationKey;
        public string   titleTranslationFallback;
        public string   translationKey;
        public string   translationFallback;
        public string[] parameters;
    } 

    [Serializable]
    public class GachaCost {
        public string   currencyType;
        public long     value;
    }

    [Serializable]
    public partial class GachaMachineStats {
        public int currentPull;
        public int totalPulls;
    }

    [Serializable]
    public partial class GachaPossiblePrize {
        public string               type;
        public string               id;
        public GachaNumberRange     amount;
        public float                probability;
    }

    [Serializable]
    public partial class GachaPrize {
        public string               type;
        public string               id;
        public GachaNumberRange     amount;
        public GachaCost            guaranteedDust;
        public GachaCost            duplicateItemPrize;
        public bool                 isGuaranteedPull;
        
        public GachaPrize (string _id, string _type, GachaNumberRange _amount) {
            this.id = _id;
            this.type = _type;
            this.amount = _amount;
        }
        public GachaPrize (string _id, Assets.Scripts.Objects.OfferUnlockable.EOfferUnlockableType _type, GachaNumberRange _amount) {
            this.id = _id;
            this.type = _type.ToString();
            this.amount = _amount;
        }

        public bool IsDuplicate() {
            return duplicateItemPrize is { value: > 0 }; 
        }
    }
}
