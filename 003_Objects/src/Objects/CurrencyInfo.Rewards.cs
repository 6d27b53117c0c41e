using UnityEngine;

namespace Objects
{
	/// <summary>
	/// A currency as an achievement reward shows it: what kind of reward it is and the pictures of each kind.
	/// </summary>
	public partial class CurrencyInfo
	{
		public enum CurrencyType
		{
			DUCAT,
			PROFILE_BORDER,
			PROFILE_CARD,
			COSMETIC_ITEM,
			GOOSE
		}

		public CurrencyType m_currencyType;

		/// <summary>A cosmetic item reward's profile banner and tag.</summary>
		public Sprite m_profileBanner;

		public Sprite m_profileTag;

		/// <summary>A goose reward's design, by its index in the tab's goose designer.</summary>
		public int m_gooseCosmeticIndex;
	}
}
