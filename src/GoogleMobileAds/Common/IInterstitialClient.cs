namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    /// <summary>
    /// An interface containing all of the callbacks dispatched by an
    /// IInterstitial.
    /// </summary>
    public interface IInterstitialClient
    {
        /// <summary>
        /// Raised when LoadAd succeeds; ShowInterstitial requires a loaded ad, so check IsLoaded
        /// first.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Raised instead of OnAdLoaded when loading fails.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Raised when a click takes the user out of the app.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates an interstitial ad.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads the interstitital with the provided ad request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Determines if the interstitial has been loaded or not.
        /// </summary>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial on the screen. Ad must be loaded prior to
        /// invoking this operation.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Releases all resources associated with this interstitial.
        /// </summary>
        void DestroyInterstitial();
    }
}
