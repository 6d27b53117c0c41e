using System;
using UnityEngine;

namespace Assets.Scripts.Objects
{
	public partial class OfferCard
	{
		/// <summary>Set on a card that holds a single currency.</summary>
		public bool CanOfferOnlyHaveOneCurrency;

		/// <summary>The pulls the card guarantees.</summary>
		public OfferCardInput[] GuaranteedPulls = new OfferCardInput[0];

		/// <summary>The card's title, star and label texts; null when the card has none.</summary>
		public string Title => HasTitleOverride() ? titleOverride.text : null;
		public string Star => HasStarLabel() ? starLabel.text : null;
		public string Limited => HasLabel() ? cardLabel.text : null;
	}

	public partial class OfferStyle
	{
		/// <summary>The card face and frame of the style, and its pack picture (a resource path).</summary>
		public Sprite cardSprite;
		public Sprite frame;
		public string packImage;
	}

	/// <summary>
	/// How a card input is given.
	/// </summary>
	public enum OfferCardInputFormat
	{
		OfferUnlockable,
		Currency
	}

	/// <summary>
	/// An input of an offer card: an offer unlockable, or a currency.
	/// </summary>
	[Serializable]
	public class OfferCardInput
	{
		public OfferUnlockable OfferUnlockableInput;

		public OfferCardInputFormat GetOfferCardInputFormat() =>
			OfferUnlockableInput.type == OfferUnlockable.EOfferUnlockableType.Currency ? OfferCardInputFormat.Currency : OfferCardInputFormat.OfferUnlockable;
	}
}
