using System;
using UnityEngine;

namespace Objects
{
	public partial class CurrencyInfo
	{
		/// <summary>The colours of a currency's button: fill, shadow, border and text.</summary>
		[Serializable]
		public class CurrencyButtonData
		{
			public Color FillColor = Color.white;

			public Color ShadowColor = Color.gray;

			public Color BorderColor = Color.black;

			public Color TextColor = Color.black;
		}

		public CurrencyButtonData ButtonData = new CurrencyButtonData();
	}
}
