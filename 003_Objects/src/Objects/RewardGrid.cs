/*
 * Unity component for a loot reward grid built from Inspector-assigned tier sprites, prefabs and
 * reward slot objects. Next rewards arrive as a string-keyed LootPrize dictionary and currency
 * rewards as AchievementDeposit lists. Its fields match ClawMachineRewardGrid but its inputs
 * differ.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Objects;
using UnityEngine;
using UnityEngine.UI;

namespace Objects
{
	public partial class RewardGrid : MonoBehaviour
	{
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
		[SerializeField]
		private GameObject CollectablesPrefab;
		[SerializeField]
		private GameObject CosmeticPrefab;

		/// <summary>
		/// Reward slot objects in Inspector order.
		/// </summary>
		[SerializeField]
		private List<GameObject> Rewards;

		/// <summary>
		/// Per-instance Inspector flag, also present on ClawMachineRewardGrid.
		/// </summary>
		[SerializeField]
		private bool MainMenu;

		public void ResetRewardValues()
		{
		}

		/// <summary>
		/// Dictionary enumeration order is not defined, so keys give no slot order.
		/// </summary>
		public void SetNextRewardValues(Dictionary<string, LootPrize> lootPrizes)
		{}

		private float[] GetSpriteOffset(string type)
		{
			return null;
		}

		private void ProcessCurrencyRewards(List<AchievementDeposit> potentialRewards)
		{ }

		private void FormatGrid()
		{ }
	}
}
