/*
 * Player-controlled ship: Move shifts the rigidbody from input inside a fixed box, and each
 * physics step FixedRefresh syncs the transform, fires while firing is on and updates the animator
 * and projectiles. InitPlayer must run first; it calls the shared Init and resets the firing
 * state. StartFire and StopFire toggle isFiring, and Fire limits shots to fireRate, launching
 * every idle pooled projectile from its matching muzzle.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace InvasionOfMutantDucks_IO {
	public partial class InvasionOfMutantDucks_IO_AgentPlayer : InvasionOfMutantDucks_IO_AgentBase {
		#region Constants & Statics

		private const string CST_ANIM_PARAM_MOVE_X		= "MoveX";
		private const string CST_ANIM_PARAM_IS_FIRING	= "IsFiring";

		#endregion

		#region Fields

		[SerializeField] private bool autoFire;
		[SerializeField] private int projectileDamage;
		[SerializeField] private float projectileSpeed;
		/// <summary>
		/// Shots per second; 0 makes the interval infinite, so Fire never shoots.
		/// </summary>
		[SerializeField] private float fireRate;

		private bool isFiring;
		private float lastFireTime;

		#endregion

		#region Public methods

		public void InitPlayer(InvasionOfMutantDucks_IO_Level _level, EntityStats _stats) {
			Init(_level, _stats);

			autoFire			= false;
			isFiring			= false;

			// Backdating the last shot by 999 s lets the first Fire pass the cooldown at once.
			lastFireTime		= Time.time - 999;
		}

		public override void Stop(bool _isDeath) {
			base.Stop(_isDeath);
		}

		public override void Refresh() {
		}

		public override void FixedRefresh() {
			Rigidbody2D _rigidbody	= GetComponent<Rigidbody2D>();

			//Move
			Vector3 _move			= _common.GetPosition2D3(_rigidbody.position);

			transform.position = _move;

			//Targeting
			Vector2 _direction = _rigidbody.velocity;

			if(_move != transform.position) {
				_direction			= _move - transform.position;

				float _angle		= Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg;
				_rigidbody.rotation		= _angle;
			}

			//Fire
			if (autoFire) { StartFire(); }

			if (isFiring) { Fire(); }

			UpdateAnimation(_direction);
			UpdateProjectiles();
		}

		public void StartFire() {
			isFiring			= true;
		}

		private void Fire() {
			//Based on time
			if(Time.time - lastFireTime < 1.0f / fireRate) { return; }

			//Init projectile
			int _projectilesCount	= projectiles.Count;

			for (int _i = 0; _i < _projectilesCount; ++_i) {
				// All idle projectiles launch together, each from the muzzle with its index;
				// lastFireTime resets even when none was free.
				if (projectiles[_i].gameObject.activeInHierarchy) { continue; }

				InvasionOfMutantDucks_IO_Projectile _projectile = projectiles[_i];

				_projectile.InitEntity(InvasionOfMutantDucks_IO_Projectile.EType.PLAYER, projectileDamage, projectileSpeed);

				_projectile.transform.position = projectileMuzzles[_i].transform.position;
				_projectile.transform.rotation = projectileMuzzles[_i].rotation;

				// The handler is replaced each time a shot is fired, so only the most recent one
				// runs. Any agent hit that is not a tile obstacle is hit and adds
				// to the score multiplier.
				_projectile.OnCollideWithSomethingDelegate		= (_collider, _projectileSource) => {
					//Hit result
					if(_collider != null) {
						InvasionOfMutantDucks_IO_TileObstacle _tileObstacle = _collider.GetComponent<InvasionOfMutantDucks_IO_TileObstacle>();

						if(_tileObstacle) {
							_tileObstacle.Hit(this, ((_collider.transform.position - transform.position)).normalized, projectileDamage);
						} else {
							InvasionOfMutantDucks_IO_AgentBase _agent	= _collider.GetComponent<InvasionOfMutantDucks_IO_AgentBase>();

							if(_agent) {
								IOMD_IO_ValueHolder.Inst.PlayerInventoryLoaded.CP_AddScoreTimeMultiplier(1);
								_agent.Hit(projectileDamage);
							}
						}
					}
				};

			}

			lastFireTime			= Time.time;
		}

		public void StopFire() {
			isFiring			= false;
		}

		public bool IsFiring() { return isFiring; }

		public void Move(Vector2 _direction) {
			Rigidbody2D _rigidbody	= GetComponent<Rigidbody2D>();

			Vector2 _move		= new Vector2(_direction.x, -_direction.y);

			Vector3 _position		= _rigidbody.position; //Using rigidbody means that direction input is received raw, drastically improving responsiveness
			// With moveSpeed 5 and a 0.02 s step, input (1, 0) moves the ship 0.1 units per call.
			Vector3 _targetPosition	= _position + new Vector3(_move.x, _move.y, 0) * stats.moveSpeed * Time.deltaTime;

			//Clamp position
			_targetPosition.x		= Mathf.Clamp(_targetPosition.x, -8, 8);
			_targetPosition.y		= Mathf.Clamp(_targetPosition.y, -4, 4);

			//Update render
			_rigidbody.position		= _targetPosition;

			//Manage visual
			if(_move.x < 0) {
				// Zero horizontal input keeps the current facing.
				visuals[0].transform.rotation	= Quaternion.Euler(0, 180, 0);
			} else if(_move.x > 0) {
				visuals[0].transform.rotation	= Quaternion.identity;
			}
		}


		public override void UpdateAnimation(Vector2 _move) {
			//Update animation
			if (_move.x != 0) {
				anim.SetFloat(CST_ANIM_PARAM_MOVE_X, _move.x);
			}

			anim.SetBool(CST_ANIM_PARAM_IS_FIRING, isFiring);
		}

		#endregion

		#region Private methods

		protected override void PlayDeathFX() {
			// A destroyed ship fires no more.
			StopFire();
			base.PlayDeathFX();
		}

		#endregion
	}
}
