namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    /// <summary>
    /// An interface containing all of the callbacks dispatched by an
    /// native express ad view.
    /// </summary>
    public interface INativeExpressAdClient
    {
        /// <summary>
        /// Raised when LoadAd succeeds; the view must first exist through
        /// CreateNativeExpressAdView.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Raised instead of OnAdLoaded when loading fails.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// OnAdOpening and OnAdClosed bracket an overlay opened by a click.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Raised when a click takes the user out of the app.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates an native express ad view with the specified position.
        /// </summary>
        void CreateNativeExpressAdView(
            string adUnitId,
            AdSize adSize,
            AdPosition position);

        /// <summary>
        /// Create a native express ad view with the specified pixel coordinates.
        /// </summary>
        void CreateNativeExpressAdView(
            string adUnitId,
            AdSize adSize,
            int x,
            int y);

        /// <summary>
        /// Loads the native express ad with the provided ad request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Displays the ad view on the screen.
        /// </summary>
        void ShowNativeExpressAdView();

        /// <summary>
        /// Hides the ad view from the screen.
        /// </summary>
        void HideNativeExpressAdView();

        /// <summary>
        /// Releases all resources associated with this native express ad view.
        /// </summary>
        void DestroyNativeExpressAdView();
    }
}
