namespace RadarGame
{
    /// <summary>
    /// Screen Density types to differentiate the painitng of member images when we draw them in radar.
    /// These were proposed by Google. This is referencing android.util.DisplayMetrics
    /// </summary>
    public enum DensityType
    {
        /// <summary>
        /// screen density density will be 0.75
        /// screen size scalled factor will be 20%
        /// magic number proposed by android is 120 dpi
        /// <para>NOT SURE IF LOW HAVING SCALED SIZE WORKS OR NOT</para>
        /// </summary>
        Low = 1,
        /// <summary>
        /// screen density density will be 1
        /// screen size scalled factor will be 20%
        /// magic number proposed by android is 160 dpi
        /// <para>NOT SURE IF MEDIUM HAVING SCALED SIZE WORKS OR NOT</para>
        /// </summary>
        Medium = 2,
        /// <summary>
        /// screen density is 1.5
        /// screen size scalled factor will be default 100%
        /// magic number proposed by android is 240 dpi
        /// </summary>
        High = 3,
        /// <summary>
        /// screen density density will be 2
        /// screen size scalled factor will be default 100%
        /// magic number proposed by android is 320 dpi
        /// </summary>
        Xhigh = 4,
        /// <summary>
        /// screen density density will be 3
        /// screen size scalled factor will be default 100%
        /// magic number proposed by android is 480 dpi
        /// </summary>
        Xxhigh = 5,
        /// <summary>
        /// screen density density will be 4
        /// screen size scalled factor will be default 100%
        /// magic number proposed by android is 640 dpi
        /// </summary>
        Xxxhigh = 6,
    }
}
