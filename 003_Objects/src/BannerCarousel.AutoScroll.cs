public partial class BannerCarousel
{
	/// <summary>Starts the count to the next automatic scroll from zero.</summary>
	private void StartAutoScrollTimer()
	{
		this.startAutoScrollTimer = true;
		this.autoScrollTimer = 0.0f;
	}
}
