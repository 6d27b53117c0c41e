using System;
using System.Collections.Generic;
using MelvoNo.Map;
using UnityEngine;

namespace MelvoNo
{
	[Serializable]
	public class NavMeshInfosCollection
	{
		public NavMeshInfos[] navmeshes;

        // RVA: 0xA5B5A0 Offset: 0xA5A1A0 Length: 1034
        public NavMeshInfosCollection(IDictionary<EMap, Dictionary<int, NavMeshPoint>> _source)
		{
		}

        // RVA: 0xA5B480 Offset: 0xA5A080 Length: 284
        public Dictionary<EMap, Dictionary<int, NavMeshPoint>> ToDictionary()
        {
			// Always returns null.
			return null;
        }

        // RVA: 0xA5B3C0 Offset: 0xA59FC0 Length: 92
        public bool Contains(int _mapId)
        {
			// Always returns false.
			return false;
        }

        // RVA: 0xA5B470 Offset: 0xA5A070 Length: 9
        public bool IsValid()
        {
			return false;
        }
    }

    [Serializable]
	public class NavMeshInfos
	{
		public int mapId;

		public NavMeshInfo[] navmesh;

        // RVA: 0xA5BB10 Offset: 0xA5A710 Length: 513
        public NavMeshInfos(int _mapId, Dictionary<int, NavMeshPoint> _source)
		{

		}

        // RVA: 0xA5B9B0 Offset: 0xA5A5B0 Length: 77
        public static NavMeshInfos Invalid()
        {
			// -1 is the map id of the invalid marker.
			NavMeshInfos result = new NavMeshInfos(-1, null);
			return result;
		}

        // RVA: 0xA5BA00 Offset: 0xA5A600 Length: 9
        public bool IsValid()
        {
			return false;
        }
    }

    [Serializable]
    public struct NavMeshInfo
	{
		public NavMeshPoint point;

        // RVA: 0x66A210 Offset: 0x668E10 Length: 8
        public NavMeshInfo(NavMeshPoint _point)
		{
			point = _point;
		}
	}

    [Serializable]
	public class NavMeshPoint
	{
		public List<int> joinedPoints;

		public int pointIndex;

		public float distance;

		public int gCost;

		public int hCost;

		public Vector2 position;

		public byte type;

		public byte extra;

		/// <summary>
		/// Written during the search and read by Retrace, so the shared point objects hold the
		/// state of the latest search.
		/// </summary>
		private NavMeshPoint parent;

        // RVA: 0x5A4850 Offset: 0x5A3450 Length: 13
        public void SetParent(NavMeshPoint _parent)
		{
			parent = _parent;
		}

        // RVA: 0x584650 Offset: 0x583250 Length: 5
        public NavMeshPoint Parent()
		{
			return parent;
		}

        // RVA: 0xA5BD20 Offset: 0xA5A920 Length: 7
        public int FCost()
		{
			// Total search cost used to rank candidates.
			return gCost + hCost;
		}
    }
}
