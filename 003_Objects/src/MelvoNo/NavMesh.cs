/*
 * A* route finding over a graph of NavMeshPoint objects keyed by int, where each point's
 * joinedPoints list holds the keys of its neighbours in NavPoints. Requests go through QueueRoute
 * into routeQueue. Each Update call starts up to five pending requests, and each one runs the
 * synchronous FindPath search and hands the resulting list to its callback. The search keeps its
 * working costs and parent links on the shared NavMeshPoint objects and in the Cheapest field, so
 * each search overwrites what the previous one left there. Retrace turns the parent chain into a
 * start-to-end list; inside Retrace, the SmoothPath and CatmullRom output only feeds debug lines.
 */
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
		/// One route request waiting in routeQueue. Update reads isProcessing and isDone as its
		/// state: both false means not yet started, and both true means finished and ready to be
		/// removed. The search runs to completion inside the call that starts it, so both flags are
		/// already true when that call returns.
		/// </summary>
		private class QueuedPath
		{
			public Vector2 StartPosition;

			public Vector2 EndPosition;

			public NavMeshPoint StartNode;

			public NavMeshPoint EndNode;

			public bool isProcessing;

			public bool isDone;

			/// <summary>
			/// Passed on to the closest-point lookups; when true, they skip points of type 1, 4 and
			/// 5.
			/// </summary>
			public bool IncludeOnlyWalkable;

			/// <summary>
			/// May be null: the private FindPath checks it before calling FoundPath, which calls it
			/// without a check.
			/// </summary>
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

		/// <summary>
		/// Every point, keyed as supplied; joinedPoints entries are looked up here, and the
		/// closest-point searches scan it.
		/// </summary>
		public Dictionary<int, NavMeshPoint> NavPoints;

		/// <summary>
		/// Only the points with a non-negative pointIndex, rekeyed by that index;
		/// GetClosestNavPoints searches this one instead of NavPoints.
		/// </summary>
		public Dictionary<int, NavMeshPoint> nodes;

		/// <summary>
		/// Start and Finish are the fallbacks FindPath uses when it gets neither a node nor a
		/// non-zero position for that end.
		/// </summary>
		public NavMeshPoint Start;

		public NavMeshPoint Finish;

		/// <summary>
		/// The point being expanded during a search; it keeps its last value after the search
		/// returns.
		/// </summary>
		public NavMeshPoint Cheapest;

		/// <summary>
		/// Highest index position in nodes: 10 indexed points give 9, and an empty graph gives -1.
		/// </summary>
		public int nodeLength;

		private List<QueuedPath> routeQueue;

		// RVA: 0xA5DED0 Offset: 0xA5CAD0 Length: 306
		public NavMesh(Dictionary<int, NavMeshPoint> _navPoints)
		{
			routeQueue = new List<QueuedPath>();
			NavPoints = _navPoints;
			nodes = new Dictionary<int, NavMeshPoint>();
			foreach (KeyValuePair<int, NavMeshPoint> entry in _navPoints)
			{
				NavMeshPoint point = entry.Value;
				// Points with pointIndex -1 or below stay in NavPoints but are left out of nodes.
				// Dictionary.Add throws if two points share a pointIndex.
				if (point.pointIndex > -1)
				{
					nodes.Add(point.pointIndex, point);
				}
			}
			nodeLength = nodes.Count - 1;
		}

		// RVA: 0xA5D440 Offset: 0xA5C040 Length: 311
		public void QueueRoute(Action<List<NavMeshPoint>> callback, bool includeOnlyWalkable = true, Vector2 startPosition = default(Vector2), Vector2 endPosition = default(Vector2), NavMeshPoint startNode = null, NavMeshPoint endNode = null)
		{
			// Only records the request; the search runs when a later Update call reaches it.
			routeQueue.Add(new QueuedPath(callback, includeOnlyWalkable, startPosition, endPosition, startNode, endNode));
		}

		// RVA: 0xA5DCB0 Offset: 0xA5C8B0 Length: 539
		public bool Update()
		{
			int startedCount = 0;
			// Walks the queue from the end, so removing the current entry does not shift entries
			// not yet visited.
			for (int index = routeQueue.Count - 1; index >= 0; index--)
			{
				QueuedPath queuedPath = routeQueue[index];
				if (!queuedPath.isProcessing && !queuedPath.isDone)
				{
					startedCount++;
					queuedPath.isProcessing = true;
					FindPath(queuedPath);
				}
				else if (queuedPath.isProcessing && queuedPath.isDone)
				{
					queuedPath.isProcessing = false;
					routeQueue.Remove(queuedPath);
				}
				// At most five searches start per call, and the method returns true when that
				// limit cut the pass short. Example: with seven new requests, the first call
				// starts the last five in the list and returns true; the next call removes those
				// five, starts the other two and returns false.
				if (startedCount >= 5)
				{
					return true;
				}
			}
			return false;
		}

		// RVA: 0xA5C7F0 Offset: 0xA5B3F0 Length: 206
		private void FindPath(QueuedPath routeJob)
		{
			// Seeded from the current millisecond, so the skip count is 0 to 4; two jobs started
			// within the same millisecond get the same count.
			System.Random random = new System.Random(DateTime.Now.Millisecond);
			List<NavMeshPoint> path = FindPath(routeJob.IncludeOnlyWalkable, routeJob.StartPosition, routeJob.EndPosition, routeJob.StartNode, routeJob.EndNode, random.Next(0, 5));
			// Marked done even when the search failed; the callback then gets an empty list.
			routeJob.isDone = true;
			if (routeJob.Callback != null)
			{
				routeJob.FoundPath(path);
			}
		}

		// RVA: 0xA5BFC0 Offset: 0xA5ABC0 Length: 2108
		public List<NavMeshPoint> FindPath(bool includeOnlyWalkable = true, Vector2 startPosition = default(Vector2), Vector2 endPosition = default(Vector2), NavMeshPoint startNode = null, NavMeshPoint endNode = null, int nodesToSkip = 0)
		{
			// For each end, an explicit node wins, then a non-zero position resolved to the
			// closest allowed point, then the Start or Finish field. A position of exactly (0,0)
			// counts as no position. The end is resolved with GetClosestOpenNavPoint, without any
			// entities to avoid.
			NavMeshPoint startPoint = null;
			startPoint = ((startNode != null) ? startNode : ((!(startPosition == Vector2.zero)) ? GetClosestNavPoint(startPosition, includeOnlyWalkable) : Start));

			NavMeshPoint endPoint = null;
			endPoint = ((endNode != null) ? endNode : ((!(endPosition == Vector2.zero)) ? GetClosestOpenNavPoint(endPosition, includeOnlyWalkable) : Finish));

			List<NavMeshPoint> emptyPath = new List<NavMeshPoint>();
			// No end point gives an empty list. The start must resolve to a point, since its costs
			// are written next.
			if (endPoint != null)
			{
				List<NavMeshPoint> openSet = new List<NavMeshPoint>();

				// fCosts stores g+h for each point when it enters the open set.
				Dictionary<NavMeshPoint, int> fCosts = new Dictionary<NavMeshPoint, int>();

				HashSet<NavMeshPoint> closedSet = new HashSet<NavMeshPoint>();

				NavMeshPoint searchStart = startPoint;
				// Costs and parents live on the shared points and survive from earlier searches.
				// The start is reset here, and every other point's parent is overwritten when the
				// search first reaches it.
				searchStart.gCost = 0;
				searchStart.hCost = GetDistance(searchStart, endPoint);
				searchStart.SetParent(null);
				openSet.Add(searchStart);
				Cheapest = searchStart;
				int iterations = 0;
				while (true)
				{
					iterations++;
					// After 250 expansions the search gives up with an empty list and a log line,
					// even if a route exists further out.
					if (iterations >= 250)
					{
						Debug.Log("Retraced Steps " + iterations);
						return emptyPath;
					}
					// Cheapest becomes null when the open set runs out, meaning there is no route.
					if (Cheapest == null)
					{
						return emptyPath;
					}
					openSet.Remove(Cheapest);
					closedSet.Add(Cheapest);
					// Reaching the end is tested by pointIndex, not by reference.
					if (Cheapest.pointIndex == endPoint.pointIndex)
					{
						return Retrace(startPoint, endPoint, nodesToSkip);
					}
					// A point with two or fewer joined keys ends the whole search, including when
					// it is the start. It is given type 4, which the closest-point lookups skip
					// when includeOnlyWalkable is true, and an empty list is returned.
					if (Cheapest.joinedPoints.Count <= 2)
					{
						Cheapest.type = 4;
						return emptyPath;
					}
					NavMeshPoint nextPoint = null;
					for (int j = 0; j < Cheapest.joinedPoints.Count; j++)
					{
						int key = Cheapest.joinedPoints[j];
						// Keys missing from NavPoints are ignored.
						if (!NavPoints.ContainsKey(key))
						{
							continue;
						}
						NavMeshPoint neighbor = NavPoints[key];
						// Only points not yet open or closed are scored; an open neighbour keeps
						// the parent and cost it was first given.
						if (!openSet.Contains(neighbor) && !closedSet.Contains(neighbor))
						{
							neighbor.SetParent(Cheapest);
							// gCost adds the step cost from GetDistance: from a parent at g 20, a
							// neighbour 1.0 away gets 30 and one 1.41 away gets 34.
							neighbor.gCost = neighbor.Parent().gCost + GetDistance(neighbor, neighbor.Parent());
							if (openSet.Contains(neighbor) && neighbor.gCost >= fCosts[neighbor])
							{
								continue;
							}
							neighbor.hCost = GetDistance(neighbor, endPoint);
							fCosts[neighbor] = neighbor.gCost + neighbor.hCost;
							// Lower f wins; on equal f, the lower gCost wins.
							if (nextPoint == null || neighbor.FCost() < nextPoint.FCost())
							{
								nextPoint = neighbor;
							}
							else if (neighbor.FCost() == nextPoint.FCost() && neighbor.gCost < nextPoint.gCost)
							{
								nextPoint = neighbor;
							}
							openSet.Add(neighbor);
						}
					}
					// Scans the whole open set, which now holds the new neighbours too, so the
					// next point is the open point with the lowest f, with ties going to the lower
					// g.
					foreach (NavMeshPoint openPoint in openSet)
					{
						if (nextPoint == null || openPoint.FCost() < nextPoint.FCost() || (openPoint.FCost() == nextPoint.FCost() && openPoint.gCost < nextPoint.gCost))
						{
							nextPoint = openPoint;
						}
					}
					Cheapest = nextPoint;
				}
			}
			return emptyPath;
		}

		// RVA: 0xA5D3D0 Offset: 0xA5BFD0 Length: 97
		private int GetDistance(NavMeshPoint nodeA, NavMeshPoint nodeB)
		{
			// Buckets the straight-line distance into an integer cost: 1.0 gives 10, 1.414 gives
			// 14, and anything above 1.506 gives 999. hCost uses this too, so every point more
			// than 1.506 from the end gets the same estimate of 999.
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
			// Uses Manhattan distance: target (0,0) to point (2,-1) is 3. Returns null when
			// NavPoints is empty or every point is filtered out; among equal distances, the first
			// one enumerated is kept.
			float closestDist = 0f;
			NavMeshPoint closest = null;
			foreach (KeyValuePair<int, NavMeshPoint> navPoint in NavPoints)
			{
				NavMeshPoint point = navPoint.Value;
				// Once a point is picked, later ones must be closer; the else branch takes the first
				// allowed point outright.
				if (closest != null)
				{
					float newDist = Math.Abs(point.position.x - targetPosition.x) + Math.Abs(point.position.y - targetPosition.y);
					if (newDist >= closestDist)
					{
						continue;
					}
					if (point.type == 5 || point.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (point.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					closestDist = newDist;
					closest = point;
				}
				else
				{
					float newDist = Math.Abs(point.position.x - targetPosition.x) + Math.Abs(point.position.y - targetPosition.y);
					if (point.type == 5 || point.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (point.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					closestDist = newDist;
					closest = point;
				}
			}
			return closest;
		}

		// RVA: 0xA5CFA0 Offset: 0xA5BBA0 Length: 1061
		public NavMeshPoint GetClosestOpenNavPoint(Vector2 targetPosition, bool includeOnlyWalkable, Dictionary<string, AIController> entitesToAvoid = null)
		{
			// clearance and avoidedIndex carry over from one candidate to the next, and the test
			// on them reads the values left by the previous candidate.
			float closestDist = 0f;
			int clearance = 0;
			int avoidedIndex = 0;
			NavMeshPoint closest = null;
			foreach (KeyValuePair<int, NavMeshPoint> navPoint in NavPoints)
			{
				NavMeshPoint point = navPoint.Value;
				if (closest != null)
				{
					float newDist = Math.Abs(point.position.x - targetPosition.x) + Math.Abs(point.position.y - targetPosition.y);
					if (newDist >= closestDist)
					{
						continue;
					}
					if (point.type == 5 || point.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (point.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					// With no entities, avoidedPoint is null, clearance becomes 999 and every
					// allowed closer point is taken, matching GetClosestNavPoint. Otherwise the
					// gCost of the point GetClosestPoint returns acts as clearance: above 6, the
					// candidate is taken; at 3, a candidate 2 away is taken and one 5 away is
					// skipped.
					NavMeshPoint avoidedPoint = (entitesToAvoid != null) ? GetClosestPoint(entitesToAvoid.Values, point) : null;
					if (avoidedPoint == null || clearance > avoidedIndex)
					{
						clearance = 999;
						avoidedIndex = 999;
					}
					else
					{
						clearance = avoidedPoint.gCost;
						avoidedIndex = avoidedPoint.pointIndex;
					}
					if (clearance > 6)
					{
						closestDist = newDist;
						closest = point;
						continue;
					}
					if (clearance > newDist)
					{
						closestDist = newDist;
						closest = point;
						continue;
					}
				}
				else
				{
					float newDist = Math.Abs(point.position.x - targetPosition.x) + Math.Abs(point.position.y - targetPosition.y);
					if (point.type == 5 || point.type == 4)
					{
						if (includeOnlyWalkable)
						{
							continue;
						}
					}
					else if (point.type == 1 && includeOnlyWalkable)
					{
						continue;
					}
					NavMeshPoint avoidedPoint = (entitesToAvoid != null) ? GetClosestPoint(entitesToAvoid.Values, point) : null;
					if (avoidedPoint == null || clearance > avoidedIndex)
					{
						clearance = 999;
						avoidedIndex = 999;
					}
					else
					{
						clearance = avoidedPoint.gCost;
						avoidedIndex = avoidedPoint.pointIndex;
					}
					if (clearance > 6)
					{
						closestDist = newDist;
						closest = point;
						continue;
					}
					if (clearance > newDist)
					{
						closestDist = newDist;
						closest = point;
						continue;
					}
				}
			}
			if (closest == null)
			{
				// If every candidate was refused, falls back to the plain search, which ignores
				// the entities.
				return GetClosestNavPoint(targetPosition, includeOnlyWalkable);
			}
			return closest;
		}

		// RVA: 0xA5CAA0 Offset: 0xA5B6A0 Length: 20
		public NavMeshPoint GetClosestNavPoint(float targetPositionX, float targetPositionY, bool includeOnlyWalkable = true)
		{
			return GetClosestNavPoint(new Vector2(targetPositionX, targetPositionY), includeOnlyWalkable);
		}

		// RVA: 0xA5CAC0 Offset: 0xA5B6C0 Length: 1235
		public NavMeshPoint[] GetClosestNavPoints(Vector2 targetPosition, bool includeOnlyWalkable = true, int amount = 1)
		{
			// Logs the target on every call.
			Debug.Log(targetPosition);
			float closestDist = float.MaxValue;
			List<KeyValuePair<NavMeshPoint, float>> candidates = new List<KeyValuePair<NavMeshPoint, float>>();
			// Searches nodes, so points with a negative pointIndex are never returned, and uses
			// straight-line rather than Manhattan distance.
			foreach (KeyValuePair<int, NavMeshPoint> entry in nodes)
			{
				NavMeshPoint point = entry.Value;
				float distance = Vector2.Distance(point.position, targetPosition);
				if (distance >= closestDist)
				{
					continue;
				}
				if (point.type == 5 || point.type == 4)
				{
					if (includeOnlyWalkable)
					{
						continue;
					}
				}
				else if (point.type == 1 && includeOnlyWalkable)
				{
					continue;
				}
				// closestDist tightens on every accepted point, so later points must be strictly closer to
				// be considered.
				closestDist = distance;
				if (candidates.Count == 0)
				{
					candidates.Add(new KeyValuePair<NavMeshPoint, float>(point, distance));
					continue;
				}
				// With amount 1, each strictly closer point replaces the single entry: distances 5
				// then 3 leave only the point at 3.
				for (int index = candidates.Count - 1; index >= 0; index--)
				{
					float candidateDist = candidates[index].Value;
					if (candidateDist < distance && candidates.Count >= amount)
					{
						continue;
					}
					if (candidates.Count >= amount && candidates.Count > 0)
					{
						candidates.RemoveAt(candidates.Count - 1);
						if (candidates.Count <= 1 || candidateDist < candidates[candidates.Count - 1].Value)
						{
							candidates.Add(new KeyValuePair<NavMeshPoint, float>(point, distance));
							// Sorts in ascending order of absolute distance.
							candidates.Sort((KeyValuePair<NavMeshPoint, float> a, KeyValuePair<NavMeshPoint, float> b) => (Math.Abs(a.Value) - Math.Abs(b.Value)) switch
							{
								> 0f => 1, 
								< 0f => -1, 
								_ => 0, 
							});
							break;
						}
						continue;
					}
					if (candidates.Count > 1 && candidateDist >= candidates[candidates.Count - 1].Value)
					{
						candidates.Add(new KeyValuePair<NavMeshPoint, float>(point, distance));
					}
					break;
				}
			}
			// Returns an empty array when nodes is empty or every point is filtered out.
			List<NavMeshPoint> points = new List<NavMeshPoint>();
			foreach (KeyValuePair<NavMeshPoint, float> candidate in candidates)
			{
				points.Add(candidate.Key);
			}
			return points.ToArray();
		}

		// RVA: 0xA5D580 Offset: 0xA5C180 Length: 1129
		public List<NavMeshPoint> Retrace(NavMeshPoint Start, NavMeshPoint Finish, int nodesToSkip = 0)
		{
			// The Start and Finish parameters hide the fields of the same names here. Walks parent
			// links back from Finish until it meets Start's pointIndex or a point with no parent.
			List<NavMeshPoint> path = new List<NavMeshPoint>();
			NavMeshPoint current = Finish;
			while (current != null)
			{
				NavMeshPoint parent = current.Parent();
				// sharesLink is true when the point and its parent have any joined key in common,
				// and also for a point with no parent.
				bool sharesLink = false;
				if (parent != null)
				{
					foreach (int point in current.joinedPoints)
					{
						if (parent.joinedPoints.Contains(point))
						{
							sharesLink = true;
							break;
						}
					}
				}
				else
				{
					sharesLink = true;
				}
				// Only a type 5 point that shares a link with its parent is left out; every other
				// point is added.
				if (!sharesLink || current.type != 5)
				{
					path.Add(current);
				}
				if (current.pointIndex == Start.pointIndex)
				{
					break;
				}
				current = current.Parent();
			}
			// Reversed so the list runs from start to end.
			path.Reverse();
			if (path.Count == 0)
			{
				Debug.Log("Path has no points" + Start.pointIndex);
				return path;
			}
			// A skip count at or above the length returns the path unshifted.
			if (nodesToSkip >= path.Count)
			{
				return path;
			}
			if (path.Count <= 5)
			{
				List<NavMeshPoint> shortPath = new List<NavMeshPoint>();
				for (int i = 0; i < path.Count; i++)
				{
					// The loop adds path[i - nodesToSkip], so the last nodesToSkip entries are
					// dropped. Example: 4 points, skip 1, keeps points 0 to 2.
					if (i - nodesToSkip >= 0)
					{
						shortPath.Add(path[i - nodesToSkip]);
					}
				}
				return shortPath;
			}
			// For longer paths, the positions, without repeated pointIndex values, are smoothed
			// only to draw short blue ticks for two seconds; the returned list does not use them.
			List<UnityEngine.Vector2> positions = new List<UnityEngine.Vector2>();
			List<int> seenIndices = new List<int>();
			foreach (NavMeshPoint pathPoint in path)
			{
				if (!seenIndices.Contains(pathPoint.pointIndex))
				{
					seenIndices.Add(pathPoint.pointIndex);
					positions.Add(pathPoint.position);
				}
			}
			foreach (UnityEngine.Vector2 smoothedPoint in SmoothPath(positions))
			{
				Debug.DrawLine(smoothedPoint, new UnityEngine.Vector2(smoothedPoint.x, smoothedPoint.y + 0.25f), Color.blue, 2f);
			}
			List<NavMeshPoint> trimmedPath = new List<NavMeshPoint>();
			// Same shift as the short-path branch: 8 points with skip 2 keep points 0 to 5.
			for (int j = 0; j < path.Count; j++)
			{
				if (j - nodesToSkip >= 0)
				{
					trimmedPath.Add(path[j - nodesToSkip]);
				}
			}
			return trimmedPath;
		}

		// RVA: 0xA5D9F0 Offset: 0xA5C5F0 Length: 690
		public List<UnityEngine.Vector2> SmoothPath(List<UnityEngine.Vector2> centers, int segmentsPerCurve = 5)
		{
			List<UnityEngine.Vector2> smoothed = new List<UnityEngine.Vector2>();
			// Two or fewer points, or seven or more, return the input list itself, unchanged.
			if (centers.Count <= 2)
			{
				return centers;
			}
			if (centers.Count >= 7)
			{
				Debug.Log("NOT TO BE USED WITH MORE THAN 6");
				return centers;
			}
			// Each pair of neighbouring centers becomes one curve, and clamping the indices reuses
			// the first and last center as the outer control points. t runs from
			// 1/segmentsPerCurve to 1, so each curve's start is not emitted: centers A, B, C with
			// 5 segments give 10 points, ending at C and leaving out A.
			for (int i = 0; i < centers.Count - 1; i++)
			{
				UnityEngine.Vector2 p = centers[Mathf.Clamp(i - 1, 0, centers.Count - 1)];
				UnityEngine.Vector2 p2 = centers[Mathf.Clamp(i, 0, centers.Count - 1)];
				UnityEngine.Vector2 p3 = centers[Mathf.Clamp(i + 1, 0, centers.Count - 1)];
				UnityEngine.Vector2 p4 = centers[Mathf.Clamp(i + 2, 0, centers.Count - 1)];
				// White control lines are drawn for two seconds, except when there are exactly
				// four centers.
				if (centers.Count != 4)
				{
					UnityEngine.Debug.DrawLine(p, p2, Color.white, 2f);
					UnityEngine.Debug.DrawLine(p2, p3, Color.white, 2f);
					UnityEngine.Debug.DrawLine(p3, p4, Color.white, 2f);
				}
				// A segmentsPerCurve of 0 or less adds nothing.
				for (int j = 1; j <= segmentsPerCurve; j++)
				{
					float t = (float)j * (1f / (float)segmentsPerCurve);
					smoothed.Add(CatmullRom(p, p2, p3, p4, t));
				}
			}
			return smoothed;
		}

		// RVA: 0xA5BDB0 Offset: 0xA5A9B0 Length: 523
		private Vector2 CatmullRom(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
		{
			// Uniform Catmull-Rom spline between p1 and p2, with p0 and p3 shaping the tangents: t
			// 0 gives p1 and t 1 gives p2. Example on x: 0, 1, 2, 3 at t 0.5 gives 1.5.
			float tSquared = t * t;
			float tCubed = tSquared * t;
			Vector2 result = default(Vector2);
			result.x = 0.5f * (2f * p1.x + (0f - p0.x + p2.x) * t + (2f * p0.x - 5f * p1.x + 4f * p2.x - p3.x) * tSquared + (0f - p0.x + 3f * p1.x - 3f * p2.x + p3.x) * tCubed);
			result.y = 0.5f * (2f * p1.y + (0f - p0.y + p2.y) * t + (2f * p0.y - 5f * p1.y + 4f * p2.y - p3.y) * tSquared + (0f - p0.y + 3f * p1.y - 3f * p2.y + p3.y) * tCubed);
			return result;
		}
	}
}
