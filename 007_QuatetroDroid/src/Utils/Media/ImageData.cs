using Android.OS;

namespace Quatetro.Droid.Utils.Media
{
    /// <summary>
    /// One picture of the device's gallery as AlbumSelectActivity lists and returns it.
    /// </summary>
    public class ImageData : Java.Lang.Object, IParcelable
    {
        public ImageData(long id, string name, string path)
        {
            Id = id;
            Name = name;
            Path = path;
        }

        /// <summary>
        /// Row id in the media store.
        /// </summary>
        public long Id { get; }

        public string Name { get; }

        /// <summary>
        /// Absolute path of the picture file.
        /// </summary>
        public string Path { get; }

        public bool IsSelected { get; set; }
    }
}
