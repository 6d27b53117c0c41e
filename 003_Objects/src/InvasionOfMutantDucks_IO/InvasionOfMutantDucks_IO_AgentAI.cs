using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using MelvoNo.Rails;

namespace InvasionOfMutantDucks_IO {
	public partial class InvasionOfMutantDucks_IO_AgentAI : InvasionOfMutantDucks_IO_AgentBase {
		#region Fields

		[Header("Additional damage output")]
		[SerializeField] private CircleCollider2D damagePlayerOnContactCollider;
		[SerializeField] private bool damagePlayerOnContact;

		protected bool progressIsIncreasing;
		protected float progress;
		protected Vector3 targetPosition;

		protected Rail rail;
		protected bool isLooping;

		protected EEnemyType type;
		protected bool isFrozen;

		#endregion

		#region Public methods

		public void InitAI(InvasionOfMutantDucks_IO_Level _level, EEnemyType _type, EntityStats _stats, Rail _rail) {
			type						= _type;
			rail						= _rail;

			progressIsIncreasing		= rail.cycling != ERailCycling.Wrap;
			progress					= 0f;
			isLooping					= rail.cycling == ERailCycling.Wrap;

			Init(_level, _stats);
		}

		public EEnemyType GetEnemyType() {
			return type;
		}

		public override void Refresh() {
		}

		public override void FixedRefresh() {
			if (!IsActive()) { return; }

			Rigidbody2D _rigidbody	= GetComponent<Rigidbody2D>();

			//Advance on the rail
			float _progressDelta = (progressIsIncreasing ? 1.0f : -1.0f) * (1 / rail.duration) * Time.deltaTime;
			// Progress is a 0..1 fraction of the rail; with duration 2 s and a 0.02 s step it
			// moves 0.01 per physics step. progressIsIncreasing starts false on a wrapping rail, so a
			// fresh agent runs it backwards from its end; on any other rail it runs forwards from 0.
			progress += _progressDelta;

			//Try to progress
			int _maxTries = 200;

			// Without pingpong the loop always exits after one pass. With pingpong it repeats only
			// while progress is invalid, so 200 passes bound the case where progress keeps
			// failing to come back into range.
			while (_maxTries > 0) {
				bool _isProgressValid = true;

				if (_isProgressValid && progress > 1) {
					// When wrapping, only the overshoot is carried over: progress 1.03 becomes
					// 0.03. The target here is the rail start, and the next pass overwrites it
					// only if the loop continues.
					if (isLooping) {
						targetPosition		= rail.GetPosition(0);
						progress			-= 1.0f;
					} else if (rail.pingpong) {
						progressIsIncreasing	= !progressIsIncreasing;
						progress			= 2.0f - progress;
						_isProgressValid	= false;
					} else {
						// A non-wrapping rail without pingpong ends the agent here. Clean starts a fade coroutine
						// on every call, so repeated calls start more than one fade.
						Clean();
						_isProgressValid	= false;
					}
				} else if (_isProgressValid && progress < 0) {
					if (isLooping) {
						targetPosition		= rail.GetPosition(1);
						progress			+= 1.0f;
					} else if (rail.pingpong) {
						progressIsIncreasing	= !progressIsIncreasing;
						progress			= -progress;
						_isProgressValid	= false;
					} else {
						Clean();
						_isProgressValid	= false;
					}
				} else {
					//Move to current position
					targetPosition = rail.GetPosition(progress);
				}

				// Leave at once without pingpong, or with pingpong once progress is back in range.
				if ((rail.pingpong && _isProgressValid) || !rail.pingpong) { break; }

				--_maxTries;

				if (_maxTries <= 0) {
					Zentatec_DebugManager.LogError("[InvasionOfMutantDucks] Infinite loop");
				}
			}

			//Update position
			Vector3 _position		= targetPosition;
			// MovePosition lets the rigidbody interpolate to the target instead of teleporting the
			// transform.
			_rigidbody.MovePosition(_position);

			//Update rotation
			Vector2 _direction = _rigidbody.velocity;

			// The heading is taken from the offset between the rail target and the current
			// transform; a zero offset keeps the previous rotation.
			if (_position != transform.position) {
				_direction						= _position - transform.position;
				float _angle					= Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg;
				_rigidbody.rotation				= _angle;
			}

			UpdateAnimation(_direction);
			UpdateProjectiles();
		}

		protected void OnContactPlayer() {
			Zentatec_DebugManager.LogWarning("[IOMD_IO_AgentAI.OnContactPlayer] Implement damage to player");
		}

		public override void UpdateAnimation(Vector2 _move) {
		}

		#endregion

		#region Private methods

		protected override void PlayDeathFX() {
			//Base functionality
			base.PlayDeathFX();
		}

		#endregion
	}
}
