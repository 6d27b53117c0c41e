/*
 * Scene component that relates a SolnoNia_Navmesh to grid cells and, in the editor view, draws
 * gizmos for its own position, the teleport target cell and the navmesh's cells.
 */
using MelvoNo.Map;
using UnityEngine;

namespace SolnoNia
{
	public class SolnoNia_Teleporter : MonoBehaviour
	{
		[SerializeField]
		private SolnoNia_Navmesh navmesh;

		[SerializeField]
		private float radiusCheck;

		[SerializeField]
		private LayerMask layerMaskCheck;

		[SerializeField]
		private Vector2Int teleportTo;

		[SerializeField]
		private Vector2 teleportOffset;

		// RVA: 0xA6C270 Offset: 0xA6AE70 Length: 133
		public Vector2Int GetGridPos()
		{
			// Uses 16 units per cell, shifts y down by 8 and rounds up: local position (40, 24)
			// gives cell (3, 1).
			return new Vector2Int(Mathf.CeilToInt(navmesh.transform.localPosition.x / 16f), Mathf.CeilToInt((navmesh.transform.localPosition.y - 8f) / 16f));
		}

		// RVA: 0xA6C300 Offset: 0xA6AF00 Length: 155
		public Vector2Int GetTeleportGridPos()
		{
			Vector2Int vector2Int = navmesh.WorldToGrid(navmesh.transform.position);
			// Offsets the navmesh's own cell by subtracting teleportTo: cell (5, 4) with
			// teleportTo (2, 1) gives (3, 2).
			return new Vector2Int(vector2Int.x - teleportTo.x, vector2Int.y - teleportTo.y);
		}

		// RVA: 0xA6C3A0 Offset: 0xA6AFA0 Length: 302
		private void OnDrawGizmos()
		{
			Gizmos.DrawSphere(base.transform.position, 0.2f);
			Gizmos.DrawWireSphere(base.transform.position, radiusCheck);
			Vector2 pos = navmesh.GridToWorld(teleportTo);
			Gizmos.color = Color.white;
			Gizmos.DrawSphere(pos, 0.2f);
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(pos, radiusCheck);
			if (navmesh != null)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawSphere(navmesh.transform.position, 0.5f);
				Gizmos.DrawSphere(navmesh.transform.position, 0.5f);
				// Cell markers are drawn only while the computed grid x is zero or more.
				if (GetGridPos().x >= 0)
				{
					Gizmos.DrawSphere(navmesh.GridToWorld(GetGridPos()), 0.5f);
				}
				Gizmos.color = Color.magenta;
				if (GetGridPos().x >= 0)
				{
					Gizmos.DrawSphere(navmesh.GridToWorld(GetTeleportGridPos()), 0.5f);
				}
			}
		}
	}
}
