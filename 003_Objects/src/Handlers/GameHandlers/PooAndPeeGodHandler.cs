/*
 * Scene singleton that shows one of two god objects and reacts to the main player coming into
 * range. A player counts as in range when within playerSoundRange and closer than the first
 * blocking hit on a ray from soundGenerationPosition. Reacting sets the god animator's isMad, may
 * switch the player's role to MORTICIAN, and plays clips through a single AudioSource. FixedUpdate
 * tracks isPlayerInRange and calls RockStatusChange only when it flips.
 * AFSManager.Instance.GodNumber records the choice, 0 meaning peetato, and ActivateGod, Start and
 * SetActiveGodToMad all read it that way.
 */
using System;
using UnityEngine;

namespace Handlers.GameHandlers
{
	public class PooAndPeeGodHandler : MonoBehaviour
	{
		public static PooAndPeeGodHandler Instance;

		[SerializeField]
		private GameObject pootato;

		[SerializeField]
		private GameObject peetato;
		
		[SerializeField]
		private Animator pootatoAnimator;

		[SerializeField]
		private Animator peetatoAnimator;

		[SerializeField]
		private Transform soundGenerationPosition;

		private bool isPlayerInRange;

		public float playerSoundRange;

		[SerializeField]
		private AudioSource audioSource;

		[SerializeField]
		private AudioClip[] godMadSounds;
		
		[SerializeField]
		private AudioClip[] snoreSounds;

		private float mainSFXVolume;

		/// <summary>
		/// In the editor, a duplicate destroys its whole GameObject; in a build, only this
		/// component is removed. The first instance stays in Instance.
		/// </summary>
		private void Awake()
		{
			if (Application.isEditor && Instance != null)
			{
				Destroy(gameObject);
			}
			else if (Instance != null)
			{
				Debug.LogWarning("Trying to instantiate multiple " + GetType().Name + " in this scene. This was not intended. Deleting new instance.");
				Destroy(this);
			}
			else
			{
				Instance = this;
			}
		}
		
		/// <summary>
		/// Both gods start hidden. With local time, neither is shown here until ActivateGod is
		/// called; otherwise the stored GodNumber decides.
		/// </summary>
		private void Start()
		{
			pootato.SetActive(false);
			peetato.SetActive(false);
			if (MapHandler.UseLocalTime)
			{
				return;
			}
			ActivateGod(AFSManager.Instance.GodNumber);
		}

		private void FixedUpdate()
		{
			// With no main player, with a SECURITY player outside a sabotage, or with a MORTICIAN
			// player, the player is treated as out of range. RockStatusChange(false) is sent once
			// and the step ends.
			if (PlayerHandler.Instance == null ||
			    PlayerHandler.Instance.GetMainPlayer() == null ||
			    (PlayerHandler.Instance.GetMainPlayer().GetRole() == EJobs.SECURITY && !SabotageEvent.IsActiveOrTransitioning()) ||
			    PlayerHandler.Instance.GetMainPlayer().GetRole() == EJobs.MORTICIAN)
			{
				if (isPlayerInRange)
				{
					isPlayerInRange = false;
					PlayerHandler.Instance.GetMainPlayer().RockStatusChange(false);
				}
				return;
			}
			// At or below zero, the level is cached and the source is muted only when the level is
			// exactly 0. Otherwise the source plays 0.5 louder than the main level; for example,
			// 0.3 becomes 0.8.
			if (MainAudioHandler.Instance.VolumeLevel <= 0f)
			{
				mainSFXVolume = MainAudioHandler.Instance.VolumeLevel;

				if (this.mainSFXVolume == 0f)
				{
					this.audioSource.volume = 0f;
				}
			}
			else
			{
				this.audioSource.volume = MainAudioHandler.Instance.VolumeLevel + 0.5f;
			}
			

			Transform transform = PlayerHandler.Instance.GetMainPlayer().transform;
			Vector3 center = this.soundGenerationPosition.position;
			int layerMask = LayerMask.GetMask(new string[]
			{
				"Entity",
				"Prop",
				"PlayerWall"
			});
			// Range is checked only with local time and SHUTUP off. In every other case the step
			// falls through to the leave-range code below.
			if (MapHandler.UseLocalTime && !PooandPee.SHUTUP)
			{
				if (pootato.activeSelf)
				{
					Vector3 toPlayer = transform.position - center;
					if (toPlayer.magnitude <= this.playerSoundRange && toPlayer.magnitude < Physics2D.Raycast(center, toPlayer, playerSoundRange, layerMask).distance)
					{
						// The mad reaction fires only on entering range. The return keeps the
						// leave-range code from running while the player stays inside.
						if (!this.isPlayerInRange)
						{
							this.isPlayerInRange = true;
							PlayerHandler.Instance.GetMainPlayer().RockStatusChange(true);
							
							playPooMad();
						}
						return;
					}
				}
				else
				{
					Vector3 toPlayer = transform.position - center;
					if (toPlayer.magnitude <= this.playerSoundRange && toPlayer.magnitude < Physics2D.Raycast(center, toPlayer, playerSoundRange, layerMask).distance)
					{
						if (!this.isPlayerInRange)
						{
							this.isPlayerInRange = true;
							PlayerHandler.Instance.GetMainPlayer().RockStatusChange(true);
							
							playPeeMad();
						}
						return;
					}
				}
			}
			
			
			if (this.isPlayerInRange)
			{
				this.isPlayerInRange = false;
				PlayerHandler.Instance.GetMainPlayer().RockStatusChange(false);
			}
		}

		/// <summary>
		/// 0 shows peetato and every other number shows pootato. The number is stored first so that
		/// SetActiveGodToMad targets the same god.
		/// </summary>
		public void ActivateGod(int godNumber)
		{
			AFSManager.Instance.GodNumber = godNumber;
			if (godNumber == 0)
			{
				this.pootato.SetActive(false);
				this.peetato.SetActive(true);
				return;
			}
			this.peetato.SetActive(false);
			this.pootato.SetActive(true);
		}

		/// <summary>
		/// Stays silent while the player is in range or SHUTUP is set, and uses the same range and
		/// sight test as FixedUpdate. The pitch is randomised on every call even if a clip is
		/// already playing, and a clip that is playing is never interrupted. Random.Range with int
		/// bounds excludes the upper bound, so any snore clip can be picked.
		/// </summary>
		public void playSnore()
		{
			if (isPlayerInRange)
			{
				return;
			}
			Transform transform = PlayerHandler.Instance.GetMainPlayer().transform;
			if (PooandPee.SHUTUP)
			{
				return;
			}
			Vector3 center = this.soundGenerationPosition.position;
			Vector3 toPlayer = transform.position - center;
			int layerMask = LayerMask.GetMask(new string[]
			{
				"Entity",
				"Prop",
				"PlayerWall"
			});
			if (toPlayer.magnitude <= this.playerSoundRange)
			{
				RaycastHit2D raycastHit2D = Physics2D.Raycast(center, toPlayer, playerSoundRange, layerMask);
				if (toPlayer.magnitude < raycastHit2D.distance)
				{
					float pitch = UnityEngine.Random.Range(0.7f, 0.85f);
					this.audioSource.pitch = pitch; 
					if (this.audioSource.isPlaying)
					{
						return;
					}
					AudioClip clip = snoreSounds[UnityEngine.Random.Range(0, snoreSounds.Length)];
					audioSource.clip = clip;
					audioSource.Play();
				}
			}
		}

		/// <summary>
		/// Acts only while pootato is shown and not already mad, so it reacts once until
		/// SetActiveGodToMad(false). A SECURITY player keeps the role. A MORTICIAN player, with
		/// local time on, unlocks an achievement. Any other player becomes MORTICIAN. The sound
		/// distance is measured from the player's position offset by the animator's right vector,
		/// and the new clip stops any current one.
		/// </summary>
		public void playPooMad()
		{
			Transform transform = PlayerHandler.Instance.GetMainPlayer().transform;
			Transform animatorTransform = this.pootatoAnimator.transform;

			if (this.pootato.activeSelf != true)
			{
				return;
			}

			if (this.pootatoAnimator.GetBool("isMad"))
			{
				return;
			}
			this.pootatoAnimator.SetBool("isMad", true);
			if (!(PlayerHandler.Instance.GetMainPlayer().GetRole() == EJobs.SECURITY))
			{
				if (PlayerHandler.Instance.GetMainPlayer().GetRole() == EJobs.MORTICIAN)
				{
					if (MapHandler.UseLocalTime)
					{
						SteamAchievementsHandler.UnlockAchievement("ACH_BATHROOM_ROCKER", 10);
					}
				}
				else
				{
					PlayerHandler.Instance.GetMainPlayer().ChangeRole(EJobs.MORTICIAN);
				}
			}
			if (PooandPee.SHUTUP)
			{
				return;
			}
			Vector3 position = this.soundGenerationPosition.position;
			RaycastHit2D raycastHit2D = Physics2D.Raycast(position, transform.position - position, playerSoundRange, LayerMask.GetMask(new string[]
			{
				"Entity",
				"Prop",
				"PlayerWall"
			}));
			if (Vector3.Distance(transform.position - animatorTransform.right, position) < raycastHit2D.distance)
			{
				AudioClip clip = godMadSounds[UnityEngine.Random.Range(0, godMadSounds.Length)];
				audioSource.Stop();
				audioSource.clip = clip;
				audioSource.Play();
			}
		}

		/// <summary>
		/// Same steps as playPooMad for peetato, except that the distance is measured from the
		/// player's own position.
		/// </summary>
		public void playPeeMad()
		{
			Transform transform = PlayerHandler.Instance.GetMainPlayer().transform;
			Transform animatorTransform = this.peetatoAnimator.transform;

			if (this.peetato.activeSelf != true)
			{
				return;
			}

			if (this.peetatoAnimator.GetBool("isMad"))
			{
				return;
			}
			this.peetatoAnimator.SetBool("isMad", true);
			if (PlayerHandler.Instance.GetMainPlayer().GetRole() != EJobs.SECURITY)
			{
				if (PlayerHandler.Instance.GetMainPlayer().GetRole() == EJobs.MORTICIAN)
				{
					if (MapHandler.UseLocalTime)
					{
						SteamAchievementsHandler.UnlockAchievement("ACH_BATHROOM_ROCKER", 10);
					}
				}
				else
				{
					PlayerHandler.Instance.GetMainPlayer().ChangeRole(EJobs.MORTICIAN);
				}
			}
			if (PooandPee.SHUTUP)
			{
				return;
			}
			Vector3 position = this.soundGenerationPosition.position;
			RaycastHit2D raycastHit2D = Physics2D.Raycast(position, transform.position - position, this.playerSoundRange, LayerMask.GetMask(new string[]
			{
				"Entity",
				"Prop",
				"PlayerWall"
			}));
			if (Vector3.Distance(transform.position, position) < raycastHit2D.distance)
			{
				if (UnityEngine.Random.value > 0.5f)
				{
					AudioClip clip = godMadSounds[UnityEngine.Random.Range(0, godMadSounds.Length)];
					audioSource.Stop();
					audioSource.clip = clip;
					audioSource.Play();
				}
				else
				{
					AudioClip clip = godMadSounds[UnityEngine.Random.Range(0, godMadSounds.Length)];
					audioSource.Stop();
					audioSource.clip = clip;
					audioSource.Play();
				}
			}
		}

		/// <summary>
		/// Sets the shown god's animator, as ActivateGod picks it: number 0 is peetato's.
		/// </summary>
		public void SetActiveGodToMad(bool status)
		{
			if (AFSManager.Instance.GodNumber == 0)
			{
				this.peetatoAnimator.SetBool("isMad", status);
				return;
			}
			this.pootatoAnimator.SetBool("isMad", status);
		}
	}
}
