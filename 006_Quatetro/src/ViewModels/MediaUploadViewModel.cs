/*
 * Collects local media file paths as list entries, uploads them through the upload service, and
 * then registers the uploaded results with the animal, album or member data service chosen by
 * MediaType. Prepare sets SourceID and MediaType, and the MediaType setter also picks the screen
 * title. StartCamera and StartLibrary tell the view which picker to open through
 * MediaPickerToShow, and AddFile adds picked paths to the list. During an upload, the service's
 * events are matched back to entries by file name to update each entry's progress and status on
 * the main thread. Successful entries are deleted from storage and removed from the list. Once the
 * list is empty, a refresh is published and UploadFinished is set.
 */
using Echo.Services.Network.ChangeData;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Services.Network.Album;
using Quatetro.Services.Network.Animal;
using Quatetro.Services.Network.Member;
using Quatetro.Services.Network.Upload;
using Quatetro.Utils;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Logging;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Quatetro.ViewModels
{
    public class MediaUploadViewModel : ViewModels.Common.BaseViewModel, IDisposable,
        IMvxViewModel<MediaUploadViewModel.InitParameter>
    {
        /// <summary>
        /// Passed to Prepare. SourceID is the ID of the animal, album or member that the uploaded
        /// files are attached to.
        /// </summary>
        public class InitParameter : IInitParameter
        {
            public int SourceID { get; set; }
            public MediaTypes MediaType { get; set; }
        }

        /// <summary>
        /// One entry per picked file, holding its per-file upload state. Setters raise change
        /// notifications so a bound item view follows progress and status.
        /// </summary>
        public class MediaFileContainer : MvxNotifyPropertyChanged
        {
            public enum RemoteStatus
            {
                Unknown = 0,
                Success = 1,
                Error = 2
            }

            /// <summary>
            /// Held weakly so an entry does not keep the view model alive. ParentViewModel returns
            /// null once the target has been collected.
            /// </summary>
            private WeakReference<MediaUploadViewModel> m_ParentViewModel;
            public MediaUploadViewModel ParentViewModel
            {
                get
                {
                    MediaUploadViewModel viewModel;

                    if (m_ParentViewModel.TryGetTarget(out viewModel))
                        return viewModel;

                    return null;
                }
                set
                {
                    m_ParentViewModel = new WeakReference<MediaUploadViewModel>(value);
                }
            }

            public MediaFileContainer(MediaUploadViewModel vm) { ParentViewModel = vm; }

            /// <summary>
            /// Read only by CleanMarkedFiles, which deletes the file only when the parent's
            /// ShouldFilesDeleteOnDestroy is also set.
            /// </summary>
            public bool DeleteAfter { get; set; }
            private string _fileName;
            /// <summary>
            /// Also serves as the key for upload events: the handlers find an entry by comparing
            /// this value with the event sender.
            /// </summary>
            public string FileName
            {
                get
                {
                    var fileStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();
                    fileStore.Exists(_fileName);
                    return _fileName;
                }
                set
                {
                    _fileName = value;
                    RaisePropertyChanged(() => FileName);
                }
            }
            public string Description { get; set; }
            private bool _availableForClassic;
            /// <summary>
            /// Sent per file as "1" or "0" when MediaType is AnimalVideo, and ignored for every
            /// other type.
            /// </summary>
            public bool AvailableForClassic
            {
                get => _availableForClassic;
                set
                {
                    _availableForClassic = value;
                    RaisePropertyChanged(() => AvailableForClassic);
                }
            }
            public bool ShowDescription { get; set; }
            private bool m_IsUploading;
            public bool IsUploading
            {
                get { return m_IsUploading; }
                set
                {
                    m_IsUploading = value;
                    RaisePropertyChanged(() => IsUploading);
                }
            }

            /// <summary>
            /// A fraction from 0 to 1, taken from progress events. For example, 250 of 1000 gives
            /// 0.25. Success and error events both set it to 1.
            /// </summary>
            protected float m_UploadProgress;
            public float UploadProgress
            {
                get { return m_UploadProgress; }
                set
                {
                    m_UploadProgress = value;
                    RaisePropertyChanged(() => UploadProgress);
                }
            }

            /// <summary>
            /// Stays Unknown until a success or error event arrives for this file. After the
            /// registration call, only entries marked Success are removed.
            /// </summary>
            protected RemoteStatus m_UploadStatus;
            public RemoteStatus UploadStatus
            {
                get { return m_UploadStatus; }
                set
                {
                    m_UploadStatus = value;
                    RaisePropertyChanged(() => UploadStatus);
                }
            }

            public MediaTypes Type { get; set; }

            /// <summary>
            /// True only for AnimalVideo, matching the only type whose upload sends the
            /// AvailableForClassic flags.
            /// </summary>
            public bool ShowClassicCheckbox => Type != MediaTypes.AnimalVideo ? false : true;

            public IMvxLanguageBinder TextSource => ParentViewModel.TextSource;
            public IMvxLanguageBinder GlobalTextSource => ParentViewModel.GlobalTextSource;

            /// <summary>
            /// A new command is built on each read. The ?. skips the call once the parent has been
            /// collected, and RemoveFromList itself does nothing while an upload runs.
            /// </summary>
            public ICommand DeleteItemCommand
            {
                get
                {
                    return new MvxCommand(() =>
                    {
                        ParentViewModel?.RemoveFromList(this);
                    });
                }
            }
        }

        /// <summary>
        /// Selects the title, the picker kind and the registration call in UploadFiles. CHAT,
        /// EVENTREPORT and POI get the default title, open no picker and make no registration call,
        /// so their result stays null and counts as non-error.
        /// </summary>
        public enum MediaTypes
        {
            AnimalImage,
            AnimalVideo,
            AlbumImage,
            AnimalProfileImage,
            MemberProfileImage,
            CHAT,
            EVENTREPORT,
            POI
        }

        public enum MediaPickerType
        {
            None = 0,
            TakeImage,
            PickImage,
            TakeVideo,
            PickVideo
        }

        /// <summary>
        /// The setter pushes the flag to every entry before storing it, so item views lock together
        /// with the screen. It also raises EnabledEditText, which is derived from the flag.
        /// </summary>
        private bool m_IsUploading = false;
        public bool IsUploading
        {
            get
            {
                return m_IsUploading;
            }
            set
            {
                if (MediaFiles != null)
                {
                    foreach (MediaFileContainer mfc in MediaFiles)
                        mfc.IsUploading = value;
                }

                m_IsUploading = value;
                RaisePropertyChanged(() => IsUploading);
                RaisePropertyChanged(() => EnabledEditText);
            }
        }

        public bool EnabledEditText => !m_IsUploading;

        private bool m_Processing = false;
        public bool Processing
        {
            get { return m_Processing; }
            set
            {
                m_Processing = value;
                RaisePropertyChanged(() => Processing);
            }
        }

        /// <summary>
        /// Gates the deletion in CleanMarkedFiles. When false, files marked DeleteAfter are left on
        /// storage.
        /// </summary>
        public bool _shouldFilesDeleteOnDestroy = false;
        public bool ShouldFilesDeleteOnDestroy
        {
            get => _shouldFilesDeleteOnDestroy;
            set => _shouldFilesDeleteOnDestroy = value;
        }

        /// <summary>
        /// The list is never changed in place here. Every edit builds a copy and assigns it through
        /// MediaFiles, so bindings get MediaFiles and HasMediaFiles notifications.
        /// </summary>
        private List<MediaFileContainer> m_MediaFiles = new List<MediaFileContainer>();

        public List<MediaFileContainer> MediaFiles
        {
            get
            {
                return m_MediaFiles;
            }
            set
            {
                m_MediaFiles = value;
                RaisePropertyChanged(() => MediaFiles);
                RaisePropertyChanged(() => HasMediaFiles);
            }
        }

        public bool HasMediaFiles => MediaFiles.Any();

        private MediaTypes m_MediaType = MediaTypes.AnimalImage;
        /// <summary>
        /// The setter resolves the title from TextSource keys, so TextSource must be usable before
        /// the first assignment. Both profile types share one key.
        /// </summary>
        public MediaTypes MediaType
        {
            get
            {
                return m_MediaType;
            }
            set
            {
                m_MediaType = value;
                switch (value)
                {
                    case MediaTypes.AlbumImage:
                        Title = TextSource.GetText("title_album_images");
                        break;
                    case MediaTypes.AnimalImage:
                        Title = TextSource.GetText("title_animal_images");
                        break;
                    case MediaTypes.AnimalProfileImage:
                    case MediaTypes.MemberProfileImage:
                        Title = TextSource.GetText("title_profile_image");
                        break;
                    case MediaTypes.AnimalVideo:
                        Title = TextSource.GetText("title_animal_videos");
                        break;
                    default:
                        Title = TextSource.GetText("title");
                        break;
                }
                RaisePropertyChanged(() => MediaType);
            }
        }

        public int SourceID { get; set; }
        /// <summary>
        /// Passed unchanged to the AddImages and AddVideos calls. The profile calls do not use it.
        /// </summary>
        public int MainImageIndex { get; set; }

        private MediaPickerType m_MediaPickerToShow = MediaPickerType.None;
        /// <summary>
        /// The setter raises the notification with the requested picker and then resets the backing
        /// field to None. Later reads return None, and asking for the same picker again raises
        /// again.
        /// </summary>
        public MediaPickerType MediaPickerToShow
        {
            get
            {
                return m_MediaPickerToShow;
            }
            set
            {
                m_MediaPickerToShow = value;
                RaisePropertyChanged(() => MediaPickerToShow);
                m_MediaPickerToShow = MediaPickerType.None;
            }
        }

        private bool m_UploadFinished = false;
        /// <summary>
        /// Setting true first runs CleanMarkedFiles, so marked files are handled before listeners
        /// see the finished state.
        /// </summary>
        public bool UploadFinished
        {
            get
            {
                return m_UploadFinished;
            }
            set
            {
                if (value == true)
                    CleanMarkedFiles();

                m_UploadFinished = value;
                RaisePropertyChanged(() => UploadFinished);
            }
        }

        public ICommand StartCameraCommand => new MvxCommand(StartCamera);
        public ICommand StartLibraryCommand => new MvxCommand(StartLibrary);
        public ICommand UploadFilesCommand => new MvxAsyncCommand(UploadFiles);

        private readonly IUploadService m_UploadService;
        private readonly IAnimalDataService m_AnimalDataService;
        private readonly IMemberDataService m_MemberDataService;
        private readonly IAlbumDataService m_AlbumDataService;
        private readonly IMvxMessenger m_MessengerService;

        /// <summary>
        /// Subscribes one handler to each of the helper's four events and to the service's own
        /// OnProcessing. Both processing events route to the same handler.
        /// </summary>
        public MediaUploadViewModel(IUploadService UploadService, IAnimalDataService AnimalDataService, IAlbumDataService AlbumDataService, IMemberDataService MemberDataService, IMvxMessenger MessengerService)
        {
            m_UploadService = UploadService;
            m_AnimalDataService = AnimalDataService;
            m_AlbumDataService = AlbumDataService;
            m_MemberDataService = MemberDataService;
            m_MessengerService = MessengerService;

            m_UploadService.HelperService.OnProgress += OnUploadFile_Progress;
            m_UploadService.HelperService.OnFileSuccess += OnUploadFile_Success;
            m_UploadService.HelperService.OnFileError += OnUploadFile_Error;
            m_UploadService.HelperService.OnProcessing += OnUploadFile_Processing;
            m_UploadService.OnProcessing += OnUploadFile_Processing;
        }

        /// <summary>
        /// Removes the same five subscriptions the constructor added. Until this runs, the services
        /// keep references to this instance through those handlers.
        /// </summary>
        public void Dispose()
        {
            m_UploadService.HelperService.OnProgress -= OnUploadFile_Progress;
            m_UploadService.HelperService.OnFileSuccess -= OnUploadFile_Success;
            m_UploadService.HelperService.OnFileError -= OnUploadFile_Error;
            m_UploadService.HelperService.OnProcessing -= OnUploadFile_Processing;
            m_UploadService.OnProcessing -= OnUploadFile_Processing;
        }

        /// <summary>
        /// MediaType is assigned through its setter, so the title is set as part of preparation.
        /// </summary>
        public void Prepare(InitParameter parameter)
        {
            SourceID = parameter.SourceID;
            MediaType = parameter.MediaType;
        }

        /// <summary>
        /// Profile types keep a single entry. When one file is already listed, it is removed (and
        /// its file deleted) before the new one is added. Other types append.
        /// </summary>
        public void AddFile(string file, bool deleteAfter = false)
        {
            Mvx.IoCProvider.Resolve<IMvxLog>().Trace(file);
            bool IsProfileImage = MediaType == MediaTypes.AnimalProfileImage || MediaType == MediaTypes.MemberProfileImage;
            if (IsProfileImage && MediaFiles.Count == 1)
                RemoveFromList(0);

            // The new entry is added to a copy that is then assigned, so the MediaFiles setter
            // notifies bindings.
            List<MediaFileContainer> tmpList = new List<MediaFileContainer>(MediaFiles);
            tmpList.Add(new MediaFileContainer(this)
            {
                FileName = file,
                DeleteAfter = deleteAfter,
                ShowDescription = !IsProfileImage,
                Type = MediaType
            });

            MediaFiles = tmpList;
        }

        /// <summary>
        /// Deletes only the files of entries with DeleteAfter set, and only when
        /// ShouldFilesDeleteOnDestroy is true. The entries themselves stay in the list.
        /// </summary>
        public void CleanMarkedFiles()
        {
            List<MediaFileContainer> remList = MediaFiles.Where(x => x.DeleteAfter).ToList();
            if (ShouldFilesDeleteOnDestroy)
            {
                var fileStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();
                foreach (MediaFileContainer mfc in remList)
                {
                    if (fileStore.Exists(mfc.FileName))
                        fileStore.DeleteFile(mfc.FileName);
                }
            }
        }

        /// <summary>
        /// Ignored while uploading. All image types ask for the image library and AnimalVideo for
        /// the video library. Other types leave the picker unchanged.
        /// </summary>
        public void StartLibrary()
        {
            if (IsUploading)
                return;

            switch (MediaType)
            {
                case MediaTypes.AnimalImage:
                case MediaTypes.AlbumImage:
                case MediaTypes.AnimalProfileImage:
                case MediaTypes.MemberProfileImage:
                    MediaPickerToShow = MediaPickerType.PickImage;
                    break;
                case MediaTypes.AnimalVideo:
                    MediaPickerToShow = MediaPickerType.PickVideo;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same mapping as StartLibrary, but it asks for the camera capture modes instead.
        /// </summary>
        public void StartCamera()
        {
            if (IsUploading)
                return;

            switch (MediaType)
            {
                case MediaTypes.AnimalImage:
                case MediaTypes.AlbumImage:
                case MediaTypes.AnimalProfileImage:
                case MediaTypes.MemberProfileImage:
                    MediaPickerToShow = MediaPickerType.TakeImage;
                    break;
                case MediaTypes.AnimalVideo:
                    MediaPickerToShow = MediaPickerType.TakeVideo;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A second call while an upload runs returns at once. An empty or null list counts as
        /// finished straight away, which also runs CleanMarkedFiles.
        /// </summary>
        public async Task UploadFiles()
        {
            if (IsUploading)
                return;

            if (MediaFiles == null || MediaFiles.Count == 0)
            {
                UploadFinished = true;
                return;
            }

            try
            {
                IsUploading = true;

                // The file names are sent in list order. Descriptions and classic flags below are
                // built from the same list, so they line up with the files by index.
                List<Tuple<string, string>> lUploadedFiles = await m_UploadService.UploadFiles(MediaFiles.Select(f => f.FileName).ToList(), MediaType);

                if (lUploadedFiles != null && lUploadedFiles.Count() > 0)
                {
                    // Processing covers the registration call. AnimalVideo passes only Item1 of
                    // each tuple, and the profile types pass only the first tuple's Item1.
                    Processing = true;
                    ChangeResult lCallResult = null;
                    switch (MediaType)
                    {
                        case MediaTypes.AnimalImage:
                            lCallResult = await m_AnimalDataService.AddImages(new Animal { ID = SourceID }, lUploadedFiles, m_UploadService.Ident, MediaFiles.Select(f => f.Description).ToList(), MainImageIndex);
                            break;
                        case MediaTypes.AnimalVideo:
                            lCallResult = await m_AnimalDataService.AddVideos(new Animal { ID = SourceID }, lUploadedFiles.Select(c => c.Item1).ToList(), m_UploadService.Ident, MediaFiles.Select(f => f.AvailableForClassic ? "1" : "0").ToList(), MediaFiles.Select(f => f.Description).ToList(), MainImageIndex);
                            break;
                        case MediaTypes.AlbumImage:
                            lCallResult = await m_AlbumDataService.AddImages(new Album { ID = SourceID }, lUploadedFiles, m_UploadService.Ident, MediaFiles.Select(f => f.Description).ToList(), MainImageIndex);
                            break;
                        case MediaTypes.AnimalProfileImage:
                            lCallResult = await m_AnimalDataService.ChangeProfilePic(new Animal { ID = SourceID }, lUploadedFiles[0].Item1, m_UploadService.Ident);
                            break;
                        case MediaTypes.MemberProfileImage:
                            lCallResult = await m_MemberDataService.ChangeProfilePic(new Member { ID = SourceID }, lUploadedFiles[0].Item1, m_UploadService.Ident);
                            break;
                    }
                    Processing = false;

                    // A reported error goes to OnError and removes nothing, so every entry stays
                    // for another try.
                    if (lCallResult?.IsError == true)
                    {
                        OnError(new Exception(lCallResult.ErrorMessage));
                    }
                    else
                    {
                        // Only entries the service reported as successful are deleted and removed;
                        // failed ones stay for a retry. Removal works on a copy that is then
                        // reassigned, so the MediaFiles setter raises change notifications.
                        List<MediaFileContainer> remList = MediaFiles.Where(x => x.UploadStatus == MediaFileContainer.RemoteStatus.Success).ToList();
                        // Only entries the upload events marked Success are removed, and each
                        // entry's file is deleted from storage if it exists.
                        List<MediaFileContainer> tmpList = new List<MediaFileContainer>(MediaFiles);
                        var fileStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();

                        foreach (MediaFileContainer mfc in remList)
                        {
                            if (fileStore.Exists(mfc.FileName))
                                fileStore.DeleteFile(mfc.FileName);

                            tmpList.Remove(mfc);
                        }
                        MediaFiles = tmpList;
                    }
                }

                // Runs only when every entry is gone. For example, if 2 of 3 files succeed, 1
                // entry remains, no refresh is sent, and the user can retry it. If the service
                // returned no tuples, nothing is removed and the list is unchanged.
                if (MediaFiles.Count() == 0)
                {
                    await DelayAndRefresh();
                    UploadFinished = true;
                }
                return;
            }
            catch (Exception ex)
            {
                // Exceptions from the upload or the registration go to OnError. The finally block
                // then clears Processing and IsUploading, which also unlocks every entry.
                OnError(ex);
                return;
            }
            finally
            {
                Processing = false;
                IsUploading = false;
            }
        }

        /// <summary>
        /// Keeps Processing set for about three seconds, then publishes a RefreshRequest aimed at
        /// the AnimalViewModel type for every media type.
        /// </summary>
        public async Task DelayAndRefresh()
        {
            Processing = true;
            await Task.Delay(3000).ContinueWith(task =>
            {
                m_MessengerService.Publish(new RefreshRequest(this, typeof(Animals.AnimalViewModel)));
            });
            Processing = false;
        }

        /// <summary>
        /// Does nothing while uploading. Otherwise it deletes the entry's file from storage if it
        /// exists and then removes the entry by position. pos must be a valid index into
        /// MediaFiles.
        /// </summary>
        public void RemoveFromList(int pos)
        {
            if (IsUploading)
                return;

            var fileStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();
            if (fileStore.Exists(MediaFiles[pos].FileName))
                fileStore.DeleteFile(MediaFiles[pos].FileName);

            List<MediaFileContainer> tmpList = new List<MediaFileContainer>(MediaFiles);
            tmpList.RemoveAt(pos);
            MediaFiles = tmpList;
        }

        /// <summary>
        /// Finds the entry's position and removes it through the index overload, with the same file
        /// deletion.
        /// </summary>
        public void RemoveFromList(MediaFileContainer mfc)
        {
            RemoveFromList(MediaFiles.IndexOf(mfc));
        }

        #region Upload Events
        /// <summary>
        /// The sender is compared with each entry's FileName and the first match is updated. Events
        /// for unknown names are ignored. The work runs on the main thread so bound properties
        /// change there.
        /// </summary>
        private void OnUploadFile_Progress(object sender, ProgressEventArgs args)
        {
            InvokeOnMainThread(() =>
            {
                MediaFileContainer mfc = MediaFiles.Where(x => x.FileName.Equals(sender)).FirstOrDefault();
                if (mfc != null)
                    mfc.UploadProgress = (float)args.CurrentProgress / args.MaxProgress;
            });
        }

        /// <summary>
        /// Fills the entry's progress and marks it Success. This is what lets UploadFiles remove it
        /// later.
        /// </summary>
        private void OnUploadFile_Success(object sender, TypeEventArgs<IdentJsonResult> args)
        {
            InvokeOnMainThread(() =>
            {
                MediaFileContainer mfc = MediaFiles.Where(x => x.FileName.Equals(sender)).FirstOrDefault();
                if (mfc != null)
                {
                    mfc.UploadProgress = 1;
                    mfc.UploadStatus = MediaFileContainer.RemoteStatus.Success;
                }
            });
        }

        /// <summary>
        /// Also sets progress to 1, so the bar shows as complete. The Error status keeps the entry
        /// in the list after the upload.
        /// </summary>
        private void OnUploadFile_Error(object sender, TypeEventArgs<IdentJsonResult> args)
        {
            InvokeOnMainThread(() =>
            {
                MediaFileContainer mfc = MediaFiles.Where(x => x.FileName.Equals(sender)).FirstOrDefault();
                if (mfc != null)
                {
                    mfc.UploadProgress = 1;
                    mfc.UploadStatus = MediaFileContainer.RemoteStatus.Error;
                }
            });
        }

        /// <summary>
        /// Both the helper and the service raise this event, so either of them can switch the
        /// Processing indicator on or off.
        /// </summary>
        private void OnUploadFile_Processing(object sender, TypeEventArgs<bool> args)
        {
            InvokeOnMainThread(() =>
            {
                Processing = args.Results;
            });
        }
        #endregion
    }
}
