/*
 * Plays UI sounds from a UISoundBank through the base sound handler, adding pitch, delay and
 * volume options. Unlock sounds for loot-box tiers also trigger a shared or legendary tier sound,
 * and currency names choose a purchase sound. The Link methods wrap a sound in a delegate for
 * buttons, sliders, pointer-down triggers, toggles or dropdowns. Each delegate is stored per sound
 * in a dictionary so the matching Unlink call can remove it through UIHelpers, and OnDestroy
 * releases all five dictionaries.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Objects;
using Photon.Chat;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.CommonHandlers
{
    public partial class UISoundHandler : BaseSoundHandler<ESoundUI>
    {
        /// <summary>
        /// Every direct or pitched play in this class passes this bank to the base class.
        /// </summary>
        [Separator("UI Sounds", true)] 
        [SerializeField] private UISoundBank sounds;
        
        // === LINKED SOUND EVENTS (DICTIONARY) ===
        private Dictionary<ESoundUI, UnityAction> buttonSoundEvents;
        /// <summary>
        /// Each dictionary holds one delegate per sound. Linking the same sound again replaces the
        /// stored delegate.
        /// </summary>
        private Dictionary<ESoundUI, UnityAction<float>> sliderSoundEvents;
        private Dictionary<ESoundUI, UnityAction<BaseEventData>> triggerSoundEvents;
        private Dictionary<ESoundUI, UnityAction<bool>> toggleSoundEvents;
        private Dictionary<ESoundUI, UnityAction<int>> dropdownSoundEvents;
        
        protected override void OnDestroy()
        {
            UIHelpers.DestroyDictionary(ref buttonSoundEvents);
            UIHelpers.DestroyDictionary(ref sliderSoundEvents);
            UIHelpers.DestroyDictionary(ref triggerSoundEvents);
            UIHelpers.DestroyDictionary(ref toggleSoundEvents);
            UIHelpers.DestroyDictionary(ref dropdownSoundEvents);
        }
        
        /// <summary>
        /// Plays a UI sound with delay.
        /// If _sound==ui_unlock_tierX - will play proper tier event as well
        /// </summary>
        public void PlaySound_UI(ESoundUI _sound, 
            float _delay = 0, float _volumeScale = 1,
            int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            // Only the five unlock sounds for tiers 2 to 6 map to a real tier. Every other sound,
            // including the _other tier sounds, maps to Default and adds no second sound.
            EUnlockableTier tier = _sound switch
            {
                ESoundUI.ui_unlock_lbTier2 => EUnlockableTier.Uncommon,
                ESoundUI.ui_unlock_lbTier3 => EUnlockableTier.Rare,
                ESoundUI.ui_unlock_lbTier4 => EUnlockableTier.UltraRare,
                ESoundUI.ui_unlock_lbTier5 => EUnlockableTier.Epic,
                ESoundUI.ui_unlock_lbTier6 => EUnlockableTier.Legendary,
                _ => EUnlockableTier.Default,
            };

            // The tier sound is requested with default options, so it plays immediately even when
            // the main sound is delayed.
            if (tier != EUnlockableTier.Default)
                PlaySound_UnlockableTier(tier);
            
            // Only the sound and the delay reach the coroutine. The volume, index, cut and cache
            // arguments apply only to immediate plays.
            if (_delay > 0)
                StartCoroutine(PlayDelayedCoroutine_UI(_sound, _delay));
            else
                PlaySound(sounds, _sound, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache);
        }
        
        public void PlaySound_UnlockableTier(EUnlockableTier _tier,
            float _delay = 0, float _volumeScale = 1,
            int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            // Legendary (tier 6) gets its own sound; tiers 2 to 5 and any other tier share the Tier1 sound.
            switch (_tier)
            {
                case EUnlockableTier.Legendary:
                    // Both branches go back through PlaySound_UI. The _other sounds map to Default
                    // there, so the call does not recurse any further.
                    PlaySound_UI(ESoundUI.ui_unlock_lbTier6_other, _delay, _volumeScale, _forcedIndex,
                        _cutPreviousSfxClips, _skipCache);
                    break;
                default:
                    PlaySound_UI(ESoundUI.ui_unlock_lbTier1_other, _delay, _volumeScale, _forcedIndex,
                        _cutPreviousSfxClips, _skipCache);
                    break;
            }
        }

        public void PlaySound_Currency(string _currency,
            float _delay = 0, float _volumeScale = 1,
            int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            ESoundUI sound;

            // Cases compare against the names of Localization.Currency members. Spice and
            // CreditSpice share the gem sound, and any other name, including null, plays the coin
            // sound.
            switch (_currency)
            {
                case nameof(Localization.Currency.Sand):
                    sound = ESoundUI.local_ui_shop_64_buy_sand;
                    break;
                case nameof(Localization.Currency.Token):
                    sound = ESoundUI.local_ui_shop_64_buy_token;
                    break;
                case nameof(Localization.Currency.Spice):
                case nameof(Localization.Currency.CreditSpice):
                    sound = ESoundUI.local_ui_shop_64_buy_gem;
                    break;
                default:
                    sound = ESoundUI.local_ui_shop_64_buy_coin;
                    break;
            }
            
            PlaySound_UI(sound, _delay, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache);
        }
        
        /// <summary>
        /// Unlike PlaySound_UI, a zero or negative delay plays the sound immediately with all
        /// default options.
        /// </summary>
        public void PlayDelayedCoroutineSound_UI(ESoundUI _sound, float _delay)
        {
            if(_delay > 0)
                StartCoroutine(PlayDelayedCoroutine_UI(_sound, _delay));
            else
                PlaySound_UI(_sound);
        }
        
        /// <summary>
        /// Plays a UI sound with different pitches each time, giving it a more fun feeling.
        /// </summary>
        public void PlayPitchedSound_UI(ESoundUI _sound,
            float _pitch, float _volumeScale = 1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            PlayPitchedSound(sounds, _sound, _volumeScale, _pitch, _cutPreviousSfxClips, _skipCache);
        }

        /// <summary>
        /// Chooses Deafen or UnDeafen from the flag and plays it with default options.
        /// </summary>
        public void PlayDeafenSound(bool isDeafened)
        {
            var sound = isDeafened ? ESoundUI.Deafen : ESoundUI.UnDeafen;
            PlaySound_UI(sound);
        }
        
        public void PlayMuteSound(bool isMuted)
        {
            var sound = isMuted ? ESoundUI.Mute : ESoundUI.UnMute;
            PlaySound_UI(sound);
        }

        public void PlayClickSound() => PlaySound_UI(ESoundUI.Click);

        #region ActionListeners

        /// <returns>Returns delegate with sound</returns>
        private UnityAction AddButtonSoundEvent(ESoundUI _sound,
            float _delay = 0, float _volumeScale = 1,
            int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            // The closure captures all the arguments, so every click replays the sound with the
            // values given when it was linked.
            UnityAction action;
            
            action = () => 
                PlaySound_UI(_sound, _delay, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache);

            return action;
        }

        public void LinkSoundEvent(ref Button button, ESoundUI _sound)
        {
            // The dictionary is created on the first link of any button.
            buttonSoundEvents ??= new Dictionary<ESoundUI, UnityAction>();
            UnityAction action = AddButtonSoundEvent(_sound);
            
            button.onClick.RemoveListener(action);
            button.onClick.AddListener(action);
            // The stored delegate is what UIHelpers.UnlinkSoundEvent later looks up to remove from
            // the button.
            buttonSoundEvents[_sound] = action;
        }

        public void UnlinkSoundEvent(ref Button button) => UIHelpers.UnlinkSoundEvent(ref button, ref buttonSoundEvents);

        public void PlaySliderSound(float _value, ESoundUI _sound)
        {
            // Only the mic volume slider, and only in the lobby or main menu, is brought from that
            // scene's slider maximum to the 0..100 of the other sliders before scaling.
            if(_sound == ESoundUI.ui_account_gear_micVolume && AudioHandler.Instance.SceneName is Scenes.Lobby or Scenes.MainMenu)
                _value *= 100 / SettingsMenu.Instance.ingameMicrophoneSlider.maxValue;
                
            // The value is cut to tenths, rounded, then scaled by 0.0125. For example, 47 gives
            // 4.7, which rounds to 5, for a volume of 0.0625, and 100 gives 0.125. For the mic
            // slider with a maximum of 200, a raw 160 first becomes 80, giving 0.1.
            PlaySound_UI(_sound, _volumeScale: Mathf.RoundToInt(_value/10) * 0.0125F);
        }

        /// <returns>Returns delegate with sound</returns>
        private UnityAction<float> AddSliderSoundEvent(ESoundUI _sound)
        {
            UnityAction<float> action;
            
            // Every value change plays the sound at a volume derived from the new value.
            action = _value => PlaySliderSound(_value, _sound);

            return action;
        }

        public void LinkSoundEvent(ref Slider slider, ESoundUI _sound)
        {
            sliderSoundEvents ??= new Dictionary<ESoundUI, UnityAction<float>>();
            UnityAction<float> action = AddSliderSoundEvent(_sound);
            
            slider.onValueChanged.RemoveListener(action);
            slider.onValueChanged.AddListener(action);
            // A second slider linked with the same sound replaces this entry.
            sliderSoundEvents[_sound] = action;
        }

        public void UnlinkSoundEvent(ref Slider slider) => UIHelpers.UnlinkSoundEvent(ref slider, ref sliderSoundEvents);

        private UnityAction<BaseEventData> AddTriggerSoundEvent(ESoundUI _sound,
            float _delay = 0, float _volumeScale = 1,
            int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            UnityAction<BaseEventData> action;
            
            // The event data is ignored, so any call on the entry plays the sound with the
            // captured options.
            action = _data => 
                PlaySound_UI(_sound, _delay, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache);

            return action;
        }

        public void LinkSoundEvent(ref EventTrigger trigger, ESoundUI _sound)
        {
            triggerSoundEvents ??= new Dictionary<ESoundUI, UnityAction<BaseEventData>>();
            UnityAction<BaseEventData> action = AddTriggerSoundEvent(_sound);
            // The sound is attached to the trigger's PointerDown entry. It fires on press, not on
            // release or click.
            int eventType = UIHelpers.GetEntryIndex(ref trigger, EventTriggerType.PointerDown);

            trigger.triggers[eventType].callback.RemoveListener(action);
            trigger.triggers[eventType].callback.AddListener(action);
            triggerSoundEvents[_sound] = action;
        }

        /// <summary>
        /// Uses the same PointerDown entry as the link call, so the delegate is removed from the
        /// entry it was added to.
        /// </summary>
        public void UnlinkSoundEvent(ref EventTrigger trigger) => UIHelpers.UnlinkSoundEvent(ref trigger, 
            EventTriggerType.PointerDown, ref triggerSoundEvents);

        #region Toggles

        /// <returns>Returns delegate with sound</returns>
        private UnityAction<bool> AddToggleSoundEvent(ESoundUI _sound,
            float _delay = 0, float _volumeScale = 1,
            int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            UnityAction<bool> action;
            
            // The sound plays for both the on and the off value.
            action = _value => 
                PlaySound_UI(_sound, _delay, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache);

            return action;
        }

        public void LinkSoundEvent(ref Toggle toggle, ESoundUI _sound)
        {
            toggleSoundEvents ??= new Dictionary<ESoundUI, UnityAction<bool>>();
            UnityAction<bool> action = AddToggleSoundEvent(_sound);
            
            toggle.onValueChanged.RemoveListener(action);
            toggle.onValueChanged.AddListener(action);
            toggleSoundEvents[_sound] = action;
        }

        public void UnlinkSoundEvent(ref Toggle toggle) => UIHelpers.UnlinkSoundEvent(ref toggle, ref toggleSoundEvents);

        #endregion
        
        #region Dropdowns

        /// <returns>Returns delegate with sound</returns>
        private UnityAction<int> AddDropdownSoundEvent(ESoundUI _sound,
            float _delay = 0, float _volumeScale = 1,
            int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            UnityAction<int> action;
            
            // The selected index is ignored, so every change of option plays the same sound.
            action = _ => 
                PlaySound_UI(_sound, _delay, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache);

            return action;
        }

        public void LinkSoundEvent(ref TMP_Dropdown dropdown, ESoundUI _sound)
        {
            dropdownSoundEvents ??= new Dictionary<ESoundUI, UnityAction<int>>();
            UnityAction<int> action = AddDropdownSoundEvent(_sound);
            
            dropdown.onValueChanged.RemoveListener(action);
            dropdown.onValueChanged.AddListener(action);
            // Keyed by sound like the other dictionaries, so unlinking finds only the most recent
            // dropdown linked with this sound.
            dropdownSoundEvents[_sound] = action;
        }

        public void UnlinkSoundEvent(ref TMP_Dropdown dropdown) => UIHelpers.UnlinkSoundEvent(ref dropdown, ref dropdownSoundEvents);

        #endregion

        #endregion
    }
}
