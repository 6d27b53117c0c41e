namespace Assets.Scripts.Menus.LevelSelect
{
	/// <summary>The level select's offers.</summary>
	public static class LevelSelect
	{
		/// <summary>The offer kinds of the level select (offerType numbers after ProductType's).</summary>
		public enum EType
		{
			MemberOffer = 7
		}
	}
}
