/*
 * Forwards two destruction-animation callbacks, rubble for a building index and completion, to
 * GodzillaManager's current instance, skipping each when no instance exists.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

namespace Managers.GameManagers
{
	public class GodzillaDestructionAnimationTriggers : MonoBehaviour
	{
		public void SpawnRubble(int buildingIndex)
		{
			// The destruction animation's event: the building's rubble falls.
			if (GodzillaManager.Instance != null)
				GodzillaManager.Instance.SpawnRubble(buildingIndex);
		}
		
		public void OnDestroyAnimationComplete()
		{
			if (GodzillaManager.Instance != null)
				GodzillaManager.Instance.OnDestructionComplete();
		}
	}
}
