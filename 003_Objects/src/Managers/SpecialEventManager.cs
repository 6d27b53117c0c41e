/*
 * Holds shared settings for gacha machines and seasonal map skins. These include the machines
 * keyed by string, their asset package, a download attempt limit, debug switches, and the skin
 * list for each map.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using ClawMachine;
using UnityEngine;

namespace Managers
{
	public class SpecialEventManager : Singleton<SpecialEventManager>
	{
		/// <summary>
		/// Serializable so Unity can show and save these nested types in the inspector as elements
		/// of the skins array.
		/// </summary>
		[Serializable]
		public class MapSkinInfo
		{
			public EMap id;

			public MapSkin[] skins;
		}

		[Serializable]
		public class MapSkin
		{
			public string skinName;

			public string skinPrefabPath;

			public long startDate;

			public long endDate;

			public Sprite smolCard;
		}

		public Dictionary<string, GachaMachine> MachineList;

		[Separator("Gacha Machine", true)]
		[Header("Gacha Machine Assets")]
		public GachaAssetPackage MachineAssets;

		public int maxDownloadAttempts;

		public bool firstPlayGacha;

		[Header("Gacha Machine Debug")]
		[SerializeField]
		private bool isTesting;

		[SerializeField]
		private int skipCount;

		[SerializeField]
		private bool emptyClawList;

		[Separator("Map Skins", true)]
		public MapSkinInfo[] skins;

		/// <summary>
		/// These static readonly keys have no initializer here, so C# lets them be assigned only in
		/// a static constructor of this class.
		/// </summary>
		public static readonly string SEASONAL_KEY;

		public static readonly string MACHINE_SEASONAL_KEY;

		public static readonly string MACHINE_TUTORIAL_KEY;
	}
}
