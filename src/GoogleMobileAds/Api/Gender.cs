namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the demographic gender.
    /// </summary>
    ///
    /// <remarks>
    /// Recommended for publishers whose apps include content for users of a
    /// specific gender.
    /// </remarks>
    public enum Gender
    {
        /// <summary>
        /// Represents an unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Represents the male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Represents the female gender.
        /// </summary>
        Female
    }
}
