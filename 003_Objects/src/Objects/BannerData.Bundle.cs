namespace Objects
{
    public partial class BannerData
    {
        /// <summary>The asset bundle that holds the banners' images.</summary>
        public string assetBundleName;
    }

    public partial class Banner
    {
        /// <summary>The name of the banner's asset in the banners' bundle.</summary>
        public string bannerAssetId;
    }
}
