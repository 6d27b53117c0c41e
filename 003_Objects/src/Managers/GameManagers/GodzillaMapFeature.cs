/*
 * Drives a monster that attacks with a plasma beam. Animator spawn points and beam handlers are
 * paired by array index. One random index, picked on reset, chooses the pair that the start,
 * beam-end and stop calls all act on. The attacking flag is always updated, but animators and
 * beams are touched only while the active map manager is a GooseChapelManager. Roar and heat-ray
 * sounds play through one shared audio source.
 */
using UnityEngine;

namespace Managers.GameManagers
{
	public class GodzillaMapFeature : MapFeature
	{
		private const string GODZILLA_ATTACK_BOOL_ID = "isAttacking";

		[Header("Godzilla")]
		[SerializeField] Animator[] godzillaSpawnLocations;
		[SerializeField] PlasmaBeamHandler[] plasmaBeams;
		[SerializeField] AudioSource godzillaAudioSource;
		[SerializeField] AudioClip[] roarAudioClips;
		[SerializeField] AudioClip heatRayClip;

		private bool isAttacking;
		private int currentPlasmaBeamIndex;

		public override void OnFeatureEnable()
		{
			// The monster comes in at rest, at a spawn picked for its first attack.
			ResetGodzilla();
		}

		public override void OnFeatureDisable()
		{
			if (isAttacking)
				StopAttacking();
		}

		public override void OnMeetingStart()
		{
			// A meeting stops the attack under way.
			if (isAttacking)
				StopAttacking();
		}
		public void ResetGodzilla()
		{
			isAttacking = false;
			// Integer Random.Range excludes its upper bound, so with 3 beams the index is 0, 1 or
			// 2. StopAttacking keeps the index, so the same pair attacks again until the next
			// reset.
			currentPlasmaBeamIndex = UnityEngine.Random.Range(0, plasmaBeams.Length);
			for (int i = 0; i < godzillaSpawnLocations.Length; ++i)
			{
				godzillaSpawnLocations[i].SetBool(GODZILLA_ATTACK_BOOL_ID, false);
				// Indexed by the spawn-point loop counter, so plasmaBeams needs at least as many
				// entries as godzillaSpawnLocations.
				plasmaBeams[i].gameObject.SetActive(false);
			}
		}

		public void StartAttackBuilding(GodzillaAttackOrientation attackOrientation)
		{
			isAttacking = true;
			if (GameplayMapManager.Instance is GooseChapelManager)
			{
				godzillaSpawnLocations[currentPlasmaBeamIndex].SetBool(GODZILLA_ATTACK_BOOL_ID, true);
				plasmaBeams[currentPlasmaBeamIndex].gameObject.SetActive(true);
			}
		}

		public void SetPlasmaBeamEndPosition(Transform endPosition)
		{
			if (GameplayMapManager.Instance is GooseChapelManager)
			{
				// Only the x coordinate of the end point reaches the beam.
				plasmaBeams[currentPlasmaBeamIndex].SetBeamEndPosition(endPosition.position.x);
			}
		}

		public void StopAttacking()
		{
			isAttacking = false;
			if (GameplayMapManager.Instance is GooseChapelManager)
			{
				godzillaSpawnLocations[currentPlasmaBeamIndex].SetBool(GODZILLA_ATTACK_BOOL_ID, false);
				plasmaBeams[currentPlasmaBeamIndex].StopBeam();
			}

		}

		public void PlayGodzillaRoar()
		{
			int roarIndex = UnityEngine.Random.Range(0, roarAudioClips.Length);
			SoundManager.Instance.PlaySFXOnAudioSource(godzillaAudioSource, roarAudioClips[roarIndex]);
		}

		public void PlayGodzillaHeatRay()
		{
			SoundManager.Instance.PlaySFXOnAudioSource(godzillaAudioSource, heatRayClip);
		}
	}
}
