namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the native ad type to request when using AdLoader.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Requests use of Custom templates.
        /// </summary>
        CustomTemplate
    };
}
