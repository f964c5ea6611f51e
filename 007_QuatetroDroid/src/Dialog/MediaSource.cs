namespace Quatetro.Droid.Dialog
{
    /// <summary>
    /// Where a new picture comes from: taken with the camera, or picked from the gallery.
    /// </summary>
    public enum MediaSource
    {
        Camera,
        Library
    }
}
