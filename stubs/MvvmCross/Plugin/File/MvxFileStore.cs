// Stand-in for MvvmCross 6 File plugin (not served here): file checks and deletion over System.IO.
using System;
using System.IO;

namespace MvvmCross.Plugin.File
{
    public interface IMvxFileStore
    {
        bool Exists(string path);
        void DeleteFile(string path);
    }

    /// <summary>An absolute path is used as is; a relative one is taken under the root folder
    /// (by default the user's local application data folder).</summary>
    public class MvxIoFileStore : IMvxFileStore
    {
        readonly string _root;

        public MvxIoFileStore() : this(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)) { }

        public MvxIoFileStore(string rootFolder) => _root = rootFolder;

        public bool Exists(string path) => !string.IsNullOrEmpty(path) && System.IO.File.Exists(FullPath(path));

        public void DeleteFile(string path) => System.IO.File.Delete(FullPath(path));

        string FullPath(string path) => Path.Combine(_root, path);
    }
}
