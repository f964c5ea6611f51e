/*
 * Represents one purchasable rules PDF in the overview list and decides what its single action
 * button does. The constructor stores the services and key, copies the revision from the Rules
 * entity and runs Init. Init checks the Settings store for a purchase token or revision, asks the
 * download service whether the file exists, and then picks buy, download, open or update as the
 * button's title and command. Buying, registration and description requests go out through the
 * delegates the parent view model sets. Results come back through PurchaseComplete,
 * ShowDescription and DownloadComplete.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Echo.Entities;
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Services.Network.Download;
using Quatetro.Utils;
using MvvmCross.Commands;
using Plugin.InAppBilling.Abstractions;
using Plugin.Toasts;

namespace Quatetro.ViewModels.WebPdf
{
    public class PdfContainer: BaseContainer<PdfOverviewViewModel, Rules>
    {
        /// <summary>
        /// Empty until the constructor assigns the key; the Key setter keeps _rulesType in step
        /// with it.
        /// </summary>
        private string _key = string.Empty;
        /// <summary>
        /// Holds a RulesType value as an int for NameString's switch; starts at 0, the value of
        /// RulesType.ipo.
        /// </summary>
        private int _rulesType;
        private string _directory;
        private bool _dataExistsInSettings;
        private bool _dataExistsInDirectory;
        private bool _higherRevIsAvailable;
        private string _actionButtonTitle;
        private bool _activityIndicatorProgress;
        private ICommand _actionButtonCommand;

        /// <summary>
        /// Rev is copied before Init runs because Init uses it for the file name and the revision
        /// check. Callers set the three action delegates afterwards; Init does not use them.
        /// </summary>
        public PdfContainer(IDownloadService downloadService,
            ILangService langService,
            IToastNotificator toastNotif,
            PdfOverviewViewModel parentViewModel, 
            string key,
            Rules baseEntity) : base(parentViewModel, baseEntity)
        {
            DownloadService = downloadService;
            LangService = langService;
            ToastNotif = toastNotif;
            Key = key;
            Rev = baseEntity.Rev;

            Init();
        }

        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;

                // Compares the key against each enum name in turn; a key matching none of the four
                // leaves _rulesType as it was. NameString is raised because its text follows
                // _rulesType.
                if (value == RulesType.ipo.ToString())
                {
                    _rulesType = (int) PdfContainer.RulesType.ipo;
                }
                if (value == RulesType.agility.ToString())
                {
                    _rulesType = (int) PdfContainer.RulesType.agility;
                }
                if (value == RulesType.mondioring.ToString())
                {
                    _rulesType = (int) PdfContainer.RulesType.mondioring;
                }
                if (value == RulesType.obedience.ToString())
                {
                    _rulesType = (int) PdfContainer.RulesType.obedience;
                }

                RaisePropertyChanged(() => NameString);
            }
        }
        public string Rev { get; set; }
        public IEnumerable<InAppBillingPurchase> Description { get; set; }
        public string ImageUrl
        {
            get { return BaseEntity.Pic; }
        }
        public string DescriptionImageUrl
        {
            get { return BaseEntity.DescriptionPic; }
        }
        /// <summary>
        /// Also announces ActionButtonCommand as changed, so bindings refresh the button whenever a
        /// download or update sets the path.
        /// </summary>
        public string Directory
        {
            get { return _directory; }
            set
            {
                _directory = value;
                RaisePropertyChanged(() => Directory);
                RaisePropertyChanged(() => ActionButtonCommand);
            }
        }
        public bool DataExistsInSettings
        {
            get { return _dataExistsInSettings; }
            set
            {
                _dataExistsInSettings = value;
                RaisePropertyChanged(() => DataExistsInSettings);
            }
        }
        public bool DataExistsInDirectory
        {
            get { return _dataExistsInDirectory; }
            set
            {
                _dataExistsInDirectory = value;
                RaisePropertyChanged(() => DataExistsInDirectory);
            }
        }
        public bool HigherRevIsAvailable
        {
            get { return _higherRevIsAvailable; }
            set
            {
                _higherRevIsAvailable = value;
                RaisePropertyChanged(() => HigherRevIsAvailable);
            }
        }
        /// <summary>
        /// Looks up the localized name under PdfOverviewViewModel's section, using the enum name as
        /// key; any other int gives an empty string.
        /// </summary>
        public string NameString
        {
            get
            {
                switch (_rulesType)
                {
                    case (int)PdfContainer.RulesType.ipo:
                        return LangService.GetText(RulesType.ipo.ToString(), typeof(PdfOverviewViewModel).Name, "Quatetro");
                    case (int)PdfContainer.RulesType.agility:
                        return LangService.GetText(RulesType.agility.ToString(), typeof(PdfOverviewViewModel).Name, "Quatetro");
                    case (int)PdfContainer.RulesType.mondioring:
                        return LangService.GetText(RulesType.mondioring.ToString(), typeof(PdfOverviewViewModel).Name, "Quatetro");
                    case (int)PdfContainer.RulesType.obedience:
                        return LangService.GetText(RulesType.obedience.ToString(), typeof(PdfOverviewViewModel).Name, "Quatetro");
					default:
						return "";
                }
            }
        }
        /// <summary>
        /// Returns "Version " plus the text before the first hyphen of Rev, e.g. Rev "12-4-1" gives
        /// "Version 12". A Rev without hyphens is used whole, and a null or empty Rev gives an
        /// empty string.
        /// </summary>
        public string RevisionString
        {
            get
            {
				if (!string.IsNullOrEmpty(Rev))
				{
					string[] parts = Rev.Split('-');
					if (parts != null && parts.Length >= 1)
					{
						return "Version " + parts[0];
					}
					return "";
				}
				return "";
            }
        }
        public string DetailString
        {
            get
            {
                return LangService.GetText("lbl_detail", typeof(PdfOverviewViewModel).Name, "Quatetro");
            }
        }
        public string ActionButtonTitle
        {
            get { return _actionButtonTitle; }
            set
            {
                _actionButtonTitle = value;
                RaisePropertyChanged(() => ActionButtonTitle);
            }
        }
        public bool ActivityIndicatorProgress
        {
            get { return _activityIndicatorProgress;}
            set
            {
                _activityIndicatorProgress = value;
                RaisePropertyChanged(() => ActivityIndicatorProgress);
            }
        }
        public IDownloadService DownloadService { get; set; }
        public ILangService LangService { get; set; }
        public IToastNotificator ToastNotif { get; set; }
        public Action<PdfContainer> BuyAction { get; set; }
        public Action<PdfContainer> RegisterAction { get; set; }
        public Action<PdfContainer> DescriptionAction { get; set; }
        public ICommand ActionButtonCommand
        {
            get { return _actionButtonCommand; }
            set
            {
                _actionButtonCommand = value;
                RaisePropertyChanged(() => ActionButtonCommand);
            }
        }
        /// <summary>
        /// Each read creates a new command that runs the same update flow as the update button.
        /// </summary>
        public ICommand UpdateItemCommand
        {
            get { return new MvxCommand(()=> UpdateIt()); }
        }
        public ICommand HelpItemCommand
        {
            get { return new MvxCommand(() => GetDescription()); }
        }

        /// <summary>
        /// Runs again after a finished download and whenever the parent saves or clears this key's
        /// settings, so it first clears a busy indicator left on by DownloadFile, UpdateFile or
        /// GetDescription. The revision check runs only when both the settings entry and the file
        /// exist; otherwise HigherRevIsAvailable keeps its last value and the button is set
        /// synchronously. When the check runs, the button is chosen only after DateCompare
        /// finishes, because async void returns to the caller at the await.
        /// </summary>
        public async void Init()
        {
            if (ActivityIndicatorProgress)
            {
                ActivityIndicatorProgress = false;
            }
            DataExistsInSettings = ExistsDataInSettings();
            DataExistsInDirectory = ExistsFileInDirectory();

            if (DataExistsInSettings && DataExistsInDirectory)
            {
                HigherRevIsAvailable = await DateCompare(Rev);
            }

            SetCommandAndBtnTitle();
        }
        /// <summary>
        /// True when this key's Settings entry holds either a purchase token or a revision; one of
        /// the two is enough. A key outside the four gives false, which leads to the buy button.
        /// </summary>
        private bool ExistsDataInSettings()
        {
            if (Key == RulesType.ipo.ToString())
            {
                if (!string.IsNullOrEmpty(Settings.ipoPurchaseToken) || !string.IsNullOrEmpty(Settings.ipoRev))
                {
                    return true;
                }
                return false;
            }
            if (Key == RulesType.agility.ToString())
            {
                if (!string.IsNullOrEmpty(Settings.agilityPurchaseToken) || !string.IsNullOrEmpty(Settings.agilityRev))
                {
                    return true;
                }
                return false;
            }
            if (Key == RulesType.mondioring.ToString())
            {
                if (!string.IsNullOrEmpty(Settings.mondioringPurchaseToken) || !string.IsNullOrEmpty(Settings.mondioringRev))
                {
                    return true;
                }
                return false;
            }
            if (Key == RulesType.obedience.ToString())
            {
                if (!string.IsNullOrEmpty(Settings.obediencePurchaseToken) || !string.IsNullOrEmpty(Settings.obedienceRev))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// When the download service reports the file, Directory is pointed at the name built from
        /// Key and Rev before Init records the result.
        /// </summary>
        private bool ExistsFileInDirectory()
        {
            bool isExisting = DownloadService.FileExists(this);
            if(isExisting)
            {
                Directory = DownloadService.CombineFileName(Key, Rev);
                DataExistsInDirectory = true;
            }
            return isExisting;
        }
        /// <summary>
        /// Settings entry and file present with a newer revision gives update; both present
        /// otherwise gives open. A settings entry without the file gives download, and no settings
        /// entry gives buy even if a file is on disk. Each branch assigns a new command, so the
        /// setter notifies bindings.
        /// </summary>
        private void SetCommandAndBtnTitle()
        {
            if (DataExistsInSettings && DataExistsInDirectory)
            {
                if(HigherRevIsAvailable)
                {
                    ActionButtonTitle = LangService.GetText("btn_update", typeof(PdfOverviewViewModel).Name, "Quatetro");
                    ActionButtonCommand = new MvxCommand(() => UpdateIt());
                }
                else
                {
                    ActionButtonTitle = LangService.GetText("btn_open", typeof(PdfOverviewViewModel).Name, "Quatetro");
                    ActionButtonCommand = new MvxCommand(() => ShowIt());
                }
            }
            else if (DataExistsInSettings && !DataExistsInDirectory)
            {
                ActionButtonTitle = LangService.GetText("btn_download", typeof(PdfOverviewViewModel).Name, "Quatetro");
                ActionButtonCommand = new MvxCommand(() => DownloadIt());
            }
            else
            {
                ActionButtonTitle = LangService.GetText("btn_buy", typeof(PdfOverviewViewModel).Name, "Quatetro");
                ActionButtonCommand = new MvxCommand(() => BuyIt());
            }
        }
        private void BuyIt()
        {
            // Does nothing while the parent has not set BuyAction.
            BuyAction?.Invoke(this);
        }
        private void DownloadIt()
        {
            DownloadFile();
        }
        private void UpdateIt()
        {
            UpdateFile();
        }
        public void ShowIt()
        {
            ParentViewModel.ShowPdf(Directory);
        }
        /// <summary>
        /// Turns the indicator on before handing off; ShowDescription turns it off once the parent
        /// has started navigation.
        /// </summary>
        private void GetDescription()
        {
            ActivityIndicatorProgress = true;
            DescriptionAction?.Invoke(this);
        }
        public void ShowDescription(InAppBillingProduct description)
        {
            ParentViewModel.ShowDescription(this, description, DescriptionImageUrl);
            ActivityIndicatorProgress = false;
        }
        /// <summary>
        /// With more than one container in the parent list, only the state is refreshed; with
        /// exactly one, the PDF opens straight away. ShowIt sees the new path because
        /// ExistsFileInDirectory sets Directory in the synchronous part of Init, before its first
        /// await. An empty list does nothing.
        /// </summary>
        public void DownloadComplete()
        {
            if (ParentViewModel.Container.Count > 1)
            {
                Init();
            }
            else if (ParentViewModel.Container.Count == 1)
            {
                Init();
                ShowIt();
            }
        }
        /// <summary>
        /// Runs on a worker thread and reads BaseEntity.Rev and the given rev as three
        /// hyphen-separated numbers: year, month, day. A value with any other number of parts stays
        /// at DateTime.MinValue. Returns true only when the entity's date is later, e.g. "5-3-1"
        /// against "5-2-1" gives true; equal or earlier gives false. int.Parse throws on a
        /// non-numeric part, and the DateTime constructor throws on an out-of-range day or month.
        /// </summary>
        private System.Threading.Tasks.Task<bool> DateCompare(string rev)
        {
            return System.Threading.Tasks.Task.Run<bool>(()=>
            {
                string[] revParts = null;
                DateTime settingsRev = default(DateTime);
                DateTime apiRev = default(DateTime);

                revParts = BaseEntity.Rev.Split('-');
                if (revParts.Length == 3)
                {
                    apiRev = new DateTime(int.Parse(revParts[0]), int.Parse(revParts[1]), int.Parse(revParts[2]));
                }

                revParts = rev.Split('-');
                if (revParts.Length == 3)
                {
                    settingsRev = new DateTime(int.Parse(revParts[0]), int.Parse(revParts[1]), int.Parse(revParts[2]));
                }

                int result = apiRev.CompareTo(settingsRev);
                if (result < 0)
                {
                    return false;
                }
                else if (result == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            });
        }
        /// <summary>
        /// Registers the container through RegisterAction and with the download service before
        /// awaiting the download. On any exception a toast is shown and the indicator cleared; on
        /// success the indicator stays on here until Init clears it. Directory receives the
        /// returned path, or an empty string after a failure.
        /// </summary>
        public async void DownloadFile()
        {
            ActivityIndicatorProgress = true;
            RegisterAction?.Invoke(this);
            string directory = string.Empty;
            try
            {
                DownloadService.SetPdfContainer(this);
                directory = await DownloadService.DownloadFile(this);
            }
            catch (Exception)
            {
                string title = LangService.GetText("err_download_title", typeof(PdfOverviewViewModel).Name, "Quatetro");
                string message = LangService.GetText("err_download_message", typeof(PdfOverviewViewModel).Name, "Quatetro");
                await ToastNotif.Notify(new Plugin.Toasts.NotificationOptions
                {
                    Title = title,
                    Description = message
                });
                ActivityIndicatorProgress = false;
            }
            Directory = directory;
        }
        /// <summary>
        /// Same flow as DownloadFile, but through the service's UpdateFile, with update-specific
        /// error texts and without RegisterAction.
        /// </summary>
        private async void UpdateFile()
        {
            ActivityIndicatorProgress = true;
            string directory = string.Empty;
            try
            {
                DownloadService.SetPdfContainer(this);
                directory = await DownloadService.UpdateFile(this);
            }
            catch (Exception)
            {
                string title = LangService.GetText("err_update_title", typeof(PdfOverviewViewModel).Name, "Quatetro");
                string message = LangService.GetText("err_update_message", typeof(PdfOverviewViewModel).Name, "Quatetro");
                await ToastNotif.Notify(new Plugin.Toasts.NotificationOptions
                {
                    Title = title,
                    Description = message
                });
                ActivityIndicatorProgress = false;
            }
            Directory = directory;
        }
        /// <summary>
        /// Hands the billing result to the parent, which saves or clears this key's Settings entry
        /// and shows a toast.
        /// </summary>
        public void PurchaseComplete(InAppBillingPurchase purchase)
        {
            ParentViewModel.EvaluatePurchaseState(this, purchase);
        }

        /// <summary>
        /// The enum names double as keys: Key is compared with them, NameString uses them as text
        /// keys, and the parent searches for them inside product IDs.
        /// </summary>
        public enum RulesType
        {
            ipo,
            agility,
            mondioring,
            obedience
        }
    }
}
