namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    /// <summary>
    /// An interface containing all of the callbacks dispatched by an
    /// AdLoader.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Failed to loading an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// A custom native template ad has successfully loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad with the specified ad request.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
