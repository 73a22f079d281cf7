namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An interface containing all the callbacks dispatched by a mobile ads
    /// client.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the GoogleMobileAds SDK given the specified app ID.
        /// </summary>
        void Initialize(string appId);
    }
}
