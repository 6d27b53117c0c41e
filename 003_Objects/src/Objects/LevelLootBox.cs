/*
 * Unity component exposing a loot box cell's images, colours, chest container and overlay as
 * public Inspector fields, with methods that restyle the cell and manage its click callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

namespace Objects
{
	public partial class LevelLootBox : MonoBehaviour
	{
		/// <summary>
		/// One declaration yields four public Image fields, all serialized.
		/// </summary>
		[SerializeField]
		public Image BackFill, Border, CheckMark, RewardItemImage;

		[SerializeField]
		public OnMouseUp MouseClickEvent;

		/// <summary>
		/// Color32 stores each channel as a byte, 0 to 255.
		/// </summary>
		[SerializeField]
		public Color32 BorderColorNormal, BGColorNormal;

		[SerializeField]
		public GameObject ChestContainer;

		[SerializeField]
		public Image BottomColour;
		[SerializeField]
		public Image TopColour;

		[SerializeField]
		public GameObject Overlay;

		public void SetActive()
		{}

		public void SetRewardImage(Sprite rewardImage)
		{}

		public void SetChestColour(Color32 color)
		{}

		/// <summary>
		/// Accepts any UnityAction, so a parameterless method or lambda fits.
		/// </summary>
		public void ButtonCallBack(UnityEngine.Events.UnityAction callback)
		{}

		public void ClearCallback()
		{}
	}
}
