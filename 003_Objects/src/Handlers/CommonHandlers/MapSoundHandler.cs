/*
 * Sets up the map's audio mixer levels and audio sources, then plays music, ambient loops, room
 * effects, the emergency alarm, vote stingers and one-shot SFX looked up in the sound bank. Start
 * runs InitializeVolumes and then InitializeSources, so stored volumes are corrected before the
 * sources are routed to the mixers. The fade coroutines all move one shared fadeFactor toward 0 or
 * 1. Busy flags, one per channel, turn away a second fade on that channel while the first is still
 * running. One-shot requests go through PlaySound_SFX, which queues them while the foley source is
 * disabled and defers them when they carry a delay.
 */
using System;
using System.Collections;
using Handlers;
using Managers;
using Objects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.Serialization;
using UnityEngine.Audio;

namespace Handlers.CommonHandlers
{
    public partial class MapSoundHandler : BaseSoundHandler<ESoundSFX>
    {
        public const float PITCH_DEFAULT = 1;
        public const float BACKGROUND_MUSIC_FADE_IN_DURATION = 0.25f;
        
        [Separator("Mixers")]
        [SerializeField] private AudioMixerGroup masterGlobalMixer = null;
        public AudioMixerGroup MasterGlobalMixer { get { return masterGlobalMixer; } }
        
        [SerializeField] private AudioMixerGroup musicGlobalMixer = null;
        public AudioMixerGroup MusicGlobalMixer { get { return musicGlobalMixer; } }
        
        [SerializeField] private AudioMixerGroup sfxGlobalMixer = null;
        public AudioMixerGroup SFXGlobalMixer { get { return sfxGlobalMixer; } }
        
        [SerializeField] private AudioMixerGroup masterVoiceMixer = null;
        public AudioMixerGroup VoiceMixer { get { return masterVoiceMixer; } }
        
        [SerializeField] private AudioMixerGroup heliumVoiceMixer = null;
        public AudioMixerGroup HeliumVoiceMixer { get { return heliumVoiceMixer; } }

        [SerializeField] private AudioMixerGroup clownHeliumVoiceMixer = null;
        public AudioMixerGroup ClownVoiceMixer { get { return clownHeliumVoiceMixer; } }

        [Separator("Sources")]
        [Header("General")]
        [SerializeField] private AudioSource musicAudioSource = null;
        [SerializeField] private AudioSource ambientAudioSource = null;
        
        [Separator("Loops")]
        [SerializeField] private AudioClip lobbyDefaultBG = null;
        [SerializeField] private AudioClip mainGameBG = null;
        [Space]
        [SerializeField] private AudioClip[] ambientGlobalSounds = null;
        [Space]
        [SerializeField] private AudioClip votingLoopBG = null;
        [SerializeField] private AudioClip votingEndBG = null;
        /// <summary>
        /// Footstep index range handed out by GetLobbyFootsteps, meant as the range argument of
        /// PlayFootStep.
        /// </summary>
        [SerializeField] private int[] lobbyFootstepRange = null;
        
        [Header("Specific")]
        [SerializeField] private AudioSource roomEffectAudioSource = null;
        [SerializeField] private AudioSource emergencyAudioSource = null;
        [SerializeField] private AudioSource specialAudioSource = null;
        public AudioSource SpecialAudioSource { get { return specialAudioSource; } }
        /// <summary>
        /// Set by EmergencyOn and cleared by EmergencyOff, but only when at least one
        /// EmergencyAlarmHandler exists in the scene.
        /// </summary>
        bool isEmergencyOn = false;

        [Separator("Game Sounds")]
        [SerializeField] private MapSoundBank sounds = null;

        //Private Members
        private float fadeFactor;
        /// <summary>
        /// Busy flag for the ambientAudioSource fades; StartFadeInAmbient and StartFadeOutAmbient
        /// each exit at once while it is true.
        /// </summary>
        private bool coroutineAmbFading = false;
        /// <summary>
        /// Busy flag shared by both room fade-ins and StartFadeOutRoomAmbient, so only one of those
        /// drives roomEffectAudioSource at a time.
        /// </summary>
        private bool coroutineAmbRoomFading = false;
        /// <summary>
        /// Separate flag used only by StartFadeOutRoomEffectAmbient, so that fade-out is not
        /// blocked by a running room fade-in.
        /// </summary>
        private bool coroutineAmbEffectRoomFading = false;
        /// <summary>
        /// Receives each mixer's current level from GetFloat; every call overwrites the previous
        /// value.
        /// </summary>
        private float internalVolume = -1;

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            InitializeVolumes();
            InitializeSources();
        }

        /// <summary>
        /// Each stored volume is checked against a valid range, and a value outside it resets that
        /// mixer to a fixed level. For example, a stored music volume of 20 is above 12, so the
        /// music mixer is set to -15. Values inside the range are left alone.
        /// </summary>
        public void InitializeVolumes()
        {
            // Set initial levels
            masterGlobalMixer.audioMixer.GetFloat("MasterGlobal", out internalVolume);
            // Master has only a lower bound; anything below -81 resets it to 11.
            if (StorageHandler.GetFloat(StorageHandler.VOLUME_Master) < -81)
            {
                BaseSoundHandler.ChangeMixerVolume(masterGlobalMixer, 11.0f);
            }

            musicGlobalMixer.audioMixer.GetFloat("MusicGlobal", out internalVolume);
            if (StorageHandler.GetFloat(StorageHandler.VOLUME_Music) < -81 || StorageHandler.GetFloat(StorageHandler.VOLUME_Music) > 12)
            {
                BaseSoundHandler.ChangeMixerVolume(musicGlobalMixer, -15.0f);
            }

            sfxGlobalMixer.audioMixer.GetFloat("SFX", out internalVolume);
            // The SFX range is -81 to 5; a value outside it resets the mixer to 0.
            if (StorageHandler.GetFloat(StorageHandler.VOLUME_SFX) < -81 || StorageHandler.GetFloat(StorageHandler.VOLUME_SFX) > 5)
            {
                BaseSoundHandler.ChangeMixerVolume(sfxGlobalMixer, 0);
            }
            
            masterVoiceMixer.audioMixer.GetFloat("Voice", out internalVolume);
            // All three voice mixers test the same VOLUME_Voice key and share the same -7 reset.
            if (StorageHandler.GetFloat(StorageHandler.VOLUME_Voice) < -81)
            {
                BaseSoundHandler.ChangeMixerVolume(masterVoiceMixer, -7.0f);
            }
            
            heliumVoiceMixer.audioMixer.GetFloat("HeliumVoice", out internalVolume);
            if (StorageHandler.GetFloat(StorageHandler.VOLUME_Voice) < -81)
            {
                BaseSoundHandler.ChangeMixerVolume(heliumVoiceMixer, -7.0f);
            }

            clownHeliumVoiceMixer.audioMixer.GetFloat("ClownVoice", out internalVolume);
            if(StorageHandler.GetFloat(StorageHandler.VOLUME_Voice) < -81)
            {
                BaseSoundHandler.ChangeMixerVolume(clownHeliumVoiceMixer, -7.0f);
            }
        }

        /// <summary>
        /// The order matters. InitializeSource sets loop to false and routes to the SFX mixer, so
        /// the loop and master-mixer lines for each source must come after it or they would be
        /// undone.
        /// </summary>
        public void InitializeSources()
        {
            // Set audio sources
            specialAudioSource.volume = 0.2f;
            specialAudioSource.outputAudioMixerGroup = masterGlobalMixer;

            InitializeMusicSource(musicAudioSource);

            InitializeSource(ambientAudioSource);
            ambientAudioSource.loop = true;
            ambientAudioSource.outputAudioMixerGroup = masterGlobalMixer;

            InitializeSource(roomEffectAudioSource);
            roomEffectAudioSource.loop = true;
            roomEffectAudioSource.outputAudioMixerGroup = masterGlobalMixer;

            InitializeSource(emergencyAudioSource);
            emergencyAudioSource.loop = true;
            emergencyAudioSource.outputAudioMixerGroup = masterGlobalMixer;
        }

        /// <summary>
        /// Shared defaults for non-music sources: one-shot, wide 170-degree spread, logarithmic
        /// rolloff, routed to the SFX mixer. Callers may override the routing afterwards.
        /// </summary>
        private void InitializeSource(AudioSource _source)
        {
            _source.playOnAwake = false;
            _source.loop = false;
            _source.spread = 170;
            _source.outputAudioMixerGroup = sfxGlobalMixer;
            _source.rolloffMode = AudioRolloffMode.Logarithmic;
        }

        /// <summary>
        /// Same defaults as InitializeSource, but routed to the music mixer.
        /// </summary>
        private void InitializeMusicSource(AudioSource _source)
        {
            _source.playOnAwake = false;
            _source.loop = false;
            _source.spread = 170;
            _source.outputAudioMixerGroup = musicGlobalMixer;
            _source.rolloffMode = AudioRolloffMode.Logarithmic;
        }

        /// <summary>
        /// Stops the music, waits the given seconds, then chooses the clip. The lobby override
        /// forces the lobby default. Otherwise VOTING gives the voting loop, VOTINGENDED gives the
        /// voting end clip, and any other mode gives the lobby default. Playback starts only if the
        /// chosen clip is not null.
        /// </summary>
        public IEnumerator RestartLocalAudioCor(float time)
        {
            musicAudioSource.Stop();

            yield return new WaitForSeconds(time);
            
            if (_isReturnToLOBBYOverride)
            {
                musicAudioSource.clip = lobbyDefaultBG;
            }
            else
            {
                switch (LOBBY_MODE)
                {
                    case (ELobbyMode.VOTING):
                        musicAudioSource.clip = votingLoopBG;
                        break;
                    case (ELobbyMode.VOTINGENDED):
                        musicAudioSource.clip = votingEndBG;
                        break;
                    default:
                        musicAudioSource.clip = lobbyDefaultBG;
                        break;
                }
            }

            if (musicAudioSource.clip) musicAudioSource.Play();
            yield break;
        }

        public IEnumerator StartFadeInAmbient(float duration, float delay)
        {
            //If there is another Coroutine invoked while the Coroutine is busy just ignore the another Coroutine.
            if (coroutineAmbFading || ambientGlobalSounds.Length < 1) yield break;

            coroutineAmbFading = true;

            yield return new WaitForSeconds(delay);

            float currentTime = 0;

            // fadeFactor moves by deltaTime / duration each frame. For example, a duration of 0.5
            // at 0.02 s per frame gives steps of 0.04, reaching 1 after 25 frames. It starts from
            // whatever value the last fade left in the shared field.
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                fadeFactor = Mathf.MoveTowards(fadeFactor, 1, Time.deltaTime / duration);
                ambientAudioSource.volume = fadeFactor;

                yield return null;
                continue;
            }

            // Snaps to full volume at the end, since the loop exits on elapsed time rather than on
            // the factor.
            ambientAudioSource.volume = 1;
            coroutineAmbFading = false;
        }

        /// <summary>
        /// Sets the room source to ambientGlobalSounds[index] after the delay, starts it and fades
        /// it in. An index outside the array throws IndexOutOfRangeException.
        /// </summary>
        public IEnumerator StartFadeInRoomAmbient(float duration, float delay, int ambientGlobalClipIndex)
        {
            if (coroutineAmbRoomFading || ambientGlobalSounds.Length < 1) yield break;

            coroutineAmbRoomFading = true;

            yield return new WaitForSeconds(delay);

            roomEffectAudioSource.clip = ambientGlobalSounds[ambientGlobalClipIndex];

            float currentTime = 0;
            roomEffectAudioSource.Play();

            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                fadeFactor = Mathf.MoveTowards(fadeFactor, 1, Time.deltaTime / duration);

                roomEffectAudioSource.volume = fadeFactor;

                yield return null;
                continue;
            }

            roomEffectAudioSource.volume = 1;
            coroutineAmbRoomFading = false;
        }

        public IEnumerator StartFadeInRoomEffectAmbient(float duration, float delay, AudioClip clip)
        {
            // A null clip is rejected before the busy flag is set, so it never blocks later fades.
            if (clip == null)
            {
                Debug.Log("Fading in with null clip");
                yield break;
            }
            // Shares coroutineAmbRoomFading with StartFadeInRoomAmbient, so the vent sound is
            // dropped while either room fade-in is running.
            if (coroutineAmbRoomFading) yield break;

            coroutineAmbRoomFading = true;

            yield return new WaitForSeconds(delay);

            roomEffectAudioSource.clip = clip;

            float currentTime = 0;

            roomEffectAudioSource.Play();

            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                fadeFactor = Mathf.MoveTowards(fadeFactor, 1, Time.deltaTime / duration);

                roomEffectAudioSource.volume = fadeFactor;

                yield return null;
                continue;
            }

            roomEffectAudioSource.volume = 1;
            coroutineAmbRoomFading = false;
        }

        /// <summary>
        /// Unlike the other fades, this sets the busy flag without checking it, so it always runs.
        /// Fade-ins on the room channel are then refused until it finishes.
        /// </summary>
        public IEnumerator StartFadeOutRoomAmbient(float duration, float delay)
        {
            coroutineAmbRoomFading = true;

            yield return new WaitForSeconds(delay);

            float currentTime = 0;

            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                fadeFactor = Mathf.MoveTowards(fadeFactor, 0, Time.deltaTime / duration);

                roomEffectAudioSource.volume = fadeFactor;

                yield return null;
                continue;
            }

            // Volume is forced to 0 and the source is stopped, so the next fade-in must call Play
            // again, which both room fade-ins do.
            roomEffectAudioSource.volume = 0;
            roomEffectAudioSource.Stop();
            coroutineAmbRoomFading = false;
        }

        public IEnumerator StartFadeOutAmbient(float duration, float delay)
        {
            // Fades only the ambient volume. It neither stops the source nor changes its clip.
            if (coroutineAmbFading) yield break;

            coroutineAmbFading = true;

            yield return new WaitForSeconds(delay);

            float currentTime = 0;

            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                fadeFactor = Mathf.MoveTowards(fadeFactor, 0, Time.deltaTime / duration);

                ambientAudioSource.volume = fadeFactor;

                yield return null;
                continue;
            }

            ambientAudioSource.volume = 0;
            coroutineAmbFading = false;
        }

        /// <summary>
        /// Same fade as StartFadeOutRoomAmbient, but guarded by its own flag rather than the room
        /// flag.
        /// </summary>
        public IEnumerator StartFadeOutRoomEffectAmbient(float duration, float delay)
        {
            if (coroutineAmbEffectRoomFading) yield break;

            coroutineAmbEffectRoomFading = true;

            yield return new WaitForSeconds(delay);

            float currentTime = 0;

            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                fadeFactor = Mathf.MoveTowards(fadeFactor, 0, Time.deltaTime / duration);

                roomEffectAudioSource.volume = fadeFactor;

                yield return null;
                continue;
            }

            roomEffectAudioSource.volume = 0;
            roomEffectAudioSource.Stop();
            coroutineAmbEffectRoomFading = false;
        }

        /// <summary>
        /// Immediate cut with no fade. It does not touch coroutineAmbFading, so a fade in progress
        /// keeps writing the volume.
        /// </summary>
        public void StopAmbientSound()
        {
            ambientAudioSource.volume = 0;
            ambientAudioSource.Stop();
        }

        /// <summary>
        /// Passing true clears the lobby override, so the restarted music follows LOBBY_MODE.
        /// Passing false sets the override, so the lobby default plays after 2 s. The clip assigned
        /// here is replaced when RestartLocalAudioCor makes its own choice after the wait.
        /// </summary>
        public void LobbyBGOverride(bool state)
        {
            _isReturnToLOBBYOverride = !state;
            musicAudioSource.clip = (state && LOBBY_MODE == ELobbyMode.VOTING) ? votingLoopBG : lobbyDefaultBG;
            StartCoroutine(RestartLocalAudioCor(2));
        }

        public void ReturnToLobbyDefaultSound()
        {
            LobbyBGOverride(false);
        }

        //other sounds
        public void LightsOut()
        {
            roomEffectAudioSource.outputAudioMixerGroup = masterVoiceMixer;

            public_pitchValue = 0.7f;

            StartCoroutine(_VaryPitchWithTime(3, 0.7f));

            StopAmbientSound();

            if (_scareAudioSource)
            {
                _scareAudioSource.Stop();
            }
            PlayLoopSFX_SpatialBlend_1(ESoundSFX.SabotageAction_Lights_Out, 0);

            MapManager.Instance.specialFoleySFX.outputAudioMixerGroup = sfxGlobalMixer;

            StartCoroutine(_VaryPitchWithTime(3, 1.0f));
        }

        /// <summary>
        /// Magic beans share the mushroom sound. Any currency kind not listed still plays the
        /// generic pickup sound and is logged.
        /// </summary>
        public void PlayMaterialFoundSound(CurrencyInfo currencyInfo)
        {
            if (currencyInfo.CurrencyKind.Equals(ECurrencyType.EvidenceCandle))
            {
                PlaySound_SFX(ESoundSFX.Gameplay_CandleEvidence_Get);
            }
            else if (currencyInfo.CurrencyKind.Equals(ECurrencyType.HMSCandlePortion))
            {
                PlaySound_SFX(ESoundSFX.Gameplay_CandlePortion_Get);
            }
            else if (currencyInfo.CurrencyKind.Equals(ECurrencyType.WaxVial))
            {
                PlaySound_SFX(ESoundSFX.Gameplay_WaxVial_Get);
            }
            else if (currencyInfo.CurrencyKind.Equals(ECurrencyType.Mushroom))
            {
                PlaySound_SFX(ESoundSFX.Gameplay_Mushroom_Get);
            }
            else if (currencyInfo.CurrencyKind.Equals(ECurrencyType.MagicBeans))
            {
                // Magic Bean SFX removed from use
                // Merge those sfx of MagicBean into Mushroom
                PlaySound_SFX(ESoundSFX.Gameplay_Mushroom_Get);
            }
            else if (currencyInfo.CurrencyKind.Equals(ECurrencyType.ImpCollect))
            {
                PlaySound_SFX(ESoundSFX.Gameplay_ImpPotion_Get);
            }
            else
            {
                PlaySound_SFX(ESoundSFX.Gameplay_Currency_Get);
                Debug.Log($"Currency Found: CHECK CALLER FOR ERROR || Type: {currencyInfo.CurrencyKind}");
            }
        }

        /// <summary>
        /// The alarm loops because InitializeSources set loop on the emergency source. The sound
        /// starts even when no alarm handlers exist, in which case only a log line follows.
        /// </summary>
        public void EmergencyOn()
        {
            if (!emergencyAudioSource.isPlaying)
                emergencyAudioSource.Play();

            // Every EmergencyAlarmHandler in the scene is switched together; empty slots in either
            // light array are skipped.
            EmergencyAlarmHandler[] handler = FindObjectsOfType<EmergencyAlarmHandler>();

            if (handler.Length > 0)
            {
                for (int i = 0; i < handler.Length; i++)
                {
                    for (int j = 0; j < handler[i].emergencyLights.Length; j++)
                    {
                        if (ReferenceEquals(handler[i].emergencyLights[j], null))
                        {
                            continue;
                        }
                        else handler[i].emergencyLights[j].SetActive(true);
                    }

                    for (int k = 0; k < handler[i].emergencyLightsStatus.Length; k++)
                    {
                        if (ReferenceEquals(handler[i].emergencyLightsStatus[k], null))
                        {
                            continue;
                        }
                        else handler[i].emergencyLightsStatus[k].SetActive(true);
                    }

                    isEmergencyOn = true;
                }
            }
            else
            {
                Debug.Log("Cannot find handler.");
                return;
            }
        }

        /// <summary>
        /// Mirror of EmergencyOn: stops the alarm and deactivates the same light objects.
        /// </summary>
        public void EmergencyOff()
        {
            if (emergencyAudioSource.isPlaying)
                emergencyAudioSource.Stop();

            EmergencyAlarmHandler[] handler = FindObjectsOfType<EmergencyAlarmHandler>();

            if (handler.Length > 0)
            {
                for (int i = 0; i < handler.Length; i++)
                {
                    for (int j = 0; j < handler[i].emergencyLights.Length; j++)
                    {
                        if (ReferenceEquals(handler[i].emergencyLights[j], null))
                        {
                            continue;
                        }
                        else handler[i].emergencyLights[j].SetActive(false);
                    }

                    for (int k = 0; k < handler[i].emergencyLightsStatus.Length; k++)
                    {
                        if (ReferenceEquals(handler[i].emergencyLightsStatus[k], null))
                        {
                            continue;
                        }
                        else handler[i].emergencyLightsStatus[k].SetActive(false);
                    }

                    isEmergencyOn = false;
                }
            }
            else
            {
                Debug.Log("Cannot find handler.");
                return;
            }
        }

        /// <summary>
        /// Plays the raven voice clip once, and only while the raven spawn manager reports itself
        /// active.
        /// </summary>
        public void PlayRavenHunt()
        {
            if (MapManager.Instance.RavenSpawnManager.Active)
            {
                specialAudioSource.clip = MapManager.Instance.RavenSpawnManager.RavenVO;
                specialAudioSource.loop = false;
                specialAudioSource.Play();
            }
        }

        public void StopRavenHunt()
        {
            // Does nothing while the manager is inactive, so a clip started earlier keeps playing
            // in that case.
            if (MapManager.Instance.RavenSpawnManager.Active)
            {
                specialAudioSource.Stop();
                specialAudioSource.loop = false;
                specialAudioSource.clip = null;
            }
        }

        /// <summary>
        /// A looping call plays the voting loop continuously; otherwise the voting end clip plays
        /// once. Both go through the special source at its 0.2 volume.
        /// </summary>
        public void PlayVoteStinger(bool isLooping)
        {
            specialAudioSource.clip = isLooping ? votingLoopBG : votingEndBG;
            specialAudioSource.loop = isLooping;
            specialAudioSource.Play();
        }

        public void StopVoteStinger()
        {
            specialAudioSource.Stop();
            specialAudioSource.loop = false;
            specialAudioSource.clip = null;
        }

        /// <summary>
        /// Requests for sounds missing from the bank are dropped. While the foley source is
        /// inactive, a request is queued with all its arguments, including the delay. A delayed
        /// request calls back with delay 0, so the second pass skips the delay branch.
        /// </summary>
        public void PlaySound_SFX(ESoundSFX _sound, float _delay = 0.0f, float _volumeScale = 1.0f, int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            if (!sounds.Find(_sound, out GenericSoundBank.Sound sound)) return;
            if (!foley_source.isActiveAndEnabled)
            {
                _QUEUED_SFX.Enqueue(new QueuedSFX(_sound, _delay, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache));
                return;
            }

            // A delayed request plays after its delay with its other arguments.
            if (_delay > 0)
            {
                StartCoroutine(Lerp.Delay(_delay, () => PlaySound_SFX(_sound, 0, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache)));
                return;
            }

            SPEED = HELIUM_TIME;

            // As in the base handler, a clip at the forced index steps to the next one; the cut
            // option stops the foley's previous clips. The play's volume is VOLUME_SFX scaled.
            AudioClip clip = sound.clip;
            // A null clips array makes the comparison false, so sound.clip is used. For example,
            // with 3 clips and sound.clip at index 2, _forcedIndex 2 gives (2 + 1) % 3 = 0, which
            // is clips[0]. With the default -1 and a clip absent from the array, IndexOf also
            // returns -1, so clips[0] is used.
            if (sound.clips?.Length >= 2 && Array.IndexOf(sound.clips, clip) == _forcedIndex)
                clip = sound.clips[(_forcedIndex + 1) % sound.clips.Length];
            if (_cutPreviousSfxClips) foley_source.Stop();
            foley_source.PlayOneShot(clip, VOLUME_SFX * _volumeScale);
        }

        /********************** BOMB TICK **********************/
        public void BombTick(bool isOn)
        {
            // Starts the tick loop only if the scare source is idle, so repeated calls do not
            // restart it. If the bank has no tick sound, the call returns and nothing changes.
            if (isOn)
            {
                if (!sounds.Find(ESoundSFX.Game_Bomb_Ticking, out GenericSoundBank.Sound ticksfx)) return;
                if (!scare_source.isPlaying)
                {
                    scare_source.clip = ticksfx.clip;
                    scare_source.loop = true;
                    scare_source.outputAudioMixerGroup = sfxGlobalMixer;
                    scare_source.Play();
                }
            }
            else
            {
                // Turning the tick off only clears the clip; IsBombTicking relies on that.
                scare_source.clip = null;
            }
        }

        /// <summary>
        /// Reports the last BombTick state through the clip reference, not through whether the
        /// source is actually playing.
        /// </summary>
        public bool IsBombTicking()
        {
            return scare_source.clip != null;
        }

        /********************** VENTS **********************/

        public void PlayVentEnterOrExit(string ventName)
        {
            // Only the listed names, compared in lowercase, get past the switch. Any other name is
            // logged and no sound plays; a null name throws on ToLower.
            byte theRoom = 0;

            switch (ventName.ToLower())
            {
                case "habitation":
                    theRoom = (byte)MapManager.ERoomId.Habitation;
                    break;

                case "evidence":
                    theRoom = (byte)MapManager.ERoomId.EvidenceRoom;
                    break;

                case "aqueduct":
                    theRoom = (byte)MapManager.ERoomId.Aqueduct;
                    break;

                case "library":
                    theRoom = (byte)MapManager.ERoomId.Library;
                    break;

                case "defense":
                    theRoom = (byte)MapManager.ERoomId.Defense;
                    break;

                case "kitchen":
                    theRoom = (byte)MapManager.ERoomId.Kitchen;
                    break;

                case "observatory":
                    theRoom = (byte)MapManager.ERoomId.Observatory;
                    break;

                case "focus":
                    theRoom = (byte)MapManager.ERoomId.Focusroom;
                    break;

                case "sanctuary":
                    theRoom = (byte)MapManager.ERoomId.Sanctuary;
                    break;

                case "greenhouse":
                    theRoom = (byte)MapManager.ERoomId.Greenhouse;
                    break;

                case "gallery":
                    theRoom = (byte)MapManager.ERoomId.Gallery;
                    break;

                default:
                    Debug.Log("PlayVentEnterOrExit() Failed! Invalid Vent Name Input bro. Test: " + ventName.ToLower());
                    return;
            }

            if (sounds.Find(ESoundSFX.Ability_Vent_Sound, out GenericSoundBank.Sound sound))
            {
                if (!ReferenceEquals(roomEffectAudioSource, null))
                {
                    roomEffectAudioSource.clip = sound.clip;
                    roomEffectAudioSource.outputAudioMixerGroup = masterGlobalMixer;
                    // The random pitch stays set on the room source for whatever it plays next.
                    roomEffectAudioSource.pitch = UnityEngine.Random.Range(0.85f, 1.43f);
                    roomEffectAudioSource.spread = 170;
                    // Runs the 0.4 s fade-in, which is ignored while another room fade-in holds
                    // the busy flag.
                    StartCoroutine(StartFadeInRoomEffectAmbient(0.4f, 0, sound.clip));
                }
            }
        }

        public void PlayFootStep(int[] range)
        {
            // The previous index is passed to GetRandomExclude and the new pick replaces it, so
            // each call depends on the one before.
            int index = GetRandomExclude(range, previousFootstepIndex);

            previousFootstepIndex = index;

            PlayRoleSFX(index);
        }

        public int[] GetLobbyFootsteps()
        {
            // Returns the serialized array itself, so changes made by callers also change this
            // component's range.
            return lobbyFootstepRange;
        }

        public void PlayRoleIntro(ESoundSFX _sfx)
        {
            if (sounds.Find(_sfx, out GenericSoundBank.Sound sound))
            {
                if (!ReferenceEquals(roomEffectAudioSource, null))
                {
                    roomEffectAudioSource.spread = 170;
                    // PlayOneShot leaves the source's current clip in place, so the intro overlaps
                    // any room sound already playing rather than replacing it.
                    roomEffectAudioSource.PlayOneShot(sound.clip);
                }
            }
            else Debug.Log("Cannot find intro SFX, idiot.");
        }
    }
}
