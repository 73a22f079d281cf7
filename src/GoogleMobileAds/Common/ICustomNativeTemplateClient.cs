namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// An interface containing all of the callbacks dispatched by a custom
    /// native template ad.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the ID of the template used to create this custom template ad.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns the Image asset for the given key.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns a list of available asset names in this ad.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the text asset for the given key.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs a click for the assset with the given key.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression for the ad.
        /// </summary>
        void RecordImpression();
    }
}
