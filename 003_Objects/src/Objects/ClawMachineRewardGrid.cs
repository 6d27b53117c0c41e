/*
 * Unity component for a claw-machine prize grid whose tier sprites, prefabs, reward slots,
 * seasonal header and gacha info object are all assigned in the Inspector through private
 * serialized fields. Callers drive it through public methods that accept either awarded or
 * possible prize lists, with a seasonal flag on one entry point.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Objects;

namespace Objects
{
	public partial class ClawMachineRewardGrid : MonoBehaviour
	{
		/// <summary>
		/// Seven tier and currency sprites, private to this component and set only from the
		/// Inspector.
		/// </summary>
		[SerializeField]
		private Sprite Silver;
		[SerializeField]
		private Sprite Gold;
		[SerializeField]
		private Sprite White;
		[SerializeField]
		private Sprite Green;
		[SerializeField]
		private Sprite Blue;
		[SerializeField]
		private Sprite Purple;
		[SerializeField]
		private Sprite Yellow;
		/// <summary>
		/// Prefabs instantiated per reward kind; each is a separate Inspector slot.
		/// </summary>
		[SerializeField]
		private GameObject CollectablesPrefab;
		[SerializeField]
		private GameObject CosmeticPrefab;

		[SerializeField]
		private GameObject ClawMachinePrizePrefab;

		/// <summary>
		/// Reward slot objects in Inspector order; List keeps that order.
		/// </summary>
		[SerializeField]
		private List<GameObject> Rewards;

		[SerializeField]
		private GameObject SeasonalRewardHeader;

		[SerializeField]
		private GameObject GachaInfo;

		[SerializeField]
		private bool MainMenu;

		public void ResetRewardValues()
		{ }

		public void SetNextRewardValues(List<GachaPrize> lootPrizes)
		{ }

		private float GetPrizeTypeMultiplier(string type)
		{ return 0f; }

		/// <summary>
		/// Overload chosen at compile time by list element type: GachaPossiblePrize here,
		/// GachaPrize above.
		/// </summary>
		public void SetNextRewardValues(List<GachaPossiblePrize> lootPrizes)
		{ }

		/// <summary>
		/// isSeasonal arrives per call, independent of the serialized SeasonalRewardHeader object.
		/// </summary>
		public void SetPrizeValues(List<GachaPossiblePrize> lootPrizes, bool isSeasonal)
		{ }

		private Sprite GetCurrencySprite(GachaPossiblePrize reward)
		{
			return null;
		}

		private float[] GetSpriteOffset(string type)
		{
			return null;
		}

		private void ProcessCurrencyRewards(GachaPossiblePrize reward)
		{ }

		private void FormatGrid()
		{ }
	}
}
