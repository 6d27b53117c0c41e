using System;
using System.Collections.Generic;
using MelvoNo.Map;
using UnityEngine;

namespace MelvoNo
{
	[Serializable]
	public partial class NavMesh
	{
		/// <summary>
		/// One pending route request; isProcessing and isDone drive its lifecycle inside Update.
		/// </summary>
		private class QueuedPath
		{
			public Vector2 StartPosition;

			public Vector2 EndPosition;

			public NavMeshPoint StartNode;

			public NavMeshPoint EndNode;

			public bool isProcessing;

			public bool isDone;

			public bool IncludeOnlyWalkable;

			public Action<List<NavMeshPoint>> Callback;

			// RVA: 0xA6DC40 Offset: 0xA6C840 Length: 137
			public QueuedPath(Action<List<NavMeshPoint>> callback, bool includeOnlyWalkable = true, Vector2 startPosition = default(Vector2), Vector2 endPosition = default(Vector2), NavMeshPoint startNode = null, NavMeshPoint endNode = null)
			{
				Callback = callback;
				IncludeOnlyWalkable = includeOnlyWalkable;
				StartPosition = startPosition;
				EndPosition = endPosition;
				StartNode = startNode;
				EndNode = endNode;
			}

			// RVA: 0xA6DC20 Offset: 0xA6C820 Length: 26
			public void FoundPath(List<NavMeshPoint> navPoints)
			{
				Callback(navPoints);
			}
		}

		public Dictionary<int, NavMeshPoint> NavPoints;

		public Dictionary<int, NavMeshPoint> nodes;

		public NavMeshPoint Start;

		public NavMeshPoint Finish;

		public NavMeshPoint Cheapest;

		public int nodeLength;

		private List<QueuedPath> routeQueue;

		// RVA: 0xA5DED0 Offset: 0xA5CAD0 Length: 306
		public NavMesh(Dictionary<int, NavMeshPoint> _navPoints)
		{
			// Only points with a non-negative pointIndex go into nodes; Add throws if two points
			// share an index.
			routeQueue = new List<QueuedPath>();
			NavPoints = _navPoints;
			nodes = new Dictionary<int, NavMeshPoint>();
			foreach (KeyValuePair<int, NavMeshPoint> item in _navPoints)
			{
				NavMeshPoint value = item.Value;
				if (value.pointIndex > -1)
				{
					nodes.Add(value.pointIndex, value);
				}
			}
			// Holds the last index of the nodes count, so an empty nodes dictionary gives -1.
			nodeLength = nodes.Count - 1;
		}

		// RVA: 0xA5D440 Offset: 0xA5C040 Length: 311
		public void QueueRoute(Action<List<NavMeshPoint>> callback, bool includeOnlyWalkable = true, Vector2 startPosition = default(Vector2), Vector2 endPosition = default(Vector2), NavMeshPoint startNode = null, NavMeshPoint endNode = null)
		{
			QueuedPath item = new QueuedPath(callback, includeOnlyWalkable, startPosition, endPosition, startNode, endNode);
			routeQueue.Add(item);
		}

		// RVA: 0xA5DCB0 Offset: 0xA5C8B0 Length: 539
		public bool Update()
		{
			int num = 0;
			// Walks backwards so that removing the current entry does not shift entries still to
			// visit.
			for (int num2 = routeQueue.Count - 1; num2 >= 0; num2--)
			{
				QueuedPath queuedPath = routeQueue[num2];
				if (!queuedPath.isProcessing && !queuedPath.isDone)
				{
					// At most five new searches start per call; true means the limit was hit and
					// more may be waiting.
					num++;
					queuedPath.isProcessing = true;
					FindPath(queuedPath);
				}
				else if (queuedPath.isProcessing && queuedPath.isDone)
				{
					queuedPath.isProcessing = false;
					// An entry is removed on the first Update after it finishes, not in the same
					// pass that ran it.
					routeQueue.Remove(queuedPath);
				}
				if (num >= 5)
				{
					return true;
				}
			}
			return false;
		}

		// RVA: 0xA5C7F0 Offset: 0xA5B3F0 Length: 206
		private void FindPath(QueuedPath routeJob)
		{
			// Seeded from the current millisecond, so the skip count drawn below (0 to 4) varies
			// between calls.
			System.Random random = new System.Random(DateTime.Now.Millisecond);
			List<NavMeshPoint> path = FindPath(routeJob.IncludeOnlyWalkable, routeJob.StartPosition, routeJob.EndPosition, routeJob.StartNode, routeJob.EndNode, random.Next(0, 5));
			routeJob.isDone = true;
			if (routeJob.Callback != null)
			{
				routeJob.FoundPath(path);
			}
		}

		// RVA: 0xA5BFC0 Offset: 0xA5ABC0 Length: 2108
		public List<NavMeshPoint> FindPath(bool includeOnlyWalkable = true, Vector2 startPosition = default(Vector2), Vector2 endPosition = default(Vector2), NavMeshPoint startNode = null, NavMeshPoint endNode = null, int nodesToSkip = 0)
		{
			NavMeshPoint navMeshPoint = null;
			// A zero start position means "use Start"; a real target at world origin therefore
			// cannot be requested by position.
			navMeshPoint = ((startNode != null) ? startNode : ((!(startPosition == Vector2.zero)) ? GetClosestNavPoint(startPosition, includeOnlyWalkable) : Start));

			NavMeshPoint navMeshPoint2 = null;
			// The same zero-vector rule applies to the end, which falls back to Finish.
			navMeshPoint2 = ((endNode != null) ? endNode : ((!(endPosition == Vector2.zero)) ? GetClosestOpenNavPoint(endPosition, includeOnlyWalkable) : Finish));

			List<NavMeshPoint> list = new List<NavMeshPoint>();
			if (navMeshPoint2 != null)
			{
				List<NavMeshPoint> list2 = new List<NavMeshPoint>();

				Dictionary<NavMeshPoint, int> dictionary2 = new Dictionary<NavMeshPoint, int>();

				HashSet<NavMeshPoint> closedSet = new HashSet<NavMeshPoint>();

				NavMeshPoint navMeshPoint3 = navMeshPoint;
				navMeshPoint3.gCost = 0;
				navMeshPoint3.hCost = GetDistance(navMeshPoint3, navMeshPoint2);
				navMeshPoint3.SetParent(null);
				list2.Add(navMeshPoint3);
				Cheapest = navMeshPoint3;
				int num = 0;
				while (true)
				{
					num++;
					// The search gives up after 250 iterations and returns an empty list.
					if (num >= 250)
					{
						Debug.Log("Retraced Steps " + num);
						return list;
					}
					if (Cheapest == null)
					{
						return list;
					}
					list2.Remove(Cheapest);
					closedSet.Add(Cheapest);
					// Points are matched by pointIndex, not by reference.
					if (Cheapest.pointIndex == navMeshPoint2.pointIndex)
					{
						List<NavMeshPoint> list3 = Retrace(navMeshPoint, navMeshPoint2, nodesToSkip);
						return list3;
					}
					// Reaching a point with two or fewer links marks it as type 4 and ends the
					// search with an empty list.
					if (Cheapest.joinedPoints.Count <= 2)
					{
						Cheapest.type = 4;
						return list;
					}
					NavMeshPoint nextPoint = null;
					for (int j = 0; j < Cheapest.joinedPoints.Count; j++)
					{
						int key = Cheapest.joinedPoints[j];
						if (!NavPoints.ContainsKey(key))
						{
							continue;
						}
						NavMeshPoint navMeshPoint4 = NavPoints[key];
						if (!list2.Contains(navMeshPoint4) && !closedSet.Contains(navMeshPoint4))
						{
							navMeshPoint4.SetParent(Cheapest);
							// Each step cost is 10, 14 or 999 from GetDistance, so gCost grows by
							// at least 10 per step.
							navMeshPoint4.gCost = navMeshPoint4.Parent().gCost + GetDistance(navMeshPoint4, navMeshPoint4.Parent());
							if (list2.Contains(navMeshPoint4) && navMeshPoint4.gCost >= dictionary2[navMeshPoint4])
							{
								continue;
							}
							navMeshPoint4.hCost = GetDistance(navMeshPoint4, navMeshPoint2);
							// Records the f-cost of this point for later comparisons.
							dictionary2[navMeshPoint4] = navMeshPoint4.gCost + navMeshPoint4.hCost;
							if (nextPoint == null || navMeshPoint4.FCost() < nextPoint.FCost())
							{
								nextPoint = navMeshPoint4;
							}
							else if (navMeshPoint4.FCost() == nextPoint.FCost() && navMeshPoint4.gCost < nextPoint.gCost)
							{
								nextPoint = navMeshPoint4;
							}
							list2.Add(navMeshPoint4);
						}
					}
					foreach (NavMeshPoint openPoint in list2)
					{
						if (nextPoint == null || openPoint.FCost() < nextPoint.FCost() || (openPoint.FCost() == nextPoint.FCost() && openPoint.gCost < nextPoint.gCost))
						{
							nextPoint = openPoint;
						}
					}
					Cheapest = nextPoint;
				}
			}
			return list;
		}

		// RVA: 0xA5D3D0 Offset: 0xA5BFD0 Length: 97
		private int GetDistance(NavMeshPoint nodeA, NavMeshPoint nodeB)
		{
			// Straight step up to 1.1 costs 10, diagonal up to 1.506 costs 14, and any longer link
			// costs 999.
			return Vector2.Distance(nodeA.position, nodeB.position) switch
			{
				<= 1.1f => 10, 
				<= 1.506f => 14, 
				_ => 999, 
			};
		}

		// RVA: 0xA5C8C0 Offset: 0xA5B4C0 Length: 464
		public NavMeshPoint GetClosestNavPoint(Vector2 targetPosition, bool includeOnlyWalkable = true)
		{
			float num = 0f;
			NavMeshPoint navMeshPoint = null;
			foreach (KeyValuePair<int, NavMeshPoint> navPoint in NavPoints)
			{
				NavMeshPoint value = navPoint.Value;
				// Once a point is picked, later ones must be closer; the else branch takes the first
				// allowed point outright.
				if (navMeshPoint != null)
				{
					// Manhattan distance: target (0,0) and point (1,2) give 3.
					float newDist = Math.Abs(value.position.x - targetPosition.x) + Math.Abs(value.position.y - targetPosition.y);
					if (newDist >= num)
					{
						continue;
					}
					// With includeOnlyWalkable set, types 1, 4 and 5 are skipped.
					if (value.type == 5 || value.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (value.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					num = newDist;
					navMeshPoint = value;
				}
				else
				{
					float newDist = Math.Abs(value.position.x - targetPosition.x) + Math.Abs(value.position.y - targetPosition.y);
					if (value.type == 5 || value.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (value.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					num = newDist;
					navMeshPoint = value;
				}
			}
			// Returns null when NavPoints is empty or every point is filtered out.
			return navMeshPoint;
		}

		// RVA: 0xA5CFA0 Offset: 0xA5BBA0 Length: 1061
		public NavMeshPoint GetClosestOpenNavPoint(Vector2 targetPosition, bool includeOnlyWalkable, Dictionary<string, AIController> entitesToAvoid = null)
		{
			float num = 0f;
			int num2 = 0;
			int num3 = 0;
			NavMeshPoint navMeshPoint = null;
			foreach (KeyValuePair<int, NavMeshPoint> navPoint in NavPoints)
			{
				NavMeshPoint value = navPoint.Value;
				if (navMeshPoint != null)
				{
					float newDist = Math.Abs(value.position.x - targetPosition.x) + Math.Abs(value.position.y - targetPosition.y);
					if (newDist >= num)
					{
						continue;
					}
					if (value.type == 5 || value.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (value.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					// Avoidance is consulted only when entitesToAvoid is given; otherwise both
					// counters are set to 999.
					NavMeshPoint navMeshPoint2 = (entitesToAvoid != null) ? GetClosestPoint(entitesToAvoid.Values, value) : null;
					if (navMeshPoint2 == null || num2 > num3)
					{
						num2 = 999;
						num3 = 999;
					}
					else
					{
						num2 = navMeshPoint2.gCost;
						num3 = navMeshPoint2.pointIndex;
					}
					// A clearance above 6 accepts the point like a plain nearest search.
					if (num2 > 6)
					{
						num = newDist;
						navMeshPoint = value;
						continue;
					}
					if (num2 > newDist)
					{
						num = newDist;
						navMeshPoint = value;
						continue;
					}
				}
				else
				{
					float newDist = Math.Abs(value.position.x - targetPosition.x) + Math.Abs(value.position.y - targetPosition.y);
					if (value.type == 5 || value.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (value.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					NavMeshPoint navMeshPoint3 = (entitesToAvoid != null) ? GetClosestPoint(entitesToAvoid.Values, value) : null;
					if (navMeshPoint3 == null || num2 > num3)
					{
						num2 = 999;
						num3 = 999;
					}
					else
					{
						num2 = navMeshPoint3.gCost;
						num3 = navMeshPoint3.pointIndex;
					}
					if (num2 > 6)
					{
						num = newDist;
						navMeshPoint = value;
						continue;
					}
					if (num2 > newDist)
					{
						num = newDist;
						navMeshPoint = value;
						continue;
					}
				}
			}
			// With no pick, falls back to the plain nearest-point search.
			if (navMeshPoint == null)
			{
				return GetClosestNavPoint(targetPosition, includeOnlyWalkable);
			}
			return navMeshPoint;
		}

		// RVA: 0xA5CAA0 Offset: 0xA5B6A0 Length: 20
		public NavMeshPoint GetClosestNavPoint(float targetPositionX, float targetPositionY, bool includeOnlyWalkable = true)
		{
			return GetClosestNavPoint(new Vector2(targetPositionX, targetPositionY), includeOnlyWalkable);
		}

		// RVA: 0xA5CAC0 Offset: 0xA5B6C0 Length: 1235
		public NavMeshPoint[] GetClosestNavPoints(Vector2 targetPosition, bool includeOnlyWalkable = true, int amount = 1)
		{
			Debug.Log(targetPosition);
			float num = float.MaxValue;
			List<KeyValuePair<NavMeshPoint, float>> list = new List<KeyValuePair<NavMeshPoint, float>>();
			// Searches nodes, not NavPoints, and uses Euclidean distance.
			foreach (KeyValuePair<int, NavMeshPoint> item in nodes)
			{
				NavMeshPoint value = item.Value;
				float num2 = Vector2.Distance(value.position, targetPosition);
				if (num2 >= num)
				{
					continue;
				}
				if (value.type == 5 || value.type == 4)
				{
					if (includeOnlyWalkable)
					{
						continue;
					}
				}
				else if (value.type == 1 && includeOnlyWalkable)
				{
					continue;
				}
				// num tightens on every accepted point, so later points must be strictly closer to
				// be considered.
				num = num2;
				if (list.Count == 0)
				{
					list.Add(new KeyValuePair<NavMeshPoint, float>(value, num2));
					continue;
				}
				for (int num3 = list.Count - 1; num3 >= 0; num3--)
				{
					KeyValuePair<NavMeshPoint, float> item2 = list[num3];
					float value2 = item2.Value;
					if (value2 < num2 && list.Count >= amount)
					{
						continue;
					}
					if (list.Count >= amount && list.Count > 0)
					{
						list.RemoveAt(list.Count - 1);
						if (list.Count <= 1 || value2 < list[list.Count - 1].Value)
						{
							list.Add(new KeyValuePair<NavMeshPoint, float>(value, num2));
							// Keeps the candidates sorted by distance from smallest to largest.
							list.Sort((KeyValuePair<NavMeshPoint, float> a, KeyValuePair<NavMeshPoint, float> b) => (Math.Abs(a.Value) - Math.Abs(b.Value)) switch
							{
								> 0f => 1, 
								< 0f => -1, 
								_ => 0, 
							});
							break;
						}
						continue;
					}
					if (list.Count > 1 && value2 >= list[list.Count - 1].Value)
					{
						list.Add(new KeyValuePair<NavMeshPoint, float>(value, num2));
					}
					break;
				}
			}
			List<NavMeshPoint> list2 = new List<NavMeshPoint>();
			foreach (KeyValuePair<NavMeshPoint, float> item3 in list)
			{
				list2.Add(item3.Key);
			}
			return list2.ToArray();
		}

		// RVA: 0xA5D580 Offset: 0xA5C180 Length: 1129
		public List<NavMeshPoint> Retrace(NavMeshPoint Start, NavMeshPoint Finish, int nodesToSkip = 0)
		{
			List<NavMeshPoint> list = new List<NavMeshPoint>();
			NavMeshPoint navMeshPoint = Finish;
			// Walks parent links from Finish back toward Start.
			while (navMeshPoint != null)
			{
				NavMeshPoint navMeshPoint2 = navMeshPoint.Parent();
				bool flag = false;
				if (navMeshPoint2 != null)
				{
					foreach (int point in navMeshPoint.joinedPoints)
					{
						if (navMeshPoint2.joinedPoints.Contains(point))
						{
							flag = true;
							break;
						}
					}
				}
				else
				{
					flag = true;
				}
				// A type 5 point is dropped only when it shares a linked point with its parent.
				if (!flag || navMeshPoint.type != 5)
				{
					list.Add(navMeshPoint);
				}
				// Stops at the point whose pointIndex equals Start's, even if parents continue
				// past it.
				if (navMeshPoint.pointIndex == Start.pointIndex)
				{
					break;
				}
				navMeshPoint = navMeshPoint.Parent();
			}
			// Reversed so the list runs from start to finish.
			list.Reverse();
			if (list.Count == 0)
			{
				Debug.Log("Path has no points" + Start.pointIndex);
				return list;
			}
			// Skipping as many points as the path holds or more returns the whole path unchanged.
			if (nodesToSkip >= list.Count)
			{
				return list;
			}
			if (list.Count <= 5)
			{
				List<NavMeshPoint> list2 = new List<NavMeshPoint>();
				for (int i = 0; i < list.Count; i++)
				{
					// The loop adds list[i - nodesToSkip], so the last nodesToSkip entries are
					// dropped. Example: 4 points, skip 1, keeps points 0 to 2.
					if (i - nodesToSkip >= 0)
					{
						list2.Add(list[i - nodesToSkip]);
					}
				}
				return list2;
			}
			List<UnityEngine.Vector2> list3 = new List<UnityEngine.Vector2>();
			List<int> list4 = new List<int>();
			foreach (NavMeshPoint item in list)
			{
				if (!list4.Contains(item.pointIndex))
				{
					list4.Add(item.pointIndex);
					list3.Add(item.position);
				}
			}
			// The smoothed points are only drawn for debugging; the returned path is built from
			// the unsmoothed list.
			List<UnityEngine.Vector2> list5 = SmoothPath(list3);
			foreach (UnityEngine.Vector2 item2 in list5)
			{
				Debug.DrawLine(item2, new UnityEngine.Vector2(item2.x, item2.y + 0.25f), Color.blue, 2f);
			}
			List<NavMeshPoint> list6 = new List<NavMeshPoint>();
			for (int j = 0; j < list.Count; j++)
			{
				if (j - nodesToSkip >= 0)
				{
					list6.Add(list[j - nodesToSkip]);
				}
			}
			return list6;
		}

		// RVA: 0xA5D9F0 Offset: 0xA5C5F0 Length: 690
		public List<UnityEngine.Vector2> SmoothPath(List<UnityEngine.Vector2> centers, int segmentsPerCurve = 5)
		{
			List<UnityEngine.Vector2> list = new List<UnityEngine.Vector2>();
			// Two or fewer points are returned as the same list instance, not a copy.
			if (centers.Count <= 2)
			{
				return centers;
			}
			// Seven or more points are returned unsmoothed.
			if (centers.Count >= 7)
			{
				Debug.Log("NOT TO BE USED WITH MORE THAN 6");
				return centers;
			}
			for (int i = 0; i < centers.Count - 1; i++)
			{
				// Clamped indices repeat the end points, so the first and last segments still get
				// four control points.
				UnityEngine.Vector2 p = centers[Mathf.Clamp(i - 1, 0, centers.Count - 1)];
				UnityEngine.Vector2 p2 = centers[Mathf.Clamp(i, 0, centers.Count - 1)];
				UnityEngine.Vector2 p3 = centers[Mathf.Clamp(i + 1, 0, centers.Count - 1)];
				UnityEngine.Vector2 p4 = centers[Mathf.Clamp(i + 2, 0, centers.Count - 1)];
				if (centers.Count != 4)
				{
					UnityEngine.Debug.DrawLine(p, p2, Color.white, 2f);
					UnityEngine.Debug.DrawLine(p2, p3, Color.white, 2f);
					UnityEngine.Debug.DrawLine(p3, p4, Color.white, 2f);
				}
				// j starts at 1, so each segment omits its own start point; 4 centers with 5
				// segments give 15 points.
				for (int j = 1; j <= segmentsPerCurve; j++)
				{
					float t = (float)j * (1f / (float)segmentsPerCurve);
					UnityEngine.Vector2 unityVector = CatmullRom(p, p2, p3, p4, t);
					list.Add(unityVector);
				}
			}
			return list;
		}

		// RVA: 0xA5BDB0 Offset: 0xA5A9B0 Length: 523
		private Vector2 CatmullRom(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
		{
			float num = t * t;
			float num2 = num * t;
			Vector2 result = default(Vector2);
			// Uniform Catmull-Rom polynomial: t = 0 yields p1 and t = 1 yields p2.
			result.x = 0.5f * (2f * p1.x + (0f - p0.x + p2.x) * t + (2f * p0.x - 5f * p1.x + 4f * p2.x - p3.x) * num + (0f - p0.x + 3f * p1.x - 3f * p2.x + p3.x) * num2);
			result.y = 0.5f * (2f * p1.y + (0f - p0.y + p2.y) * t + (2f * p0.y - 5f * p1.y + 4f * p2.y - p3.y) * num + (0f - p0.y + 3f * p1.y - 3f * p2.y + p3.y) * num2);
			return result;
		}
	}
}
