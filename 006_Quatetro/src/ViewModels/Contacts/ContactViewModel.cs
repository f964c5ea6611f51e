using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo.Services.Network;
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Services.Network.Contact;
using Quatetro.Services.Network.News;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.ContactWizard;
using Quatetro.ViewModels.Members;
using Quatetro.ViewModels.Messages;
using Quatetro.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;

namespace Quatetro.ViewModels.Contacts {
    #region ViewModels
    /// <summary>
    /// Shows two groups, birthdays and pending contact requests, each loaded by its own refresh
    /// job.
    /// </summary>
    public class ContactEventViewModel : ContactContainerViewModel {

        // DataServices
        IContactRequestDataService m_ContactRequestDataService;
        IBirthdayDataService m_BirthdayDataService;
        protected IBadgeNotificationService m_BadgeService;


        #region ProcessingJob

        public ProcessingJobRefresh ProcessJob_RequestContacts { get; set; }
        public ProcessingJobRefresh ProcessJob_BirthdayContacts { get; set; }

        /// <summary>
        /// Guards the rebuild of Groups from the two loaded lists.
        /// </summary>
        object m_ContactLists_Lock = new object();

        Area_Visibility m_Requests_Visibility = new Area_Visibility (false);
        public Area_Visibility Requests_Visibility {
            get { return m_Requests_Visibility; }
            set {
                m_Requests_Visibility = value;
                RaisePropertyChanged(() => Requests_Visibility);
            }
        }

        Area_Visibility m_Birthdays_Visibility = new Area_Visibility (false);
        public Area_Visibility Birthdays_Visibility {
            get { return m_Birthdays_Visibility; }
            set {
                m_Birthdays_Visibility = value;
                RaisePropertyChanged(() => Birthdays_Visibility);
            }
        }

        public List<ContactGroup> Groups { get; set; }

        List<ContactContainer> m_ContactRequests = new List<ContactContainer>();
        public List<ContactContainer> ContactRequests {
            get => m_ContactRequests;
            set {
                m_ContactRequests = value;
                RaisePropertyChanged(() => ContactRequests);
            }
        }

        List<ContactContainer> m_BirthdayList = new List<ContactContainer>();
        public List<ContactContainer> BirthdayList {
            get => m_BirthdayList;
            set {
                m_BirthdayList = value;
                RaisePropertyChanged(() => BirthdayList);
            }
        }

        #endregion

        #region LoadData

        public ContactEventViewModel (
            IContactRequestDataService ContactRequest_DS,
            IBirthdayDataService Birthday_DS,
            IBadgeNotificationService BadgeService) {

            m_ContactRequestDataService = ContactRequest_DS;
            m_BirthdayDataService = Birthday_DS;
            m_BadgeService = BadgeService;

            ProcessJob_RequestContacts = new ProcessingJobRefresh(this, this);
            // Both sub-jobs are registered under the base ProcessJob as their parent.
            ProcessJob_RequestContacts.RegisterParentJob(ProcessJob);

            ProcessJob_BirthdayContacts = new ProcessingJobRefresh(this, this);
            ProcessJob_BirthdayContacts.RegisterParentJob(ProcessJob);
        }

        public override void LoadData(bool IgnoreCache) {
            base.LoadData(IgnoreCache);
        }

        public override async Task LoadDataAsync(bool IgnoreCache) {
            // The placeholder groups must exist first, because both loaders write IsLoading
            // through Groups[0] and Groups[1].
            BuildEmptyContactGroups();
            // On a forced refresh, locally stored contact requests are removed from the repository
            // before they are fetched again.
            if (IgnoreCache)
                foreach (var contact in m_ContactRequestDataService.Repository.FindAll(c => c.ContactType == Contact.ContactTypes.ContactRequest))
                    m_ContactRequestDataService.Repository.Delete(contact);
            // Birthdays load before requests, one after the other. The badge is notified only
            // after both loads, and the real groups are built last.
            await LoadBirthdaysAsync(IgnoreCache);
            await LoadRequestsAsync(IgnoreCache);
            await m_BadgeService.Notify();
            BuildContactGroups();
        }

        public void BuildContactGroups() {
            lock (m_ContactLists_Lock) {
                // Index 0 is birthdays and index 1 is requests. This must match
                // BuildEmptyContactGroups and the indexes used by the loaders.
                Groups = new List<ContactGroup>() {
                    new ContactGroup(TextSource.GetText("Header_Birthdays"), BirthdayList),
                    new ContactGroup(TextSource.GetText("Header_Request"), ContactRequests),
                };
                RaisePropertyChanged(() => Groups);
            }
        }

        public void BuildEmptyContactGroups() {
            // These groups have empty lists, so the headers show a count of 0 while loading.
            Groups = new List<ContactGroup>() {
                new ContactGroup(TextSource.GetText("Header_Birthdays"), new List<ContactContainer>()),
                new ContactGroup(TextSource.GetText("Header_Request"), new List<ContactContainer>()),
            };
            RaisePropertyChanged(() => Groups);
        }

        public async Task LoadBirthdaysAsync(bool IgnoreCache) {
            await ProcessJob_BirthdayContacts.InvokeLoadingBlock_Waitable(
                IgnoreCache ? ProcessingJob.LoadingType.Force : ProcessingJob.LoadingType.Normal,
                async () => {
                    try {
                        m_Birthdays_Visibility.UpdateStatus(true, true);
                        // The flag is not reset here. BuildContactGroups replaces this group with
                        // a new one whose IsLoading starts false.
                        Groups[0].IsLoading = true;
                        List<Birthday> temp = await m_BirthdayDataService.GetCollection(IgnoreCache);
                        // Each birthday becomes a new Contact built from its creator's remote ID,
                        // name, account type and thumbnail. SelectContact and SendMessage use that
                        // ID.
                        BirthdayList = temp.Select(contact => {
                            return new ContactContainer(this, new Contact() {
                                ID = contact.Creator.Remote_ID,
                                Name = contact.Creator.Name,
                                AccountType = contact.Creator.AccountType,
                                Thumbnail = contact.Creator.Thumbnail
                            });
                        }).ToList();
                        m_Birthdays_Visibility.UpdateStatus(false, false);
                    } finally {
                        // Runs after success and after a failed fetch alike.
                        m_Birthdays_Visibility.CollapseSection();
                    }
                }
            );
        }

        public async Task LoadRequestsAsync(bool IgnoreCache) {
            await ProcessJob_RequestContacts.InvokeLoadingBlock_Waitable(
                IgnoreCache ? ProcessingJob.LoadingType.Force : ProcessingJob.LoadingType.Normal,
                async () => {
                    try {
                        m_Requests_Visibility.UpdateStatus(true, true);
                        Groups[1].IsLoading = true;
                        var temp = await m_ContactRequestDataService.GetCollection(IgnoreCache);
                        ContactRequests = WrapContacts(temp);
                        m_Requests_Visibility.UpdateStatus(false, false);
                    } finally {
                        m_Requests_Visibility.CollapseSection();
                    }
                }
            );
        }
        #endregion

        #region Functions
        List<ContactContainer> WrapContacts (List<Contact> NewContacts) {
            // Each container gets this view model as its parent, so its commands route back here.
            return NewContacts.Select(contact => new ContactContainer(this, contact)).ToList();
        }
        #endregion

        #region Events
        internal override async void SelectContact(Contact contact) {
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter {
                Member_ID = contact.ID
            });
        }

        internal override void DeleteContact(Contact contact) {
            // Exceptions other than the two caught ones skip the reload below.
            ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Force, async () => {
                try {
                    await m_ContactRequestDataService.DeleteRequest(contact.ID);
                } catch (Echo.Exceptions.ServerErrorException ex) when (ex.IsServerError) {
                    // The server rejected the call, so the local copy of the request is dropped
                    // anyway. Find returns null when it is already gone.
                    var request = m_ContactRequestDataService.Repository.Find(contact.ID);
                    if (request != null)
                        m_ContactRequestDataService.Repository.Delete(request);

                    // Only the decline-failed code gets its own exception; every other server
                    // error is reported as user not found.
                    if (ex.ServerError.ErrorNumber == (int)CommonApiErrors.ContactDeclineFailed)
                        OnError(new ContactDeclineFailedException(GlobalTextSource.GetText("exception_contact_decline_failed"), ex));
                    else
                        OnError(new UserNotFoundException(GlobalTextSource.GetText("exception_not_found"), ex));

                } catch (NullReferenceException ex) {
                        // The message records which of the two references was null.
                        OnError(new Exception (string.Format("contact == null?: {0}, dataService == null?: {1}", contact == null, m_ContactRequestDataService == null), ex));
                }
                // The lists are reloaded with the cache ignored, after success and after a handled
                // error alike.
                await LoadDataAsync(true);
            });
        }

        internal override void AddContact(Contact contact) {
            ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Force, async () => {
                try {
                    await m_ContactRequestDataService.AcceptRequest(contact.ID);
                    // This is published only when the accept succeeded, so ContactListViewModel
                    // can pick up the new contact.
                    Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RefreshRequest(this, typeof(ContactListViewModel)));
                } catch (Echo.Exceptions.ServerErrorException ex) when (ex.IsServerError) {
                    // The server rejected the call, so the local copy of the request is dropped
                    // anyway.
                    var request = m_ContactRequestDataService.Repository.Find(contact.ID);
                    if (request != null)
                        m_ContactRequestDataService.Repository.Delete(request);

                    // Only the accept-failed code gets its own exception; every other server error
                    // is reported as user not found.
                    if (ex.ServerError.ErrorNumber == (int)CommonApiErrors.ContactAcceptFailed)
                        OnError(new ContactAcceptFailedException(GlobalTextSource.GetText("exception_contact_accept_failed"), ex));
                    else
                        OnError(new UserNotFoundException(GlobalTextSource.GetText("exception_not_found"), ex));

                } catch (NullReferenceException ex) {
                    OnError(new Exception(string.Format("contact == null?: {0}, dataService == null?: {1}", contact == null, m_ContactRequestDataService == null), ex));
                }
                await LoadDataAsync(true);
            });
        }

        internal async override void SendMessage(Contact contact) {
            await NavigationService.Navigate<MessageWriteViewModel, MessageWriteViewModel.InitParameter>(new MessageWriteViewModel.InitParameter {
                Member_ID = contact.ID,
                Member_Name = contact.Name,
                Reply_Type = MessageWriteViewModel.ReplyType.NormalMessage
            });
        }
        #endregion

        #region Classes
        /// <summary>
        /// A titled group that enumerates its ContactList, so a grouped list can bind to it
        /// directly.
        /// </summary>
        public class ContactGroup : MvxNotifyPropertyChanged, System.Collections.Generic.IEnumerable<ContactContainer> {

            #region Properties
            List<ContactContainer> m_ContactList;
            public List<ContactContainer> ContactList {
                get { return m_ContactList; }
                set {
                    m_ContactList = value;
                    RaisePropertyChanged(() => ContactList);
                    // Count derives from ContactList and Total, so both setters raise it.
                    RaisePropertyChanged(() => Count);
                }
            }

            string m_Title;
            public string Title {
                get { return m_Title; }
                set {
                    m_Title = value;
                    RaisePropertyChanged(() => Title);
                }
            }

            int m_Total;
            public int Total {
                get { return m_Total; }
                set {
                    m_Total = value;
                    RaisePropertyChanged(() => Total);
                    RaisePropertyChanged(() => Count);
                }
            }

            public string Count {
                get {
                    var subCount = ContactList.Count.ToString();
                    // For example, 3 contacts with Total 10 show "3/10", and with Total 0 they
                    // show "3". Both builders in this view model leave Total at 0.
                    return Total > 0 ? string.Format("{0}/{1}", subCount, Total) : subCount;
                }
            }

            bool m_IsLoading = false;
            public bool IsLoading {
                get { return m_IsLoading; }
                set {
                    m_IsLoading = value;
                    RaisePropertyChanged(() => IsLoading);
                }
            }
            #endregion

            #region Constructor
            public ContactGroup(string GroupTitle, List<ContactContainer> SubList, int Total = 0) {
                Title = GroupTitle;
                ContactList = SubList;
                // The parameter shadows the property, hence this.Total.
                this.Total = Total;
            }
            #endregion

            #region IEnumerable
            public System.Collections.Generic.IEnumerator<ContactContainer> GetEnumerator() {
                return ContactList.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Lists normal contacts from the repository, sorted by name.
    /// </summary>
    public class ContactListViewModel : ContactContainerViewModel {

        #region DataServices
        INormalContactDataService m_ContactDataService;
        #endregion

        #region ProcessingJob
        /// <summary>
        /// Number of contacts requested per chunk during a full import.
        /// </summary>
        const int CONTACT_CHUNK_SIZE = 100;

        List<ContactContainer> m_ContactList;
        public List<ContactContainer> ContactList {
            get {return m_ContactList;}
            set {
                m_ContactList = value;
                RaisePropertyChanged(() => ContactList);
            }
        }

        float m_Progress = 0;
        public float Progress {
            get { return m_Progress; }
            set {
                m_Progress = value;
                RaisePropertyChanged(() => Progress);
            }
        }

        bool m_InProgress;
        public bool InProgress {
            get { return m_InProgress; }
            set {
                m_InProgress = value;
                RaisePropertyChanged(() => InProgress);
            }
        }

        bool m_HasContacts = false;
        public bool HasContacts {
            get { return m_HasContacts; }
            set { m_HasContacts = value;
                RaisePropertyChanged(() => HasContacts);
            }
        }

        #endregion

        #region LoadData
        public ContactListViewModel(INormalContactDataService contactDataService) {
            m_ContactDataService = contactDataService;
        }

        public async override Task LoadDataAsync(bool IgnoreCache) {
            // On a forced refresh, GetDiff runs before the repository is read.
            if (IgnoreCache)
                await m_ContactDataService.GetDiff();

            var temp = m_ContactDataService.Repository.FindAll(x => x.ContactType == Contact.ContactTypes.NormalContact).OrderBy(x => x.Name).ToList();
            // A full chunked import runs when contacts were never imported or the repository holds
            // no normal contacts. An empty contact list therefore triggers it on every load.
            if (!Settings.HasImportedContacts || !temp.Any()) {
                InProgress = true;
                try {
                    await m_ContactDataService.GetAllChunked(true, CONTACT_CHUNK_SIZE, progress => {
                        // The progress callback is marshalled to the main thread, because Progress
                        // raises a change for bound UI.
                        InvokeOnMainThread(() => {
                            Progress = progress;
                        }, true);
                    });
                } finally {
                    // Reset in finally so the progress state clears even when the import fails.
                    Progress = 0;
                    InProgress = false;
                }
                // Re-read so the list shows what the import stored.
                temp = m_ContactDataService.Repository.FindAll(x => x.ContactType == Contact.ContactTypes.NormalContact).OrderBy(x => x.Name).ToList();
            }
            // An empty list leaves HasContacts false.
            HasContacts = temp.Any();
            ContactList = WrapContacts(temp);
        }

        List<ContactContainer> WrapContacts (List<Contact> contacts) {
            return contacts.Select(contact => new ContactContainer(this, contact)).ToList();
        }
        #endregion

        #region Functions
        internal async void ShowContactWizard() {
            await NavigationService.Navigate<ContactWizardSearchViewModel>();
        }
        #endregion

        #region Events
        internal async override void SelectContact(Contact contact) {
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter {
                Member_ID = contact.ID
            });
        }

        internal async override void SendMessage(Contact contact) {
            await NavigationService.Navigate<MessageWriteViewModel, MessageWriteViewModel.InitParameter>(new MessageWriteViewModel.InitParameter {
                Member_ID = contact.ID,
                Member_Name = contact.Name,
                Reply_Type = MessageWriteViewModel.ReplyType.NormalMessage
            });
        }

        internal override void DeleteContact(Contact contact) {}

        internal override void AddContact(Contact contact) {}
        #endregion

        #region Commands
        public ICommand ShowContactWizardCommand => new MvxCommand (ShowContactWizard);
        #endregion
    }

    public class ContactViewModel : BaseViewModel {

        public ContactViewModel() {
        }
    }
    #endregion
}
