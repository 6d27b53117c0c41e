namespace Assets.Scripts.Objects
{
	public partial class UnlockableBannerTier
	{
		/// <summary>The sum of the tier's prize weights; a prize's chance is its weight over it.</summary>
		public float totalWeight = 1f;

		/// <summary>How far the player's pulls went through the tier, from 0 to 1.</summary>
		public float pullProgress;
	}
}
