/*
 * Shared life cycle of the game's agents: per-agent material copies, life and damage, hit and
 * death effects, a pool of projectiles and a fade-out that destroys the agent. A subclass calls
 * Init before use; it resets the effects, builds one projectile per muzzle and, in multiplayer,
 * enables the PhotonView. Hit lowers life and starts a flash and a short punch, and at zero life
 * marks the agent dead and plays the death animation. Stop raises the killed or disappeared event,
 * then Clean fades the copied materials over 0.3 s and destroys the game object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;


namespace InvasionOfMutantDucks_IO {
	public abstract partial class InvasionOfMutantDucks_IO_AgentBase : MonoBehaviour {
		#region Constants & Statics

		private const string CST_PARAM_SHADER_BLACKNWHITE = "_BlackAndWhiteEffectBlend";
		private const string CST_PARAM_SHADER_HIGHLIGHT = "_Highlight";
		private const string CST_PARAM_SHADER_FADE = "_Fade";

		#endregion

		#region Events

		public event Action<InvasionOfMutantDucks_IO_AgentBase> OnAgentKilled {
			add {
				if (!IOMD_IO_ValueHolder.Inst.IsMultiplayer || GetComponent<PhotonView>().IsMine) {
					// Removing before adding keeps one subscription per handler, so subscribing
					// twice still calls it once; in multiplayer only the owning client registers,
					// and elsewhere the add is ignored.
					onAgentKilled -= value;
					onAgentKilled += value;
				}
			}
			remove {
				if (!IOMD_IO_ValueHolder.Inst.IsMultiplayer || GetComponent<PhotonView>().IsMine) {
					onAgentKilled -= value;
				}
			}
		}

		public event Action<InvasionOfMutantDucks_IO_AgentBase> OnAgentDisappeared {
			add {
				if (!IOMD_IO_ValueHolder.Inst.IsMultiplayer || GetComponent<PhotonView>().IsMine) {
					onAgentDisappeared -= value;
					onAgentDisappeared += value;
				}
			}
			remove {
				if (!IOMD_IO_ValueHolder.Inst.IsMultiplayer || GetComponent<PhotonView>().IsMine) {
					onAgentDisappeared -= value;
				}
			}
		}

		#endregion

		#region Fields

		[Separator("Refs", true)]
		[SerializeField] protected Transform[] projectileMuzzles;
		[SerializeField] protected Collider2D physicCollider;
		[SerializeField] protected Animator anim;
		/// <summary>
		/// Must not be empty: the fade reads visuals[0], and the death animation and the player's
		/// facing move it.
		/// </summary>
		[SerializeField] protected Image[] visuals;

		protected InvasionOfMutantDucks_IO_Level level;
		protected List<InvasionOfMutantDucks_IO_Projectile> projectiles;

		protected EntityStats stats;

		protected int life;

		//FXs
		protected Coroutine deathFXCoroutine;
		protected Coroutine hitFXCoroutine;
		protected Coroutine hitPunchCoroutine;

		protected bool isDead;
		protected Action<InvasionOfMutantDucks_IO_AgentBase> onAgentKilled;
		protected Action<InvasionOfMutantDucks_IO_AgentBase> onAgentDisappeared;
		/// <summary>
		/// Parallel to visuals: materials[i] is the copy assigned to visuals[i], and the fade
		/// writes its shader value on these.
		/// </summary>
		private Material[] materials;

		#endregion

		#region Public methods

		public void Awake() {
			//Init material
			materials = new Material[visuals.Length];

			for (int _i = 0; _i < visuals.Length; ++_i) {
				// An entry whose material equals its predecessor's reuses that copy; otherwise a
				// new copy is assigned, so shader values set here change only this agent's
				// visuals.
				if (_i > 0 && visuals[_i].material == visuals[_i - 1].material) {
					materials[_i] = materials[_i - 1];
				} else { 
					materials[_i] = new Material(visuals[_i].material);
					visuals[_i].material = materials[_i];
				}
			}
		}

		private void OnDestroy() {
			// The material copies made in Awake go with the agent (neighbours may share one).
			if (materials == null) { return; }
			for (int _i = 0; _i < materials.Length; ++_i) {
				if (materials[_i] != null && (_i == 0 || materials[_i] != materials[_i - 1])) { Destroy(materials[_i]); }
			}
		}

		/// <summary>
		/// Must run before the first FixedRefresh, because UpdateProjectiles reads the list created
		/// here.
		/// </summary>
		protected void Init(InvasionOfMutantDucks_IO_Level _level, EntityStats _stats) {
			level						= _level;
			stats						= _stats;
			life						= stats.Life;

			isDead						= false;

			//Init FXs
			StopDeathFXCoroutine();

			//Init animation
			InitAnimation();

			//Handle projectiles
			Transform _projectileContainer	= new GameObject("ProjectileContainer").transform;
			_projectileContainer.SetParent(transform);

			projectiles				= new List<InvasionOfMutantDucks_IO_Projectile>();

			// projectiles[i] belongs to projectileMuzzles[i]; the player's Fire relies on this
			// pairing by index.
			foreach(Transform _muzz in projectileMuzzles) {
				InvasionOfMutantDucks_IO_Projectile _projectile = _level.InstantiateProjectile();
				_common.RearrangeTransform(_projectile.transform, _projectileContainer);

				projectiles.Add(_projectile);
			}

			//Init photon view
			if (IOMD_IO_ValueHolder.Inst.IsMultiplayer) {
				PhotonView _photonView = GetComponent<PhotonView>();
				_photonView.enabled = true;

				_photonView.RequestOwnership();
			}
		}

		/// <summary>
		/// True raises the killed event, false the disappeared one; both end in the same fade and
		/// destroy.
		/// </summary>
		public virtual void Stop(bool _isDeath) {
			//Event
			if (_isDeath) {
				if(onAgentKilled != null) { onAgentKilled(this); }
			} else {
				if (onAgentDisappeared != null) { onAgentDisappeared(this); }
			}

			//Handle death
			Clean();
		}

		/// <summary>
		/// Each call starts its own fade coroutine, and the game object is destroyed as soon as any
		/// of them ends.
		/// </summary>
		protected void Clean() {
			IEnumerator C_FadeOut()
			{
				float _initialAlpha = visuals[0].color.a;
				float _progress = 0;
				float _duration = .3f;

				//Prevent any damage calls
				physicCollider.enabled = false;

				while (_progress < _duration) {
					//Fade out
					for (int i = 0; i < materials.Length; ++i) {
						var mat = materials[i];
						// With a 0.02 s frame step _Fade reads 1, 0.933, 0.867 and so on, and the
						// object is destroyed about 15 frames later.
						mat.SetFloat(CST_PARAM_SHADER_FADE, 1 - (_progress / _duration));
					}

					//Not actually time-based animation
					yield return new WaitForEndOfFrame();

					_progress += Time.deltaTime;
				}

				//Destroy agent
				Destroy(gameObject);
			}

			//Fade out and destroy
			StartCoroutine(C_FadeOut());
		}

		protected virtual void InitAnimation() {
			// A reused agent starts without the death, hit flash and punch of its last life.
			ResetDeathFX();
			ResetHitFX();
			ResetHitPunch();
		}

		public virtual void UpdateAnimation(Vector2 _move) {
		}

		public virtual void Refresh() {
		}

		public virtual void FixedRefresh() {
			UpdateProjectiles();
		}

		/// <summary>
		/// Life never drops below 0: life 3 hit with power 5 becomes 0 and the agent dies. Hit does
		/// not check isDead, so later hits still flash and punch, but the death effect does not
		/// restart.
		/// </summary>
		public virtual void Hit(int _power) {
			//Handle hit
			life						-= _power;
			life						= Mathf.Max(life, 0);

			//Hit FX
			PlayHitFX();
			PlayHitPunch();

			//Try changing animations
			if (life <= 0) {
				isDead					= true;
				PlayDeathFX();
			}
		}


		protected virtual void PlayHitFX() {
			StopHitFXCoroutine();
			hitFXCoroutine = StartCoroutine(C_PlayHitFX());
		}

		protected virtual void PlayHitPunch() {
			StopHitPunchCoroutine();
			hitPunchCoroutine = StartCoroutine(C_PlayHitPunch());
		}

		protected virtual void PlayDeathFX() {
			// The handle stays set after the coroutine ends, so the death effect plays once per
			// life; only Init, through StopDeathFXCoroutine, clears it.
			if (deathFXCoroutine == null)
			{
				StopDeathFXCoroutine();
				deathFXCoroutine = StartCoroutine(C_PlayDeathFX());
			}
		}

		protected void UpdateProjectiles() {
			int _projectilesCount			= projectiles.Count;

			for (int _i = 0; _i < _projectilesCount; ++_i) {
				projectiles[_i].Move();
			}
		}

		public bool IsHittable() {
			return !isDead && IsActive();
		}

		public bool IsActive() {
			return gameObject.activeSelf;
		}

		#endregion

		#region Private methods

		//Death FX
		protected void StopDeathFXCoroutine() {
			if (deathFXCoroutine != null) {
				StopCoroutine(deathFXCoroutine);
			}

			deathFXCoroutine = null;
		}
		protected void ResetDeathFX() {
			anim.gameObject.SetActive(false);
		}

		/// <summary>
		/// The fly-off of visuals[0] runs as its own coroutine; this one shows the animator object
		/// and waits one length of the clip reported on layer 0, or 0 s if none is reported.
		/// </summary>
		protected IEnumerator C_PlayDeathFX() {
			IEnumerator C_PlayDeathAnimation()
			{
				//Miscellaneous
				Vector3 _rotation = Vector3.zero;
				Vector3 _targetPosition = transform.position
					+ new Vector3(0, 0, -.5f)
					+ Vector3.up * 0.5f
					+ Vector3.right * UnityEngine.Random.Range(-0.5f, 0.5f);
				// The integer Range excludes its upper bound, so the tilt is a whole number from
				// -10 to 9 degrees.
				_rotation.z = UnityEngine.Random.Range(-10, 10);

				//Progress
				float _progress = 0;
				// Slope 2 at the start and 0 at the end, so the position covers most of the
				// distance early and settles at the target.
				AnimationCurve _curve = new AnimationCurve(
					new Keyframe(0, 0, -2, 2),
					new Keyframe(1, 1f, 0, 0)
				);
				float _duration = 1f;

				Vector3 _initialPosition = visuals[0].transform.position;
				Vector3 _initialScale = visuals[0].transform.localScale;

				//Coroutine
				while (_progress < _duration) {
					visuals[0].transform.position = Vector3.Lerp(_initialPosition, _targetPosition, _curve.Evaluate(_progress / _duration));
					visuals[0].transform.localScale = Vector3.LerpUnclamped(_initialScale, Vector3.one * .5f, _progress / (_duration));
					// Lerping from the current rotation each frame makes the turn ease in,
					// covering a growing share of the remaining angle.
					visuals[0].transform.rotation = Quaternion.Lerp(visuals[0].transform.rotation, Quaternion.Euler(_rotation), _progress / _duration);

					//Progress
					yield return new WaitForEndOfFrame();

					_progress += Time.deltaTime;
				}

				//Prevent any damage calls
				physicCollider.enabled = false;
			}

			StartCoroutine(C_PlayDeathAnimation());

			AnimatorClipInfo[] _clips		= anim.GetCurrentAnimatorClipInfo(0);
			float _duration					= _clips.Length > 0 ? _clips[0].clip.length : 0;

			anim.gameObject.SetActive(true);

			yield return new WaitForSeconds(_duration);
		}

		//Hit FX
		protected void StopHitFXCoroutine() {
			if (hitFXCoroutine != null) {
				StopCoroutine(hitFXCoroutine);
			}

			hitFXCoroutine = null;
		}
		protected void ResetHitFX() {
			for (int _i = 0; _i < visuals.Length; ++_i) {
				visuals[_i].material.SetFloat(CST_PARAM_SHADER_HIGHLIGHT, 0);
			}
		}
		/// <summary>
		/// Over 0.075 s the highlight falls from 1, at a 0.02 s step reading 1, 0.733, 0.467, 0.2
		/// before the loop ends.
		/// </summary>
		protected IEnumerator C_PlayHitFX() {
			float _progress				= 0;
			float _duration				= .075f;

			while (_progress < _duration) {
				//Color flash
				for (int _i = 0; _i < visuals.Length; ++_i) {
					visuals[_i].material.SetFloat(CST_PARAM_SHADER_HIGHLIGHT, 1 - (_progress / _duration));
				}

				//Progress
				yield return new WaitForEndOfFrame();

				_progress				+= Time.deltaTime;
			}

			StopHitFXCoroutine();
		}


		//Hit punch
		protected void StopHitPunchCoroutine() {
			if (hitPunchCoroutine != null) {
				StopCoroutine(hitPunchCoroutine);
			}

			hitPunchCoroutine = null;
		}
		protected void ResetHitPunch() {
			for (int _i = 0; _i < visuals.Length; ++_i) {
				visuals[_i].transform.localScale	= Vector3.one;
			}
		}
		protected IEnumerator C_PlayHitPunch() {
			Rigidbody2D _rigidbody = GetComponent<Rigidbody2D>();

			Vector3 _startPosition = transform.position;
			// The direction points from the nearest player to this agent, so subtracting 0.1 of it
			// nudges the agent 0.1 units toward that player.
			Vector3 _direction = (_startPosition - level.NearestPlayer.transform.position).normalized;
			Vector3 _endPosition = _startPosition - _direction * 0.1f;

			float _progress			= 0;
			float _duration			= .075f;

			//Move forwards
			while (_progress < _duration) {
				transform.position = Vector3.Lerp(_startPosition, _endPosition, _progress / _duration);

				//Progress
				yield return new WaitForEndOfFrame();

				_progress			+= Time.deltaTime;
			}

			//Move backwards
			_startPosition = transform.position;
			// The return leg ends at the position taken from the rigidbody, which the punch never
			// moved.
			_endPosition = _common.GetPosition2D3(_rigidbody.position);
			_progress = 0;

			while (_progress < _duration) {
				transform.position = Vector3.Lerp(_startPosition, _endPosition, _progress / _duration);

				//Progress
				yield return new WaitForEndOfFrame();

				_progress			+= Time.deltaTime;
			}

			StopHitPunchCoroutine();
		}

		public Collider2D GetPhysicCollider() { return physicCollider; }
		public EntityStats GetStats() { return stats; }
		#endregion
	}
}
