using System.Collections.Generic;
using UnityEngine;

namespace MelvoNo
{
	public partial class NavMesh
	{
		/// <summary>
		/// Of the nav points the given entities stand on, the one nearest (Manhattan) to point; null
		/// when there is none.
		/// </summary>
		private NavMeshPoint GetClosestPoint(IEnumerable<AIController> entities, NavMeshPoint point)
		{
			NavMeshPoint closest = null;
			float best = float.MaxValue;
			foreach (AIController entity in entities)
			{
				NavMeshPoint entityPoint = GetClosestNavPoint(entity.transform.position, false);
				if (entityPoint == null) continue;
				float dist = Mathf.Abs(entityPoint.position.x - point.position.x) + Mathf.Abs(entityPoint.position.y - point.position.y);
				if (dist < best)
				{
					best = dist;
					closest = entityPoint;
				}
			}
			return closest;
		}
	}
}
