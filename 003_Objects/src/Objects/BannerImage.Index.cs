namespace Objects
{
    public partial class BannerImage
    {
        /// <summary>The image's place among the screen's banners.</summary>
        public int index;
    }
}
