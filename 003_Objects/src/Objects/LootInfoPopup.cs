/*
 * Unity component linking a loot name text field to a RewardGrid.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

namespace Objects
{
	public partial class LootInfoPopup : MonoBehaviour
	{
		[SerializeField]
		public TextMeshProUGUI LootName;

		[SerializeField]
		public RewardGrid RewardsGrid;
	}
}
