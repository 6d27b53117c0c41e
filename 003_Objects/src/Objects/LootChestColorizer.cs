/*
 * Unity component holding three chest Image fills and a ChestColor, recoloured through a Color32
 * method.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

namespace Objects
{
	public partial class LootChestColorizer : MonoBehaviour
	{
		[SerializeField]
		public Image OpenTopFill, ChestFrontFill, ClosedTopFill;

		[SerializeField]
		public Color32 ChestColor;

		public void SetChestColour(Color32 color)
		{}
	}
}
