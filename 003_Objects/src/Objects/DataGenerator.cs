using System;
using System.Collections.Generic;
using MelvoNo;
using UnityEngine;

namespace Objects {
	/// <summary>
	/// Serializable with public fields so the inspector and scene keep the cached map data.
	/// </summary>
	[Serializable]
	public class DataGenerator : MonoBehaviour {
		private static readonly char Separator;

		private static string globalPath;

		private static string streamingPath;

		public MapInfos mapInfosCache;

		/// <summary>
		/// Keyed first by map, then by an integer point key; nothing here fills it, so callers must
		/// handle it being null or empty.
		/// </summary>
		public Dictionary<EMap, Dictionary<int, NavMeshPoint>> navmeshesCache;

		private void Start() { }

		/// <summary>
		/// The game mode the cached data was made for.
		/// </summary>
		public int currentGamemode;

		public void Init() { }
	}
}
