using System;

namespace Objects {
	public partial class CurrencyInfo {
		/// <summary>The currency's kind, which its id names; Currency when the id names none.</summary>
		public ECurrencyType CurrencyKind => Enum.TryParse(id, true, out ECurrencyType type) ? type : ECurrencyType.Currency;
	}
}
