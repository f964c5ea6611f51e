// Stand-in for the Universal Image Loader Xamarin binding (Com.Nostra13.Universalimageloader.*): plain signatures so the app compiles; the host is not rebuilt.
using System;
using global::Android.Content;

namespace Com.Nostra13.Universalimageloader.Cache.Disc
{
    public interface IDiskCache { }
}

namespace Com.Nostra13.Universalimageloader.Cache.Disc.Impl
{
    public class UnlimitedDiskCache : Java.Lang.Object, Disc.IDiskCache { public UnlimitedDiskCache(Java.IO.File cacheDir) { } }
}

namespace Com.Nostra13.Universalimageloader.Cache.Disc.Naming
{
    public interface IFileNameGenerator { }
    public class HashCodeFileNameGenerator : Java.Lang.Object, IFileNameGenerator { }
}

namespace Com.Nostra13.Universalimageloader.Cache.Memory
{
    public interface IMemoryCache { }
}

namespace Com.Nostra13.Universalimageloader.Cache.Memory.Impl
{
    public class LruMemoryCache : Java.Lang.Object, Memory.IMemoryCache { public LruMemoryCache(int maxSize) { } }
}

namespace Com.Nostra13.Universalimageloader.Core.Decode
{
    public interface IImageDecoder { }
    public class BaseImageDecoder : Java.Lang.Object, IImageDecoder { public BaseImageDecoder(bool loggingEnabled) { } }
}

namespace Com.Nostra13.Universalimageloader.Core.Display
{
    public interface IBitmapDisplayer { }
    public sealed class SimpleBitmapDisplayer : Java.Lang.Object, IBitmapDisplayer { }
}

namespace Com.Nostra13.Universalimageloader.Core.Download
{
    public interface IImageDownloader { }
    public class BaseImageDownloader : Java.Lang.Object, IImageDownloader { public BaseImageDownloader(Context context) { } }
}

namespace Com.Nostra13.Universalimageloader.Utils
{
    /// <summary>
    /// Gives null here, while the library returns the app's cache directory.
    /// </summary>
    public sealed class StorageUtils : Java.Lang.Object { public static Java.IO.File GetCacheDirectory(Context context) => null; }
}

namespace Com.Nostra13.Universalimageloader.Core
{
    public sealed class DisplayImageOptions : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder CacheInMemory(bool cacheInMemory) => this;
            public Builder CacheOnDisk(bool cacheOnDisk) => this;
            public Builder Displayer(Display.IBitmapDisplayer displayer) => this;
            /// <summary>
            /// Gives null here; the library returns the built options.
            /// </summary>
            public DisplayImageOptions Build() => null;
        }
    }

    public sealed class ImageLoaderConfiguration : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            /// <summary>
            /// Gives null here; the library returns the built configuration.
            /// </summary>
            public ImageLoaderConfiguration Build() => null;
            public Builder DefaultDisplayImageOptions(DisplayImageOptions defaultDisplayImageOptions) => this;
            public Builder DenyCacheImageMultipleSizesInMemory() => this;
            public Builder DiskCache(Cache.Disc.IDiskCache diskCache) => this;
            public Builder DiskCacheFileCount(int maxFileCount) => this;
            public Builder DiskCacheFileNameGenerator(Cache.Disc.Naming.IFileNameGenerator fileNameGenerator) => this;
            public Builder DiskCacheSize(int maxCacheSize) => this;
            public Builder ImageDecoder(Decode.IImageDecoder imageDecoder) => this;
            public Builder ImageDownloader(Download.IImageDownloader imageDownloader) => this;
            public Builder MemoryCache(Cache.Memory.IMemoryCache memoryCache) => this;
            public Builder MemoryCacheSize(int memoryCacheSize) => this;
            public Builder MemoryCacheSizePercentage(int availableMemoryPercent) => this;
        }
    }

    public class ImageLoader : Java.Lang.Object
    {
        public static ImageLoader Instance { get; } = new ImageLoader();
        /// <summary>
        /// Ignores its argument; the library keeps the configuration and rejects null.
        /// </summary>
        public void Init(ImageLoaderConfiguration configuration) { }
        /// <summary>
        /// Does nothing; the library loads the image into the view asynchronously.
        /// </summary>
        public void DisplayImage(string uri, global::Android.Widget.ImageView imageView) { }
        public void CancelDisplayTask(global::Android.Widget.ImageView imageView) { }
    }
}
