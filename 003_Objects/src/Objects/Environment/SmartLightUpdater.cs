/*
 * Trigger callbacks write the 2D collider now touching this object into the last slot of
 * fovColliders, or clear that slot on exit, and then call FieldOfView.RefreshMeshAll so the view
 * meshes are rebuilt.
 */
using System;
using UnityEngine;

namespace Objects.Environment
{
	public class SmartLightUpdater : MonoBehaviour
	{

		[SerializeField]
		private Collider2D[] fovColliders;

		private void OnTriggerEnter2D(Collider2D collision) {
			// Only the final slot changes; the earlier entries keep their inspector values.
			this.fovColliders[this.fovColliders.Length - 1] = collision;
			FieldOfView.RefreshMeshAll();
		}

		private void OnTriggerStay2D(Collider2D collision) {
			this.fovColliders[this.fovColliders.Length - 1] = collision;
			FieldOfView.RefreshMeshAll();
		}

		private void OnTriggerExit2D(Collider2D collision) {
			this.fovColliders[this.fovColliders.Length - 1] = null;
			FieldOfView.RefreshMeshAll();
		}
	}
}
