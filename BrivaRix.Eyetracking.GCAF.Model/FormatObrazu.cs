namespace BrivaRix.Eyetracking.GCAF.Model
{
    /// <summary>
    /// Format obrazu.
    /// </summary>
    public enum FormatObrazu
    {
        /// <summary>
        /// Nierozpoznany.
        /// </summary>
        Nierozpoznany,
        /// <summary>
        /// BMP.
        /// </summary>
        BMP,
        /// <summary>
        /// PNG.
        /// </summary>
        PNG,
        /// <summary>
        /// JPEG.
        /// </summary>
        JPEG,
        /// <summary>
        /// GIF.
        /// </summary>
        GIF
    }
}
