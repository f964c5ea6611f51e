/*
 * Shows one member's profile. Prepare stores a member ID, and LoadDataAsync fetches that member.
 * It then builds the profile and personal info rows, loads the member's animals and, when the
 * current user is premium or higher, the first page of the member's albums. Each section has an
 * Area_Visibility object: it is switched to a loading state when a load starts, given an
 * empty-or-not verdict once its data is known, and released from loading in a finally block. Album
 * paging runs through AlbumLoading_ProcessJob, whose page Limit comes from display size and
 * orientation, and further pages are appended by LoadMoreAlbums. Contact actions call a contact
 * service and then reload with the cache bypassed, so that the relationship flags are raised
 * again. Server errors with known numbers are rewrapped as specific exceptions in OnError.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo.Exceptions;
using Enigma.Helpers;
using Joker.Job;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services.Network.Animal;
using Quatetro.Services.Network.Album;
using Quatetro.Services.Network.Contact;
using Quatetro.Services.Network.Member;
using Quatetro.Services.Workflow;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Messages;
using Quatetro.ViewModels.Results;
using static Quatetro.Utils.ImageDimension;
using static Quatetro.Domains.Member;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Contacts;
using Quatetro.ViewModels.Favorites;

namespace Quatetro.ViewModels.Members

{
    /// <summary>
    /// Implements IMvxViewModel&lt;InitParameter&gt;, so navigation to this view model hands over
    /// the member ID through Prepare before LoadDataAsync runs.
    /// </summary>
    public class MemberViewModel : BaseJobPaginatedViewModel, IMvxViewModel<MemberViewModel.InitParameter>
    {
        #region Service References

        /// <summary>
        /// Fetches the member by ID. Its ImageDim is set right before each Get, so the returned
        /// images use the 400x300 dimension.
        /// </summary>
        protected readonly IMemberDataService m_DataService;
        protected readonly IGlobalWorkflowService m_WorkflowService;

        #endregion

        #region Parameter

        /// <summary>
        /// Carries only the member ID. Prepare treats 0 as "no ID supplied".
        /// </summary>
        public class InitParameter : IInitParameter
        {
            public int Member_ID { get; set; }
        }

        /// <summary>
        /// Kept across reloads. LoadDataAsync passes it to the data service, and ShowResultView
        /// passes it as Source_ID.
        /// </summary>
        protected int m_Member_ID;

        #endregion

        #region Local Properties
        /// <summary>
        /// The setters of the five section visibility properties raise no change notification, so
        /// LoadDataAsync changes the existing instances through UpdateStatus and never replaces
        /// them.
        /// </summary>
        private Area_Visibility m_ProfileInfo_Visibility = new Area_Visibility();
        public Area_Visibility ProfileInfo_Visibility
        {
            get
            {
                return m_ProfileInfo_Visibility;
            }

            set
            {
                m_ProfileInfo_Visibility = value;
            }
        }

        private Area_Visibility m_PersonalInfo_Visibility = new Area_Visibility();
        public Area_Visibility PersonalInfo_Visibility
        {
            get
            {
                return m_PersonalInfo_Visibility;
            }

            set
            {
                m_PersonalInfo_Visibility = value;
            }
        }

        private Area_Visibility m_Animals_Visibility = new Area_Visibility();
        public Area_Visibility Animals_Visibility
        {
            get
            {
                return m_Animals_Visibility;
            }

            set
            {
                m_Animals_Visibility = value;
            }
        }

        private Area_Visibility m_Albums_Visibility = new Area_Visibility();
        public Area_Visibility Albums_Visibility
        {
            get
            {
                return m_Albums_Visibility;
            }

            set
            {
                m_Albums_Visibility = value;
            }
        }

        private Area_Visibility m_Results_Visibility = new Area_Visibility();
        public Area_Visibility Results_Visibility
        {
            get
            {
                return m_Results_Visibility;
            }

            set
            {
                m_Results_Visibility = value;
            }
        }

        /// <summary>
        /// Album page size. The constructor sets it to 10; after that UpdateItemCounter overwrites
        /// it with 4, 6, 8 or 10, together with AlbumLoading_ProcessJob.Limit.
        /// </summary>
        public int MaxAlbumItems { get; set; }

        /// <summary>
        /// Stays null before the first load and after Get returns nothing. The relationship and
        /// role flags below all check it for null first.
        /// </summary>
        private Member m_CurrentMember;
        public Member CurrentMember
        {
            get
            {
                return m_CurrentMember;
            }

            set
            {
                m_CurrentMember = value;
                RaisePropertyChanged(() => this.CurrentMember);
            }
        }

        private List<ContentDataItem> m_ProfileInfo;
        public List<ContentDataItem> ProfileInfo
        {
            get
            {
                return m_ProfileInfo;
            }
            set
            {
                m_ProfileInfo = value;
                RaisePropertyChanged(() => ProfileInfo);
            }
        }

        private List<ContentDataItem> m_PersonalInfo;
        public List<ContentDataItem> PersonalInfo
        {
            get
            {
                return m_PersonalInfo;
            }
            set
            {
                m_PersonalInfo = value;
                RaisePropertyChanged(() => PersonalInfo);
            }
        }

        /// <summary>
        /// AddAnimalsAsContainer may extend this list in place with AddRange, which raises no
        /// notification, so LoadDataAsync raises Animals itself afterwards.
        /// </summary>
        private List<AnimalContainer> m_Animals;
        public List<AnimalContainer> Animals
        {
            get
            {
                return m_Animals;
            }
            set
            {
                m_Animals = value;
                RaisePropertyChanged(() => this.Animals);
            }
        }

        /// <summary>
        /// AddAlbumsAsContainer always assigns a new list here, so this setter's notification fires
        /// on every album update.
        /// </summary>
        private List<AlbumContainer> m_Albums;
        public List<AlbumContainer> Albums
        {
            get
            {
                return m_Albums;
            }
            set
            {
                m_Albums = value;
                RaisePropertyChanged(() => Albums);
            }
        }

        /// <summary>
        /// Compares the viewed member's ID with the stored ID of the logged-in user. All the
        /// contact and message flags below are false on one's own profile.
        /// </summary>
        public virtual bool IsMyProfile
        {
            get
            {
                return m_CurrentMember != null && m_CurrentMember.ID == Enigma.Helpers.Settings.UserId;
            }
        }

        /// <summary>
        /// True for a pending request in either direction, whereas Is_Request is true only when the
        /// viewed member sent the request to the current user.
        /// </summary>
        public bool Is_Open_Request
        {
            get
            {
                return m_CurrentMember != null
                    && !IsMyProfile
                    && (m_CurrentMember.Relationship == RelationshipTypes.RequestReceived || m_CurrentMember.Relationship == RelationshipTypes.RequestSent);
            }
        }

        public virtual bool Is_Request
        {
            get
            {
                return m_CurrentMember != null && !IsMyProfile && m_CurrentMember.Relationship == RelationshipTypes.RequestReceived;
            }
        }

        /// <summary>
        /// Allowed only while the relationship is NotConnected or Canceled. A pending request in
        /// either direction blocks a new one.
        /// </summary>
        public virtual bool Can_Send_Contact_Request
        {
            get
            {
                return m_CurrentMember != null
                    && !IsMyProfile
                    && (m_CurrentMember.Relationship == RelationshipTypes.NotConnected || m_CurrentMember.Relationship == RelationshipTypes.Canceled);
            }
        }

        public virtual bool Can_Send_Message
        {
            get
            {
                return m_CurrentMember != null && !IsMyProfile;
            }
        }

        /// <summary>
        /// Depends on the member's InContact flag, not on Relationship.
        /// </summary>
        public virtual bool Can_Delete_Contact
        {
            get
            {
                return m_CurrentMember != null && !IsMyProfile && m_CurrentMember.InContact;
            }
        }

        /// <summary>
        /// Checks the viewed member's own account type. Premium accepts that level or higher, while
        /// IsClassic below demands exactly Classic. The album gate in LoadDataAsync checks the
        /// current user instead.
        /// </summary>
        public bool IsPremium
        {
            get
            {
                return CurrentMember != null && RoleHelper.CheckRole(CurrentMember, AccountTypes.Premium, RoleHelper.Comparison.HigherOrEqual);
            }
        }

        public bool IsClassic
        {
            get
            {
                return CurrentMember != null && RoleHelper.CheckRole(CurrentMember, AccountTypes.Classic, RoleHelper.Comparison.Equal);
            }
        }

        /// <summary>
        /// Paging job for albums only. It is separate from the main ProcessJob, so loading more
        /// albums has its own loading state.
        /// </summary>
        public ProcessingJobPaginated AlbumLoading_ProcessJob { get; set; }

        /// <summary>
        /// Example: with 4 album containers loaded and a Total of 23, the text is "4/23". With a
        /// Total of 0 or less it is just "4". It reads Albums.Count, and AddAlbumsAsContainer
        /// raises this property only after it has assigned Albums.
        /// </summary>
        public string AlbumsHeaderText
        {
            get
            {
                string AlbumsCount = Albums.Count.ToString();

                if (AlbumLoading_ProcessJob.Total <= 0)
                {
                    return AlbumsCount;
                }
                else
                {
                    return string.Format("{0}/{1}"
                        , AlbumsCount
                        , AlbumLoading_ProcessJob.Total);
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each of these expression-bodied commands builds a new MvxCommand every time the property
        /// is read.
        /// </summary>
        public ICommand SelectDataItemCommand => new MvxCommand<ContentDataItem>((ContentDataItem ConDataItem) =>
        {
            ContentDataClickAction(ConDataItem);
        });

        /// <summary>
        /// The container's BaseEntity is the Animal it wraps; only that entity is passed on to
        /// navigation.
        /// </summary>
        public ICommand SelectAnimalCommand => new MvxCommand<AnimalContainer>((AnimalContainer animal) =>
        {
            ShowAnimal(animal.BaseEntity);
        });

        public ICommand SelectAlbumCommand => new MvxCommand<AlbumContainer>((AlbumContainer album) =>
        {
            ShowAlbum(album.BaseEntity);
        });

        public ICommand ShowResultViewCommand => new MvxCommand(() =>
        {
            ShowResultView();
        });

        public ICommand SendMessageCommand => new MvxCommand(SendMessage);

        public ICommand AcceptContactRequestCommand => new MvxCommand(AcceptContactRequest);

        public ICommand DenyContactRequestCommand => new MvxCommand(DenyContactRequest);

        public ICommand SendContactRequestCommand => new MvxCommand(SendContactRequest);

        public ICommand DeleteContactCommand => new MvxCommand(DeleteContact);

        /// <summary>
        /// Goes through LoadMoreAlbums, which may skip the request before any paging job starts.
        /// </summary>
        public ICommand LoadMoreAlbumsCommand => new MvxCommand(LoadMoreAlbums);

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the two services and sets up album paging; no data is fetched until
        /// LoadDataAsync.
        /// </summary>
        public MemberViewModel(
            IMemberDataService DataService
            , IGlobalWorkflowService WorkflowService)
            : base()
        {
            m_DataService = DataService;
            m_WorkflowService = WorkflowService;

            MaxAlbumItems = 10;

            // The job is linked to the view model's main ProcessJob through RegisterParentJob.
            AlbumLoading_ProcessJob = new ProcessingJobPaginated(this, this);
            AlbumLoading_ProcessJob.RegisterParentJob(ProcessJob);
            AlbumLoading_ProcessJob.Limit = MaxAlbumItems; //Init this one as well or binding issues will occur.
        }

        #endregion

        #region Parameter Init

        /// <summary>
        /// An ID of 0 leaves m_Member_ID unchanged, so the instance keeps whatever member ID it
        /// held before.
        /// </summary>
        public void Prepare(InitParameter parameter)
        {
            //Same as on load parameter call.
            //Since the initial view is a master-view and the detail view the a fragment of it, we need to intialize
            //but there will be no load or even a reload of the master-view.

            if (parameter.Member_ID != 0)
            {
                m_Member_ID = parameter.Member_ID;
            }
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Runs the whole profile load in order: flag the sections, size the album page, optionally
        /// drop cached lists, fetch the member, fill each section, then raise the derived flags.
        /// Any exception in these steps goes to OnError, and the finally block always releases the
        /// loading state.
        /// </summary>
        public override async Task LoadDataAsync(bool IgnoreCache)
        {
            try
            {
                // Every section is put into its loading state, with the same second argument as
                // "Collapse if not" below, before anything is fetched.
                m_ProfileInfo_Visibility.UpdateStatus(true, true);
                m_PersonalInfo_Visibility.UpdateStatus(true, true);
                m_Animals_Visibility.UpdateStatus(true, true);
                m_Albums_Visibility.UpdateStatus(true, true);
                m_Results_Visibility.UpdateStatus(true, true);

                // Sets the album page Limit for the current screen before any album page is
                // requested. For an unknown display size or orientation it throws
                // NotImplementedException, which the catch below sends to OnError, so nothing is
                // loaded.
                UpdateItemCounter();

                // A cache-bypassing reload empties the existing containers and resets paging.
                // Otherwise AddAlbumsAsContainer and AddAnimalsAsContainer keep the current
                // entries and only add entities that are not already wrapped.
                if (IgnoreCache)
                {
                    Albums?.Clear();
                    Animals?.Clear();
                    AlbumLoading_ProcessJob.Reset();
                }

                m_DataService.ImageDim = DIM_Types.DIM_400_300;
                CurrentMember = await m_DataService.Get(m_Member_ID, IgnoreCache);
                // Title becomes null when no member was found.
                Title = CurrentMember?.Name;

                //Build & Show Profile and personal information
                if (CurrentMember != null)
                {
                    //Results
                    m_Results_Visibility.UpdateStatus(false, !CurrentMember.HasResults);

                    //Profile Info
                    ProfileInfo = await BuildProfileInfo();
                    // The profile list always holds seven rows, so the section is never marked
                    // empty; CollapseSection is then applied to it.
                    m_ProfileInfo_Visibility.UpdateStatus(false, false);
                    m_ProfileInfo_Visibility.CollapseSection();

                    //Personal Info
                    PersonalInfo = await BuildPersonalInfo();
                    m_PersonalInfo_Visibility.UpdateStatus(false, false);
                    m_PersonalInfo_Visibility.CollapseSection();

                    //Load and show animals.
                    await UserAnimalDataService.LoadAnimals(CurrentMember, IgnoreCache);
                    // Containers are built from CurrentMember.Animals after LoadAnimals has
                    // completed.
                    AddAnimalsAsContainer(CurrentMember.Animals);
                    RaisePropertyChanged(() => this.Animals);

                    // Empty when the member's animal list is null or has no entries.
                    m_Animals_Visibility.UpdateStatus(false
                        , CurrentMember.Animals == null || CurrentMember.Animals.Count == 0);

                    //Load and show albums if user is premium or higher.
                    if (!RoleHelper.CheckRole(AccountTypes.Premium, true)) //Does currentUser has premium or higher?
                    {
                        m_Albums_Visibility.UpdateStatus(false, true); //Collapse if not
                    }
                    else
                    {
                        // This loads only the first page, sized by AlbumLoading_ProcessJob.Limit;
                        // later pages come through LoadMoreAlbums.
                        List<Album> AlbumList = await UserAlbumDataService.LoadAlbums(CurrentMember, AlbumLoading_ProcessJob, IgnoreCache);
                        AddAlbumsAsContainer(AlbumList);
                        RaisePropertyChanged(() => Albums);

                        // Emptiness is judged from CurrentMember.Albums, not from the page that
                        // was just returned.
                        m_Albums_Visibility.UpdateStatus(false
                            , CurrentMember.Albums == null || CurrentMember.Albums.Count == 0);
                    }
                }
                else //Itembrowser select invaild id - the albums should collapse as if friend profile shows but him has no albums.
                {
                    // The lists are set to null so that rows from a previously shown member are
                    // cleared.
                    ProfileInfo = null;
                    PersonalInfo = null;

                    m_ProfileInfo_Visibility.UpdateStatus(false, false);
                    m_PersonalInfo_Visibility.UpdateStatus(false, false);
                    m_Animals_Visibility.UpdateStatus(false, false);
                    m_Albums_Visibility.UpdateStatus(false, false);
                    m_Results_Visibility.UpdateStatus(false, false);
                }

                // These flags are computed getters that raise nothing themselves, so each load,
                // including the reload after any contact action, announces them here.
                RaisePropertyChanged(() => this.Can_Send_Contact_Request);
                RaisePropertyChanged(() => this.Is_Request);
                RaisePropertyChanged(() => this.Is_Open_Request);
                RaisePropertyChanged(() => this.Can_Send_Message);
                RaisePropertyChanged(() => this.Can_Delete_Contact);
                RaisePropertyChanged(() => this.IsPremium);
                RaisePropertyChanged(() => this.IsClassic);
            }
            catch (Exception exception)
            {
                // Goes through this class's OnError override, so known server error numbers are
                // rewrapped.
                OnError(exception);
            }
            finally
            {
                // The one-argument form only ends the loading state. It also runs after an
                // exception or after an empty result.
                m_ProfileInfo_Visibility.UpdateStatus(false);
                m_PersonalInfo_Visibility.UpdateStatus(false);
                m_Animals_Visibility.UpdateStatus(false);
                m_Albums_Visibility.UpdateStatus(false);
                m_Results_Visibility.UpdateStatus(false);
            }
        }

        /// <summary>
        /// Builds seven rows on a thread-pool task from CurrentMember, so it must only be called
        /// with a loaded member, as LoadDataAsync does. The address, phone, homepage and email rows
        /// get click actions, chosen by PlaceClickActionTypes.
        /// </summary>
        private Task<List<ContentDataItem>> BuildProfileInfo()
        {
            return Task.Run(() =>
            {
                return new List<ContentDataItem>
                {
                    new ContentDataItem
                    {
                        // Any GenderType other than male shows the female text.
                        ContentType = ContentDataItem.ContentTypes.Gender
                        , LabelText = TextSource.GetText("lbl_gender")
                        , ValueText = TextSource.GetText(CurrentMember.GenderType == Member.GenderTypes.male ? "gender_value_male" : "gender_value_female")
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Birthday
                        , LabelText = TextSource.GetText("lbl_birthday")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Birthday_Formatted)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Address
                        , LabelText = TextSource.GetText("lbl_address")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Address_Formatted)
                        , ClickActionType = PlaceClickActionTypes(ClickActionTypes.Address, CurrentMember.Address_Formatted)
                        , Action_Value = CurrentMember.Address_AsArray
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.MobilePhone
                        , LabelText = TextSource.GetText("lbl_mobilephone")
                        , ValueText = ValueOrPlaceholder(CurrentMember.MobilePhone)
                        , ClickActionType = PlaceClickActionTypes(ClickActionTypes.Phone, CurrentMember.MobilePhone)
                        , Action_Value = CurrentMember.MobilePhone
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Phone
                        , LabelText = TextSource.GetText("lbl_phone")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Phone)
                        , ClickActionType = PlaceClickActionTypes(ClickActionTypes.Phone, CurrentMember.Phone)
                        , Action_Value = CurrentMember.Phone
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Homepage
                        , LabelText = TextSource.GetText("lbl_homepage")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Homepage)
                        , ClickActionType = PlaceClickActionTypes(ClickActionTypes.Homepage, CurrentMember.Homepage)
                        , Action_Value = CurrentMember.Homepage
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.EMail
                        , LabelText = TextSource.GetText("lbl_email")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Email)
                        , ClickActionType = PlaceClickActionTypes(ClickActionTypes.Email, CurrentMember.Email)
                        , Action_Value = CurrentMember.Email
                    }
                };
            }
            );
        }

        /// <summary>
        /// Builds nine rows. KennelHomepage is the only one with a click action; the others are
        /// display-only.
        /// </summary>
        private Task<List<ContentDataItem>> BuildPersonalInfo()
        {
            return Task.Run(() =>
            {
                return new List<ContentDataItem>
                {
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Quote
                        , LabelText = TextSource.GetText("lbl_quote")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Quote)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Breed
                        , LabelText = TextSource.GetText("lbl_breeds")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Breed)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.KennelHomepage
                        , LabelText = TextSource.GetText("lbl_kennel_homepage")
                        , ValueText = ValueOrPlaceholder(CurrentMember.KennelHomepage)
                        , ClickActionType = PlaceClickActionTypes(ClickActionTypes.Homepage, CurrentMember.KennelHomepage)
                        , Action_Value = CurrentMember.KennelHomepage
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.RaceExperience
                        , LabelText = TextSource.GetText("lbl_race_experience")
                        , ValueText = ValueOrPlaceholder(CurrentMember.RaceExperience)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Club
                        , LabelText = TextSource.GetText("lbl_club")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Club)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Pedigree_Association
                        , LabelText = TextSource.GetText("lbl_association")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Association)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Company
                        , LabelText = TextSource.GetText("lbl_company")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Company)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.Industry
                        , LabelText = TextSource.GetText("lbl_industry")
                        , ValueText = ValueOrPlaceholder(CurrentMember.Industry)
                    },
                    new ContentDataItem
                    {
                        ContentType = ContentDataItem.ContentTypes.TypeOfJob
                        , LabelText = TextSource.GetText("lbl_type_of_job")
                        , ValueText = ValueOrPlaceholder(CurrentMember.TypeOfJob)
                    }
                };
            }
            );
        }

        /// <summary>
        /// A null value becomes the localized text of the placeholder key. Any other value,
        /// including an empty string, goes through PlacePremiumHintString.
        /// </summary>
        private string ValueOrPlaceholder(string item
            , string placeholder = "no_data_available")
        {
            if (item == null)
                return TextSource.GetText(placeholder);

            return PlacePremiumHintString(item);
        }

        /// <summary>
        /// A value containing "---" anywhere is replaced entirely by the premium hint text; any
        /// other value is returned unchanged.
        /// </summary>
        private string PlacePremiumHintString(string item)
        {
            if (item.Contains("---"))
                return TextSource.GetText("lbl_premium_hint");
            else
                return item;
        }

        /// <summary>
        /// The null check comes first, so a missing value gets None even for clickable rows.
        /// Example: Phone with null gives None, "---" gives Premium, and "12345" gives Phone.
        /// </summary>
        private ClickActionTypes PlaceClickActionTypes(ClickActionTypes clickAction, string item)
        {
            if (item == null)
                return ClickActionTypes.None;
            if (item.Contains("---"))
                return ClickActionTypes.Premium;
            else
                return clickAction;
        }

        /// <summary>
        /// Passes only the animal's ID; the animal page loads its own data.
        /// </summary>
        private async void ShowAnimal(Animal animal)
        {
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(
                new AnimalViewModel.InitParameter
                {
                    Animal_ID = animal.ID
                });
        }

        /// <summary>
        /// Virtual, so derived views can change how an album is opened.
        /// </summary>
        protected virtual async void ShowAlbum(Album album)
        {
            await NavigationService.Navigate<AlbumViewModel, AlbumViewModel.InitParameter>(
                new AlbumViewModel.InitParameter
                {
                    Album_ID = album.ID
                });
        }

        /// <summary>
        /// Uses m_Member_ID from Prepare rather than CurrentMember, so it does not depend on the
        /// member having loaded.
        /// </summary>
        private async void ShowResultView()
        {
            await NavigationService.Navigate<ResultViewModel, ResultViewModel.InitParameter>(
                new ResultViewModel.InitParameter
                {
                    Source_ID = this.m_Member_ID,
                    Source = ResultViewModel.ResultSource.Member
                });
        }

        #endregion

        #region Send Message

        /// <summary>
        /// Reads CurrentMember.ID and Name, so it needs a loaded member. Can_Send_Message reports
        /// exactly that condition, excluding one's own profile.
        /// </summary>
        private async void SendMessage()
        {
            await NavigationService.Navigate<MessageWriteViewModel, MessageWriteViewModel.InitParameter>(
                new MessageWriteViewModel.InitParameter
                {
                    Member_ID = CurrentMember.ID,
                    Member_Name = CurrentMember.Name,
                    Reply_Type = MessageWriteViewModel.ReplyType.NormalMessage
                });
        }

        #endregion

        #region Contact Actions

        /// <summary>
        /// Each contact action follows the same pattern: run inside a Processing loading block of
        /// the main ProcessJob, resolve the contact service from the IoC container at call time,
        /// call it with the member ID, then reload with the cache bypassed so Relationship and the
        /// flags are refreshed.
        /// </summary>
        private void AcceptContactRequest()
        {
            ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Processing, async () =>
            {
                await Mvx.IoCProvider.Resolve<IContactRequestDataService>().AcceptRequest(CurrentMember.ID);

                await LoadDataAsync(true);
            });
        }

        /// <summary>
        /// Denying uses DeleteRequest on the request service.
        /// </summary>
        private void DenyContactRequest()
        {
            ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Processing, async () =>
            {
                await Mvx.IoCProvider.Resolve<IContactRequestDataService>().DeleteRequest(CurrentMember.ID);

                await LoadDataAsync(true);
            });
        }

        private void SendContactRequest()
        {
            ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Processing, async () =>
            {
                await Mvx.IoCProvider.Resolve<INormalContactDataService>().SendContactRequest(CurrentMember.ID);

                await LoadDataAsync(true);
            });
        }

        /// <summary>
        /// Unlike the other contact actions, this one also publishes a RefreshRequest naming
        /// ContactListViewModel on the messenger before reloading.
        /// </summary>
        private void DeleteContact()
        {
            ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Processing, async () =>
            {
                await Mvx.IoCProvider.Resolve<INormalContactDataService>().DeleteContact(CurrentMember.ID);
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RefreshRequest(this, typeof(ContactListViewModel)));

                await LoadDataAsync(true);
            });
        }

        /// <summary>
        /// Centralized error handling.
        /// </summary>
        public override void OnError(Exception exception)
        {
            // Only a ServerErrorException that reports IsServerError and carries one of the five
            // listed error numbers is replaced. Every other exception reaches the base handler
            // unchanged.
            if (exception is ServerErrorException)
            {
                var SrvException = exception as ServerErrorException;

                if (SrvException.IsServerError)
                {
                    switch (SrvException.ServerError.ErrorNumber)
                    {
                        // Example: ErrorNumber equal to CommonApiErrors.ContactAcceptFailed
                        // becomes a ContactAcceptFailedException with the text of
                        // "exception_contact_accept_failed", built around the original exception.
                        case (int)CommonApiErrors.ContactAcceptFailed:

                            base.OnError(new ContactAcceptFailedException(
                                this.GlobalTextSource.GetText("exception_contact_accept_failed")
                                , SrvException));

                            break;
                        case (int)CommonApiErrors.ContactDeclineFailed:

                            base.OnError(new ContactDeclineFailedException(
                                this.GlobalTextSource.GetText("exception_contact_decline_failed")
                                , SrvException));

                            break;
                        case (int)CommonApiErrors.ContactAddFailed:

                            base.OnError(new ContactAddFailedException(
                                this.GlobalTextSource.GetText("exception_contact_add_failed")
                                , SrvException));

                            break;
                        case (int)CommonApiErrors.ContactDeleteFailed:

                            base.OnError(new ContactDeleteFailedException(
                                this.GlobalTextSource.GetText("exception_contact_delete_failed")
                                , SrvException));

                            break;
                        case (int)CommonApiErrors.UserNotFound:

                            base.OnError(new UserNotFoundException(
                                this.GlobalTextSource.GetText("exception_user_not_found")
                                , SrvException));

                            break;
                        // Unlisted server error numbers are passed on as they are.
                        default:

                            base.OnError(exception);

                            break;
                    }
                }
                else
                {
                    base.OnError(exception);
                }
            }
            else
            {
                base.OnError(exception);
            }
        }
        #endregion

        /// <summary>
        /// Loads the next album page into the member and appends new containers. It has no catch,
        /// so exceptions go to whoever awaits it, such as the loading block in LoadMoreAlbums. The
        /// finally still ends the loading state.
        /// </summary>
        public async Task LoadMoreAlbumsAsync()
        {
            try
            {
                // The page Limit is recomputed here too, so a rotation since the last page changes
                // the size of the next one.
                m_Albums_Visibility.UpdateStatus(true, false);
                UpdateItemCounter();

                // Returning here still runs the finally block.
                if (!AlbumLoading_ProcessJob.HasMorePages)
                    return;

                List<Album> AlbumList = await UserAlbumDataService.LoadAlbums(CurrentMember, AlbumLoading_ProcessJob, false);
                // Passes the whole CurrentMember.Albums list, not just AlbumList.
                // AddAlbumsAsContainer skips albums that are already wrapped, so only the new page
                // is appended.
                AddAlbumsAsContainer(CurrentMember.Albums);
                m_Albums_Visibility.UpdateStatus(false, false);
            }
            finally
            {
                m_Albums_Visibility.UpdateStatus(false);
            }
        }

        /// <summary>
        /// Stops early when the member reports all albums loaded. Otherwise it runs under the album
        /// job as a RefreshingData block rather than the main ProcessJob.
        /// </summary>
        private void LoadMoreAlbums()
        {
            if (CurrentMember != null && CurrentMember.AllAlbumsLoaded)
                return;

            AlbumLoading_ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.RefreshingData, LoadMoreAlbumsAsync);
        }

        /// <summary>
        /// Copies the current containers into a new list and appends a container for each album not
        /// already wrapped, compared with ==. Assigning the new list then notifies bindings.
        /// Example: Albums wraps A and B, the input is A, B and C, and the result wraps A, B and C.
        /// </summary>
        private void AddAlbumsAsContainer(List<Album> MemberAlbums)
        {
            if (MemberAlbums == null)
                return;
            //Not initalized?
            List<AlbumContainer> AlbumContainerList = (Albums == null) ? new List<AlbumContainer>() : new List<AlbumContainer>(Albums);
            foreach (Album album in MemberAlbums)
            {
                bool item_found = Albums != null &&
                    Albums.Find(ac => ac.BaseEntity == album) != null;

                if (!item_found)
                    AlbumContainerList.Add(new AlbumContainer(this, album));
            }

            Albums = AlbumContainerList;
            
            RaisePropertyChanged(() => Albums);
            RaisePropertyChanged(() => AlbumsHeaderText);
        }

        /// <summary>
        /// Builds containers only for animals not already wrapped. The first time they become the
        /// list; later they are appended in place without notification, which is why LoadDataAsync
        /// raises Animals.
        /// </summary>
        private void AddAnimalsAsContainer(List<Animal> MemberAnimals)
        {
            if (MemberAnimals == null)
                return;

            List<AnimalContainer> AnimalContainerList = new List<AnimalContainer>();
            foreach (Animal animal in MemberAnimals)
            {
                bool item_found = Animals != null &&
                    Animals.Find(ac => ac.BaseEntity == animal) != null;

                if (!item_found)
                    AnimalContainerList.Add(new AnimalContainer(this, animal));
            }

            if (Animals == null)
            {
                Animals = AnimalContainerList;
            }
            else
            {
                Animals.AddRange(AnimalContainerList);
            }
        }

        /// <summary>
        /// Sets the album page size from the screen: phone portrait 4, phone landscape 6, tablet
        /// portrait 8, tablet landscape 10. The chained assignment writes the same value to
        /// MaxAlbumItems and to the job's Limit.
        /// </summary>
        public void UpdateItemCounter()
        {
            switch (App.Display_Size)
            {
                case App.DisplaySize.Phone:
                    switch (App.Display_Orientation)
                    {
                        case App.DisplayOrientation.Portrait:
                            AlbumLoading_ProcessJob.Limit
                                = MaxAlbumItems = 4;
                            return;
                        case App.DisplayOrientation.Landscape:
                            AlbumLoading_ProcessJob.Limit
                                = MaxAlbumItems = 6;
                            return;
                    }
                    break;
                case App.DisplaySize.Tablet:
                    switch (App.Display_Orientation)
                    {
                        case App.DisplayOrientation.Portrait:
                            AlbumLoading_ProcessJob.Limit
                                = MaxAlbumItems = 8;
                            return;
                        case App.DisplayOrientation.Landscape:
                            AlbumLoading_ProcessJob.Limit
                                = MaxAlbumItems = 10;
                            return;
                    }
                    break;
            }
            // Reached for any display size or orientation not listed above. In LoadDataAsync it is
            // caught and sent to OnError; in LoadMoreAlbumsAsync it propagates.
            throw new NotImplementedException("Display property not implemented");
        }
    }
}
