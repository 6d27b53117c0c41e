/*
 * Runs the local side of a hide-and-seek game mode: it loads the mode's setup, forwards mode
 * events to a listening events module, reacts to global sabotage abilities, and drives on-screen
 * crosshairs and minimap detection circles. The setup loaded in OnGameModePreload must exist
 * before OnGameModeLoad, which needs it for the minimap circles. OnGameModeStart creates the
 * crosshair table and three crosshairs, and starts a per-frame coroutine that eases each crosshair
 * toward its target. Show, hide and move calls only change a crosshair's visibility or target.
 * OnGameModeStop and OnGameModeUnload stop the coroutines and tear the crosshairs, circles and
 * abilities down again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.PrefabAttachedHandlers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Cinemachine;
using Assets.Scripts.Managers;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using MEC;
using Photon.Pun;
using TMPro;

namespace Managers.GameManagers {
	public partial class HootAndSeekManager : GameModeManager, IGameMode, IGameModeWithAIs, IGameModeTeamBased {

		public const int CST_HUNTERS_RESPAWN_DELAY_SEC = 12;
		/// <summary>
		/// Used as a per-second rate in the crosshair lerp: at 60 fps the factor is 16 × 0.0167 ≈
		/// 0.27, so a crosshair covers about a quarter of its remaining distance each frame. At 16
		/// fps or lower the factor clamps to 1 and the crosshair jumps straight to its target.
		/// </summary>
		public const float CST_SNIPER_CROSSHAIR_SMOOTHING_SPEED = 16;
		public const float CST_SNIPER_CROSSHAIR_MOVESPEED = 1.2f;
		public const bool CST_SNIPER_SCOPE_MODE_VISION_NORMAL_VISION = false;
		public const float CST_SNIPER_SCOPE_MODE_VISION_MULTIPLIER = .5f;
		public const float CST_SNIPER_SCOPE_MODE_VISION_IN_DARK_MULTIPLIER = .5f;

		/// <summary>
		/// A circle's local scale is its radius divided by this ratio, so a radius of 0.35 gives a
		/// scale of 0.35 / 0.00175 = 200 on both axes.
		/// </summary>
		private const float CST_MINIMAP_ELEMENT_SHADER_SIZE_RATIO = .00175f;
		/// <summary>
		/// The shader property names below are written to each minimap circle's material in
		/// MiniMapCircle.Show.
		/// </summary>
		private const string CST_CIRCLE_MINIMAP_SHADER_COLOR = "_Color";
		private const string CST_CIRCLE_MINIMAP_SHADER_ALPHA = "_Alpha";
		private const string CST_CIRCLE_MINIMAP_SHADER_OUTLINE_COLOR = "_OutlineColor";
		private const string CST_CIRCLE_MINIMAP_SHADER_OUTLINE_SIZE = "_OutlineThickness";
		private const string CST_CIRCLE_MINIMAP_SHADER_SIZE = "_Radius";
		public const bool CST_OWL_CAN_MORPH_INTO_HUNTERS = true;
		/// <summary>
		/// Both sabotage ids are matched in OnSabotageResponse. Any other id is ignored there.
		/// </summary>
		public const string CST_GLOBAL_ABILITY_SABOTAGE_MOVESPEED_ID = "HNSMoveSpeedBuff";
		public const string CST_GLOBAL_ABILITY_SABOTAGE_REROLL_ID = "HNSReroll";
		public const float CST_GLOBAL_ABILITY_DELAY_MOVESPEED = 240f;
		/// <summary>
		/// This exact value is added as a modifier on enter and removed on exit, so both calls must
		/// pass the same number.
		/// </summary>
		public const float CST_GLOBAL_ABILITY_MOVESPEED_MULTIPLIER = 1.4f;
		public const float CST_GLOBAL_ABILITY_DELAY_REROLL = 300f;

		/// <summary>
		/// Crosshairs keyed by their byte id. The table is null until OnGameModeStart calls
		/// CheckToInitCrosshairInstances, and the show, hide, move and get methods read it without
		/// a null check.
		/// </summary>
		private Dictionary<byte, HootAndSeekManager.CrosshairInstance> crosshairInstances;
		private Action<byte> onCrosshairAbilityUsed;
		private Action<byte> onCrosshairAbilityReleased;
		[SerializeField] private Handlers.PrefabAttachedHandlers.UIMapHandler UIMiniMap;
		/// <summary>
		/// The circle manager stays empty until BakeMiniMapCircles calls Init. Its own dictionary
		/// is null before then, and Dispose allows for that.
		/// </summary>
		private HootAndSeekManager.MiniMapCircleManager miniMapCircleManager = new HootAndSeekManager.MiniMapCircleManager();
		/// <summary>
		/// A null value means the crosshair coroutine is not running. It is checked before starting
		/// and cleared after stopping, so only one instance runs at a time.
		/// </summary>
		private Coroutine crosshairMovingCoroutine;
		private HootAndSeekEvents eventsModule;
		private Handlers.GameHandlers.GameModeSetup_HNS setup;
		
		public void OnAIEntityKilled(AIController _AIEntityController, EDeathReason _deathReason) {
		}

		/// <summary>
		/// Both OnGameModeStop and OnGameModeUnload call this. The second call does nothing,
		/// because the exit method checks moveSpeedBoosted first.
		/// </summary>
		private void EndGlobalAbilities() {
			this.OnGlobalAbility_MoveSpeed_Exit();
		}

		/// <summary>
		/// The speed sound plays on every speed sabotage, even when the boost is already on and the
		/// enter call returns early.
		/// </summary>
		public void OnSabotageResponse(string _sabotageId, Vector2 _sabotagePos, string[] _extraData) {
			switch (_sabotageId) {
				case CST_GLOBAL_ABILITY_SABOTAGE_MOVESPEED_ID:
					this.OnGlobalAbility_MoveSpeed_Enter();

					this.PlayMoveSpeedSabotageSound();
					break;

				case CST_GLOBAL_ABILITY_SABOTAGE_REROLL_ID:
					this.OnGlobalAbility_Reroll();
					break;
			}
		}

		/// <summary>Whether the move-speed ability's boost is on the local player.</summary>
		private bool moveSpeedBoosted;

		/// <summary>The local player moves faster (once, however often the ability comes) until the ability ends.</summary>
		private void OnGlobalAbility_MoveSpeed_Enter() {
			if (this.moveSpeedBoosted || PlayableEntity.Instance == null)
				return;
			// The flag is set only when a modifier really was added. A sabotage that arrives with
			// no local player therefore leaves Exit with nothing to remove.
			this.moveSpeedBoosted = true;
			PlayableEntity.Instance.CalmSpeedMultiplier.AddModifier(CST_GLOBAL_ABILITY_MOVESPEED_MULTIPLIER);
		}

		private void OnGlobalAbility_MoveSpeed_Exit() {
			if (!this.moveSpeedBoosted)
				return;
			this.moveSpeedBoosted = false;
			// The flag clears even if the local player is already gone, so the next sabotage can
			// apply the boost again.
			if (PlayableEntity.Instance != null)
				PlayableEntity.Instance.CalmSpeedMultiplier.RemoveModifier(CST_GLOBAL_ABILITY_MOVESPEED_MULTIPLIER);
		}

		private void OnGlobalAbility_Reroll() {
		}

		public event Action<byte> OnCrosshairAbilityUsed {
			add {
				// A handler is combined only if it is not already in the invocation list, so
				// subscribing the same delegate twice still calls it once per raise.
				if (this.onCrosshairAbilityUsed == null || !this.onCrosshairAbilityUsed.GetInvocationList().Contains(value))
					this.onCrosshairAbilityUsed = (Action<byte>)Delegate.Combine(this.onCrosshairAbilityUsed, value);
			}
			remove {
				this.onCrosshairAbilityUsed = (Action<byte>)Delegate.Remove(this.onCrosshairAbilityUsed, value);
			}
		}
		public event Action<byte> OnCrosshairAbilityReleased {
			add {
				if (this.onCrosshairAbilityReleased == null || !this.onCrosshairAbilityReleased.GetInvocationList().Contains(value))
					this.onCrosshairAbilityReleased = (Action<byte>)Delegate.Combine(this.onCrosshairAbilityReleased, value);
			}
			remove {
				this.onCrosshairAbilityReleased = (Action<byte>)Delegate.Remove(this.onCrosshairAbilityReleased, value);
			}
		}

		private void EndRoles() {
			InputManager.ResetMapsByMappleType(InputMapple.EType.ONLY_IF_DEVICE_IS_DISCONNECTED,
				VirtualJoystick.EJoystickMode.AIM);
		}


		private void CheckToInitCrosshairInstances() {
			if (this.crosshairInstances == null)
				this.crosshairInstances = new Dictionary<byte, HootAndSeekManager.CrosshairInstance>();
		}
		
		public HootAndSeekManager.CrosshairInstance InitCrosshair(
			byte _crosshairId, 
			Vector2 _position
		) {
			// The single-crosshair prefab is the default. Only the double-crosshair game type
			// swaps in the other placeholder.
			GameObject _instance = this.crosshairPlaceholder;
			switch (MyRoom.GameType) {
				case EGameType.GAME_TYPE_DOUBLE_CROSSHAIR:
					_instance = this.doubleCrosshairPlaceholder;
					break;
			}
			
			// The clone sits under the shooting canvas and starts inactive, so it shows only after
			// Show. Its RectTransform position and targetPosition start equal, so the easing step
			// has nothing to do until Move sets a new target.
			GameObject _go = Instantiate(_instance, LM.LayoutShootingCanvas.Canvas.transform);
			_go.SetActive(false);
			RectTransform _rt = _go.GetComponent<RectTransform>();
			_rt.position = _position;

			CrosshairInstance _crosshairInstance = new CrosshairInstance(_crosshairId, _go, _position);
			// The indexer replaces any entry with the same id. The table must already exist, which
			// CheckToInitCrosshairInstances ensures.
			this.crosshairInstances[_crosshairId] = _crosshairInstance;

			return _crosshairInstance;
		}
		
		/// <summary>
		/// Show, hide and move each create the crosshair on demand at the given position. Hide also
		/// retargets it, so when shown again it eases from wherever it is to that point.
		/// </summary>
		public void ShowCrosshair(byte _crosshairId, Vector2 _position) {
			this.CreateCrosshairIfNotExists(_crosshairId, _position);

			this.crosshairInstances[_crosshairId].Show();
		}
		public void HideCrosshair(byte _crosshairId, Vector2 _position) {
			this.CreateCrosshairIfNotExists(_crosshairId, _position);

			this.crosshairInstances[_crosshairId].Hide();
			this.crosshairInstances[_crosshairId].Move(_position);
		}
		public void MoveCrosshair(byte _crosshairId, Vector2 _position, bool _instant) {
			this.CreateCrosshairIfNotExists(_crosshairId, _position);
			// Only the target changes here. The running coroutine moves the RectTransform toward
			// it over the following frames.
			this.crosshairInstances[_crosshairId].Move(_position);
		}
		
		/// <summary>
		/// An unknown id returns null instead of throwing.
		/// </summary>
		public HootAndSeekManager.CrosshairInstance GetCrosshair(byte _crosshairId) {
			if (!this.crosshairInstances.ContainsKey(_crosshairId))
				return null;

			return crosshairInstances[_crosshairId];
		}

		private void CreateCrosshairIfNotExists(byte _crosshairId, in Vector2 _position) {
			if (this.crosshairInstances.ContainsKey(_crosshairId))
				return;

			this.InitCrosshair(_crosshairId, _position);
		}

		/// <summary>Every crosshair goes: its object is destroyed and it is no longer tracked.</summary>
		private void CleanCrosshairs() {
			if (this.crosshairInstances == null)
				return;
			// Destroy skips objects Unity has already destroyed. Clearing afterwards means a later
			// Show builds a fresh crosshair for that id.
			foreach (CrosshairInstance _crosshair in this.crosshairInstances.Values)
				_crosshair.Destroy();
			this.crosshairInstances.Clear();
		}

		/// <summary>
		/// Keeps the crosshairs' moving coroutine running, and moves each crosshair a step toward its target
		/// (smoothed by CST_SNIPER_CROSSHAIR_SMOOTHING_SPEED).
		/// </summary>
		private void CheckForCoroutineUpdateCrosshairsMoves() {
			// On its first call this starts the coroutine. The coroutine then calls back here
			// every frame, so this one method both starts the loop and performs each step.
			if (this.crosshairMovingCoroutine == null)
				this.crosshairMovingCoroutine = this.StartCoroutine(this.C_UpdateCrosshairsMoves());
			if (this.crosshairInstances == null)
				return;
			foreach (CrosshairInstance _crosshair in this.crosshairInstances.Values) {
				if (_crosshair.instance == null)
					continue;
				RectTransform _rt = _crosshair.instance.GetComponent<RectTransform>();
				// Worked step at 60 fps: from (0,0) toward (100,0) the factor is about 0.27, which
				// gives about (26.7,0). The next frame gives 26.7 + 0.27 × 73.3 ≈ 46.2, so the
				// crosshair slows as it closes in and never overshoots.
				_rt.position = Vector2.Lerp(_rt.position, _crosshair.targetPosition, Mathf.Clamp01(CST_SNIPER_CROSSHAIR_SMOOTHING_SPEED * Time.deltaTime));
			}
		}

		private void StopCoroutine_CrosshairsMoves()
		{
			if (this.crosshairMovingCoroutine != null) {
				this.StopCoroutine(this.crosshairMovingCoroutine);
				this.crosshairMovingCoroutine = null;
			}
		}
		
		/// <summary>
		/// This loops until StopCoroutine_CrosshairsMoves stops it. Each pass waits one frame and
		/// then runs one easing step.
		/// </summary>
		private IEnumerator C_UpdateCrosshairsMoves() {
			while (true) {
				yield return Timing.WaitForOneFrame;
				this.CheckForCoroutineUpdateCrosshairsMoves();
			}
		}
		
		public void PlaySniperShot() {
			AudioManager.instance.PlayOneShot($"event:/{FMODEvents.Instance.hnsSniperShot.Path}");
		}

		/// <summary>
		/// The SENSOR parameter is passed unclamped. When _stopIfPlaying is set and the value is
		/// exactly 0, every instance registered under the key made of the prefix constant, a dash
		/// and the HNS_SENSOR name is stopped after the add.
		/// </summary>
		public void PlaySensorSound(float _value, bool _stopIfPlaying) {
			AudioManager.instance.AddAudioInstanceEvent(
				new[]
				{
					AudioManager.AudioUIDValue.HNS_SENSOR
				},
				FMODEvents.Instance.hnsSensorActivated.Path,
				new FMODPar(
					                 ESoundParameter.SENSOR,
					value:           _value,
					shouldBeClamped: false
                )
			);
			
			if (_stopIfPlaying && _value == 0) {
				AudioManager.instance.StopAllFromAudioEventInstance(
					$"{AudioManager.AUDIO_SOURCES_PATH_UID_PREFIXX_1}-{AudioManager.AudioUIDValue.HNS_SENSOR.ToString()}"
				);
			}
		}

		/// <summary>
		/// The one-shot is tagged with the HNS_PICK_POCKED uid. The event path is prefixed with
		/// "event:/".
		/// </summary>
		public void PlayPickPocketSound() {
			AudioManager.instance.PlayOneShot(
				new[]
				{
					AudioManager.AudioUIDValue.HNS_PICK_POCKED
				},
				$"event:/{FMODEvents.Instance.hnsPickPocketed.Path}"
			);
		}

		public void PlayMoveSpeedSabotageSound() {

			AudioManager.instance.PlayOneShot
			(
				new[]
				{
					AudioManager.AudioUIDValue.HNS_MOVESPEED_SABOTAGE_TRIGGERED,
				},
				"event:/hns_speedsabotage_2"
			);
		}

		public void ShowMiniMapCircle(
			byte _circleId, 
			float _radius, 
			Vector2 _newPosition,
			float _duration,
			HNSSpotterAbilityResponse _responseType
		) {
			Color _color = Color.white;
			bool _displayOnMinimap = false;
			
			// Only the motion-fovea and motion-sensor responses put a circle on the minimap, each
			// coloured from its own setup data. Any other response returns without touching
			// existing circles.
			switch (_responseType) {
				case HNSSpotterAbilityResponse.MOTION_FOVEA_ONLY:
					_displayOnMinimap = true;
					_color = this.setup.motionFoveaData.circleColor;
					break;
				case HNSSpotterAbilityResponse.MOTION_SENSOR_ONLY:
					_displayOnMinimap = true;
					_color = this.setup.motionSensorData.circleColor;
					break;
			}

			if (!_displayOnMinimap) {
				return;
			}

			// Every circle shown from here starts at full alpha 1 and fades over _duration.
			this.miniMapCircleManager.Show(
				_circleId,
				_radius, 
				_newPosition,
				_duration,
				_color,
				1f
			);
		}

		/// <summary>
		/// Dispose destroys both copies of every circle and empties the dictionary without nulling
		/// it, so circles can be shown again without another Init.
		/// </summary>
		public void CleanMiniMapCircles() {
			this.miniMapCircleManager.Dispose();
		}
		
		/// <summary>The minimap's circles are made from the setup's prefab, under the map's UI, fading by its curve.</summary>
		private void BakeMiniMapCircles() {
			// Without a loaded setup and an assigned map, Init is never called.
			if (this.setup == null || this.UIMiniMap == null)
				return;
			// One copy of each circle goes under the map's UI transform and the other under the
			// map handler's own transform. The coroutines run on this manager.
			this.miniMapCircleManager.Init(this, this.setup.miniMapCirclePrefab, this.UIMiniMap, this.UIMiniMap.UI, this.UIMiniMap.transform,
				this.setup.detectionCircleFadeoutCurve);
		}
		
		public Handlers.PrefabAttachedHandlers.UIMapHandler GetUIMap() { return this.UIMiniMap; }

		public void OnGameModePreload() {
			this.setup = this.LoadSetup<Handlers.GameHandlers.GameModeSetup_HNS>();
		}

		public void OnGameModeLoad(GameModeUI _ui) {
			// The events module is built and starts listening only here. Events that arrive before
			// load or after unload are dropped by the null-conditional forward below.
			this.eventsModule = new HootAndSeekEvents(this);
			this.eventsModule.Listen();
			this.BakeMiniMapCircles();
		}

		public void OnGameModeUnload() {
			// The coroutine stops before the crosshairs are destroyed, so no easing step runs
			// against objects that are going away.
			this.StopCoroutine_CrosshairsMoves();
			this.CleanCrosshairs();
			this.EndGlobalAbilities();
			this.eventsModule?.StopListening();
			this.eventsModule = null;
		}
		
		public void OnGameModeStart() {
			this.CheckForConnectionCurrentState();
			
			this.StartRoles();
			
			// The table must exist before CreateCrosshairIfNotExists, which reads it without a
			// null check.
			this.CheckToInitCrosshairInstances();

			this.CheckForCoroutineUpdateCrosshairsMoves();
            
			// Crosshairs 0, 1 and 2 are created hidden at the origin, so later calls for these ids
			// find them ready.
			for (byte _i = 0; _i < 3; _i++) {
				this.CreateCrosshairIfNotExists(_i, Vector2.zero);
			}
		}
		
		public void OnGameModeStop() {
			this.StopCoroutine_CrosshairsMoves();
			
			// This reads UIMiniMap.UI directly, so the serialized map must be assigned when the
			// mode stops.
			this.UIMiniMap.UI.gameObject.SetActive(false);

			CleanMiniMapCircles();
			
			EndRoles();

			EndGlobalAbilities();
			
			EffectManager.OnGameModeEnd(false);
		}
	
		public void OnReconnectGame(ReconnectionData _data) { }
		public void OnReconnectLocalPlayer(ReconnectionData _data) { }
		public void OnReconnectOtherPlayers(ReconnectionData _data) { }
		public void OnSpectatorInfoReceived(SpectatorInfo _data, object[] _additionalData) { }
		
		public void OnPlayerDeath(
			bool _isKillerKnown,
			PlayableEntity _killer,
			PlayableEntity _killed
		) {
		}
		public void OnPlayerSpecialDeath(
			PlayableEntity _killed,
			EDeathReason _deathReason
		) {
		}
		public void OnPlayerQuit(
			PlayableEntity _leaver
		) { }
		
		public void OnGameModeEventReceive(
			EHootAndSeekEvent _ev, 
			object[] _data
		) {
			this.eventsModule?.OnGameModeEventReceive(_ev, _data);
		}
		
		public void SetupPlayers(CosmeticSetupDataArray _data, bool _isRollback) {
			// Team ids are reset on every setup, rollbacks included.
			this.ResetTeamIds();
		}
		
		/// <summary>Every player leaves its team (the teams are set up again).</summary>
		private void ResetTeamIds() {
			foreach (PlayableEntity _player in GameManager.Instance.playerEntities)
				_player.TeamId = PlayableEntity.DEFAULT_TEAM_ID;
		}
		
		public Handlers.GameHandlers.GameModeSetup_HNS GetSetup() { return this.setup; }
		
		[Serializable]
		public partial class CrosshairInstance {
			public byte id;
			public GameObject instance;
			public Vector2 targetPosition;
			
			public CrosshairInstance(byte _id, GameObject _instance, Vector2 _targetPosition) {
				this.id = _id;
				this.instance = _instance;
				this.targetPosition = _targetPosition;
			}
			
			public void Show() {
				this.instance.SetActive(true);
			}
			
			public void Hide() {
				this.instance.SetActive(false);
			}
			
			public void Move(Vector2 _pos) {
				this.targetPosition = _pos;
			}
			
			public void Destroy() {
				// Unity's overloaded null check also treats an already-destroyed object as null.
				if (this.instance != null)
					UnityEngine.Object.Destroy(this.instance);
			}
			
			public bool IsVisible() {
				return this.instance.activeSelf;
			}
			
			public Vector2 GetPosition() {
				return this.instance.GetComponent<RectTransform>().position;
			}
		}

		/// <summary>
		/// Keeps two images for each circle id, one per map view, and fades them all in a single
		/// coroutine. The coroutine runs on the master MonoBehaviour, because this class cannot
		/// start coroutines itself.
		/// </summary>
		private class MiniMapCircleManager {
			private MonoBehaviour master;
			private Handlers.PrefabAttachedHandlers.UIMapHandler UIMiniMap;
			private GameObject prefab;
			private Transform UIMiniMapParent;
			private Transform miniMapParent;
			private Dictionary<byte, MiniMapCircle> miniMapCircles;
			private AnimationCurve fadeCurve;
			private Coroutine fadingCoroutine;
			
			public void Init(
				MonoBehaviour _master, 
				GameObject _prefab, 
				Handlers.PrefabAttachedHandlers.UIMapHandler _UIMiniMap,
				Transform _UIMiniMapParent, 
				Transform _miniMapParent,
				AnimationCurve _fadeCurve
			) {
				// Each Init starts with a new, empty dictionary of circles.
				this.miniMapCircles = new Dictionary<byte, MiniMapCircle>();
				this.UIMiniMap = _UIMiniMap;
				this.UIMiniMapParent = _UIMiniMapParent;
				this.master = _master;
				this.prefab = _prefab;
				this.miniMapParent = _miniMapParent;
				this.fadeCurve = _fadeCurve;
			}

			/// <summary>Every circle goes (both its copies) and the fade stops.</summary>
			public void Dispose() {
				if (this.miniMapCircles == null)
					return;
				this.StopCoroutine_FadeCoroutine();
				foreach (MiniMapCircle m in this.miniMapCircles.Values)
					m.Destroy();
				this.miniMapCircles.Clear();
			}

			/// <summary>
			/// Objects are kept: only their images are disabled and the fade stops.
			/// </summary>
			public void Hide()
			{
				foreach (MiniMapCircle m in this.miniMapCircles.Values)
				{
					m.Hide();
				}
		  
				this.StopCoroutine_FadeCoroutine();
			}

			public void Show(
				byte _circleId , 
				float _radius , 
				Vector2 _newPosition , 
				float _duration , 
				Color _color , 
				float _alpha
			) {
				// The first Show for an id clones the prefab twice. Image derives from
				// MonoBehaviour, so the disabling loops also disable the root Image;
				// MiniMapCircle.Show enables it again.
				if (!this.miniMapCircles.TryGetValue(_circleId, out MiniMapCircle _circle)) {
					GameObject prefab = Instantiate(this.prefab, this.UIMiniMapParent, false);

					Image UIMapCircle = prefab.GetComponent<Image>();
					foreach (MonoBehaviour _mono in prefab.GetComponentsInChildren<MonoBehaviour>()) {
						_mono.enabled = false;
					}

					prefab = Instantiate(this.prefab, this.miniMapParent, false);

					Image miniMapCircle = prefab.GetComponent<Image>();
					foreach (MonoBehaviour _mono in prefab.GetComponentsInChildren<MonoBehaviour>()) {
						_mono.enabled = false;
					}

					this.miniMapCircles[_circleId] = _circle = new MiniMapCircle(
						_circleId,
						UIMapCircle,
						miniMapCircle
					);
				}

				float minimapSizeObjRatio = HootAndSeekManager.CST_MINIMAP_ELEMENT_SHADER_SIZE_RATIO;
				Vector2 _ratio = new Vector2(
					minimapSizeObjRatio,
					minimapSizeObjRatio
				);

				// Each circle records its own start time and duration, so the next step restarting
				// the shared fade does not reset other circles' progress.
				_circle.Show(_radius, _ratio, _newPosition, _color, _alpha, _duration);

				this.StopCoroutine_FadeCoroutine();
				this.fadingCoroutine = this.master.StartCoroutine(
					this.C_FadeCoroutine()
				);
			}

			private void StopCoroutine_FadeCoroutine()
			{

				if (this.fadingCoroutine != null) {
					this.master.StopCoroutine(this.fadingCoroutine);
					this.fadingCoroutine = null;
				}
			}
			/// <summary>Each visible circle fades from its start alpha by the fade curve over its duration, then hides.</summary>
			private IEnumerator C_FadeCoroutine()
			{
				// The loop ends once no circle is visible. It then clears its own handle, so the
				// next Show starts a fresh fade.
				while (this.miniMapCircles.Values.Any(m => m.IsVisible()))
				{
					foreach (MiniMapCircle m in this.miniMapCircles.Values.Where(m => m.IsVisible()))
					{
						// Example: a circle shown at t = 10 with duration 4 reaches progress 0.25
						// at t = 11, which gives an alpha of 1 × (1 − 0.25) = 0.75 without a
						// curve. It hides at t = 14. A duration of 0 or less gives progress 1, so
						// the circle hides on the first tick.
						float _progress = m.fadeDuration > 0f ? (Time.time - m.startFadeTime) / m.fadeDuration : 1f;
						if (_progress >= 1f)
							m.Hide();
						else
							m.SetAlpha(m.startAlphaFadeValue * (this.fadeCurve != null ? this.fadeCurve.Evaluate(_progress) : 1f - _progress));
					}
					yield return null;
				}
				this.fadingCoroutine = null;
			}
			
			private class MiniMapCircle
			{
				public byte id;
				/// <summary>
				/// Index 0 is the map-UI copy and index 1 the minimap copy. Only index 1 receives
				/// the shader material.
				/// </summary>
				public Image[] circles;
				public float startAlphaFadeValue;
				public float fadeDuration;
				public float startFadeTime;
				public Material materialInstance;
				private bool isVisible;
				
				public MiniMapCircle(
					byte _id,
					Image _UIMapCircle,
					Image _miniMapCircle
				)
				{
					this.id = _id;
					this.circles = new Image[]
					{
						_UIMapCircle,
						_miniMapCircle
					};
					// A hole-material object is cloned under the AI container and kept inactive
					// only so its renderer can supply a material. Renderer.material returns a
					// per-renderer copy, so the shader values set in Show affect only this circle.
					GameObject _go = Instantiate(
						((TangibleManager) TangibleManager.Instance).holeMaterial,
						AI.Instance.AIContainer
					);
					_go.SetActive(false);

					this.materialInstance = _go.GetComponent<MeshRenderer>().material;

					this.isVisible = false;
				}

				public void Show(
					float _radius,
					Vector2 _ratio,
					Vector2 _newPosition, 
					Color _color,
					float _alpha,
					float _duration
				){
					foreach (Image _image in this.circles) {
						_image.enabled = true;

						RectTransform rect = _image.GetComponent<RectTransform>();

						rect.position = _newPosition;
						// The same radius over ratio scale is applied to both copies, for example
						// radius 0.35 gives scale 200.
						rect.localScale = new Vector3(
							_radius / _ratio.x, 
							_radius / _ratio.y, 
							1
						);
					}

					this.startAlphaFadeValue = _alpha;
					this.fadeDuration = _duration;
					this.startFadeTime = Time.time;

					// A positive alpha marks the circle visible, which is what lets the fade
					// coroutine pick it up.
					this.SetAlpha(_alpha);

					this.circles[1].material = this.materialInstance;
					Material _circleMaterial =
					   this.materialInstance;

					_circleMaterial.SetFloat(
						HootAndSeekManager.CST_CIRCLE_MINIMAP_SHADER_ALPHA, 
						0.17f
					);

					_circleMaterial.SetFloat(
						HootAndSeekManager.CST_CIRCLE_MINIMAP_SHADER_SIZE,
						0.5f
					);

					_circleMaterial.SetColor(
						HootAndSeekManager.CST_CIRCLE_MINIMAP_SHADER_COLOR,
						_color
					);
					
					// Color division divides all four channels, so white gives an outline of (0.1,
					// 0.1, 0.1, 0.1), alpha included.
					_circleMaterial.SetColor(
						HootAndSeekManager.CST_CIRCLE_MINIMAP_SHADER_OUTLINE_COLOR,
						_color / 10f
					);

					_circleMaterial.SetFloat(
						HootAndSeekManager.CST_CIRCLE_MINIMAP_SHADER_OUTLINE_SIZE,
						0.01f
					);
				}
				
				public void Hide()
				{
					foreach (Image _image in this.circles)
						_image.enabled = false;
					this.isVisible = false;
				}
				
				public void Destroy()
				{
					foreach (Image _image in this.circles)
						if (_image != null)
							UnityEngine.Object.Destroy(_image.gameObject);
				}
				
				/// <summary>Both copies take the alpha; a circle with some alpha is visible.</summary>
				public void SetAlpha(float _value)
				{
					foreach (Image _image in this.circles)
					{
						Color _color = _image.color;
						_color.a = _value;
						_image.color = _color;
					}
					// Any alpha at or below zero marks the circle not visible. The fade loop then
					// stops updating it, even though its images stay enabled.
					this.isVisible = _value > 0f;
				}
				
				public bool IsVisible()
				{
					return this.isVisible;
				}
			}
		}
	}
}
