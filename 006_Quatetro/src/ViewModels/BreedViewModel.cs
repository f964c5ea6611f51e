/*
 * Loads one breed record and its father, mother and breeder from data services, and exposes them
 * as bindable properties, label/value lists and commands for a breed detail screen. Prepare
 * chooses the id: the navigation parameter first, then an int handed over through the workflow
 * service by AnimalViewModel or FavoriteBreedsViewModel. LoadDataAsync then fetches the breed,
 * either directly or through a breed-planning record. It builds the breed list, loads each parent
 * and builds its list, and fetches the breeder member to patch rows of the breed list in place.
 * Favorite toggles and parent navigation go through the nested AnimalContainer or the view model's
 * own commands, and each raises the property changes that re-evaluate the derived visibility
 * getters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services.Network.Animal;
using Quatetro.Services.Network.Breed;
using Quatetro.Services.Network.Member;
using Quatetro.Services.Workflow;
using Quatetro.Utils;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Favorites;
using Quatetro.ViewModels.Members;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Quatetro.ViewModels
{
    /// <summary>
    /// View model for one breed; MvvmCross hands the InitParameter to Prepare, and the loading
    /// itself is done in LoadDataAsync, so the id must be prepared before loading.
    /// </summary>
    public class BreedViewModel : BaseJobRefreshViewModel, IMvxViewModel<BreedViewModel.InitParameter>
    {
        /// <summary>
        /// Navigation argument for this screen; a Breed_ID of zero makes Prepare fall back to ids
        /// from the workflow service.
        /// </summary>
        public class InitParameter : IInitParameter
        {
            /// <summary>
            /// Non-zero values win over any workflow item; zero means "not given".
            /// </summary>
            public int Breed_ID { get; set; }
            /// <summary>
            /// Only read when Breed_ID is non-zero; on the workflow fallback paths
            /// m_IsBreedPlanning keeps its default of false.
            /// </summary>
            public bool IsBreedPlanning { get; set; }
            public bool IsBreedPromotion { get; set; }
        }
        /// <summary>
        /// Starts as the fixed address set in the constructor; only the URL property changes it.
        /// </summary>
        private string m_URL;
        /// <summary>
        /// Picks how m_Breed_ID is resolved (through a breed-planning record or directly) and
        /// whether BuildBreedInfo adds the mating and litter rows.
        /// </summary>
        private bool m_IsBreedPlanning;
        /// <summary>
        /// Holds either a breed id or a breed-planning id, depending on m_IsBreedPlanning; stays
        /// zero if Prepare found no source.
        /// </summary>
        private int m_Breed_ID;
        /// <summary>
        /// Set from LoadDataAsync; null when the service returns nothing, which makes every
        /// favorite visibility getter for the breed false.
        /// </summary>
        private Breed m_CurrentBreed;
        /// <summary>
        /// Wraps CurrentFather for binding; replaced with a new instance on every load rather than
        /// updated.
        /// </summary>
        public AnimalContainer m_FatherContainer;
        private Animal m_CurrentFather;
        public AnimalContainer m_MotherContainer;
        private Animal m_CurrentMother;
        /// <summary>
        /// Label/value rows built by BuildBreedInfo and later edited in place by UpdateBreedInfo
        /// and UpdateBreedThumbnail, which index into this list.
        /// </summary>
        private List<ContentDataItem> m_BreedInfo;
        private List<ContentDataItem> m_FatherInfo;
        private List<ContentDataItem> m_MotherInfo;
        protected readonly IAnimalDataService m_AnimalDataService;
        protected readonly IBreedDataService m_BreedDataService;
        protected readonly IBreedPlanningDataService m_BreedPlanningDataService;
        protected readonly IMemberDataService m_MemberDataService;
        protected readonly IGlobalWorkflowService m_WorkflowService;
        /// <summary>
        /// The three area objects are created once here and reused; LoadDataAsync only changes
        /// their status and never replaces them.
        /// </summary>
        private Area_Visibility m_BreedInfo_Visibility = new Area_Visibility();
        private Area_Visibility m_FatherInfo_Visibility = new Area_Visibility();
        private Area_Visibility m_MotherInfo_Visibility = new Area_Visibility();

        /// <summary>
        /// Each bindable setter stores the value and then raises its own change notification, so
        /// bound views refresh on assignment.
        /// </summary>
        public string URL
        {
            get { return m_URL; }
            set
            {
                m_URL = value;
                RaisePropertyChanged(() => URL);
            }
        }
        public Breed CurrentBreed
        {
            get { return m_CurrentBreed; }
            set
            {
                m_CurrentBreed = value;
                RaisePropertyChanged(() => CurrentBreed);
            }
        }
        public AnimalContainer FatherContainer
        {
            get { return m_FatherContainer; }
            set
            {
                m_FatherContainer = value;
                RaisePropertyChanged(() => FatherContainer);
            }
        }
        public Animal CurrentFather
        {
            get { return m_CurrentFather; }
            set
            {
                m_CurrentFather = value;
                RaisePropertyChanged(() => CurrentFather);
            }
        }
        public AnimalContainer MotherContainer
        {
            get { return m_MotherContainer; }
            set
            {
                m_MotherContainer = value;
                RaisePropertyChanged(() => MotherContainer);
            }
        }
        /// <summary>
        /// Unlike CurrentFather, assigning a mother here also replaces MotherContainer with a
        /// container around the new animal, even when the value is null.
        /// </summary>
        public Animal CurrentMother
        {
            get { return m_CurrentMother; }
            set
            {
                m_CurrentMother = value;
                RaisePropertyChanged(() => CurrentMother);
                // The MotherContainer setter already raises its notification, so the next line
                // raises it a second time.
                MotherContainer = new AnimalContainer(this, m_CurrentMother, AnimalContainer.BreedParent.Mother);
                RaisePropertyChanged(() => MotherContainer);
            }
        }

        public List<ContentDataItem> BreedInfo
        {
            get { return m_BreedInfo; }
            set
            {
                m_BreedInfo = value;
                RaisePropertyChanged(() => BreedInfo);
            }
        }
        public List<ContentDataItem> FatherInfo
        {
            get { return m_FatherInfo; }
            set
            {
                m_FatherInfo = value;
                RaisePropertyChanged(() => FatherInfo);
            }
        }
        public List<ContentDataItem> MotherInfo
        {
            get { return m_MotherInfo; }
            set
            {
                m_MotherInfo = value;
                RaisePropertyChanged(() => MotherInfo);
            }
        }

        /// <summary>
        /// The six favorite flags below are computed from the current entities and have no setters,
        /// so code that changes an entity or its IsFavorite must raise them by name to refresh the
        /// view.
        /// </summary>
        public bool Favorites_Enabled_Visible
        {
            // Example: a null CurrentBreed makes both breed flags false, so neither the enable nor
            // the disable button shows; a loaded non-favorite breed makes only this one true.
            get { return CurrentBreed != null && CurrentBreed.IsFavorite == false; }
        }
        public bool Favorites_Disabled_Visible
        {
            get { return CurrentBreed != null && CurrentBreed.IsFavorite == true; }
        }
        public bool Mother_Favorites_Enabled_Visible
        {
            get { return CurrentMother != null && CurrentMother.IsFavorite == false; }
        }
        public bool Mother_Favorites_Disabled_Visible
        {
            get { return CurrentMother != null && CurrentMother.IsFavorite == true; }
        }
        public bool Father_Favorites_Enabled_Visible
        {
            get { return CurrentFather != null && CurrentFather.IsFavorite == false; }
        }
        public bool Father_Favorites_Disabled_Visible
        {
            get { return CurrentFather != null && CurrentFather.IsFavorite == true; }
        }

        /// <summary>
        /// These setters raise no change notification; LoadDataAsync changes the status of the
        /// existing objects instead of assigning new ones.
        /// </summary>
        public Area_Visibility BreedInfo_Visibility
        {
            get { return m_BreedInfo_Visibility; }
            set { m_BreedInfo_Visibility = value; }
        }
        public Area_Visibility FatherInfo_Visibility
        {
            get { return m_FatherInfo_Visibility; }
            set { m_FatherInfo_Visibility = value; }
        }
        public Area_Visibility MotherInfo_Visibility
        {
            get { return m_MotherInfo_Visibility; }
            set { m_MotherInfo_Visibility = value; }
        }

        /// <summary>
        /// Dependencies come in through the constructor; the favorite services are instead resolved
        /// from the IoC container when a toggle runs.
        /// </summary>
        public BreedViewModel(IAnimalDataService AnimalDataService,
                                IBreedDataService BreedDataService,
                                IBreedPlanningDataService BreedPlanningDataService,
                                IMemberDataService MemberDataService,
                                IGlobalWorkflowService WorkflowService)
        {
            m_AnimalDataService = AnimalDataService;
            m_BreedDataService = BreedDataService;
            m_MemberDataService = MemberDataService;
            m_WorkflowService = WorkflowService;
            m_BreedPlanningDataService = BreedPlanningDataService;

            m_URL = "http://www.breeder-site.example/home/";
        }

        /// <summary>
        /// Records the id and mode only; no data is fetched here.
        /// </summary>
        public void Prepare(InitParameter parameter)
        {
            // An explicit id takes priority; this is also the only branch that copies
            // IsBreedPlanning.
            if (parameter.Breed_ID != 0)
            {
                m_Breed_ID = parameter.Breed_ID;
                m_IsBreedPlanning = parameter.IsBreedPlanning;
            }
            else if (m_WorkflowService.HasItemFrom(nameof(AnimalViewModel)))
            {
                var animal_req = m_WorkflowService.GetItem<int>(nameof(AnimalViewModel));
                m_Breed_ID = animal_req.Data;
            }
            else if (m_WorkflowService.HasItemFrom(nameof(FavoriteBreedsViewModel)))
            {
                var fave_req = m_WorkflowService.GetItem<int>(nameof(FavoriteBreedsViewModel));
                m_Breed_ID = fave_req.Data;
            }
        }

        /// <summary>
        /// Two-step lookup: m_Breed_ID is used as a breed-planning id, and the planning record's
        /// Breed_ID selects the breed. Example: m_Breed_ID 12 fetches planning 12; if its Breed_ID
        /// is 40, breed 40 is returned.
        /// </summary>
        public async Task<Breed> LoadBreedPlanning(bool ignoreCache)
        {
            var breed_planning = await m_BreedPlanningDataService.Get(m_Breed_ID, ignoreCache);

            // A missing planning record yields a null breed, which LoadDataAsync handles by
            // clearing all three info lists.
            if (breed_planning == null)
                return null;
            
            // The same ignoreCache flag is passed to both lookups so a forced refresh reaches the
            // breed as well.
            return await m_BreedDataService.Get(breed_planning.Breed_ID, ignoreCache);           
        }

        /// <summary>
        /// Loads in a fixed order: breed, breed rows, father and his rows, mother and her rows,
        /// then the breeder member, whose data patches rows that already exist. Every entity is
        /// fetched with the caller's IgnoreCache flag.
        /// </summary>
        public override async Task LoadDataAsync(bool IgnoreCache)
        {
            try
            {
                // All three areas get status (true, true) before the first await; the finally
                // block resets them with false whether loading completes or throws.
                m_BreedInfo_Visibility.UpdateStatus(true, true);
                m_FatherInfo_Visibility.UpdateStatus(true, true);
                m_MotherInfo_Visibility.UpdateStatus(true, true);

                // The mode set in Prepare decides whether m_Breed_ID is a planning id or a breed
                // id.
                if (m_IsBreedPlanning == true)
                {
                    CurrentBreed = await LoadBreedPlanning(IgnoreCache);
                }
                else
                {
                    CurrentBreed = await m_BreedDataService.Get(m_Breed_ID, IgnoreCache);
                }

                // The breed favorite flags derive from CurrentBreed, so they are re-raised once it
                // is replaced.
                RaisePropertyChanged(() => Favorites_Enabled_Visible);
                RaisePropertyChanged(() => Favorites_Disabled_Visible);

                // Everything below reads CurrentBreed, so a null breed skips straight to clearing
                // the lists.
                if (CurrentBreed != null)
                {
                    // The breed rows are built before the parents and the breeder are fetched.
                    // UpdateBreedInfo and UpdateBreedThumbnail below iterate this list, so it has
                    // to exist before they run.
                    BreedInfo = await BuildBreedInfo();
                    // The breed area's status is set to (false, false) as soon as its rows exist,
                    // before the parents are loaded.
                    m_BreedInfo_Visibility.UpdateStatus(false, false);

                    // The animal service's image dimension is switched to DIM_640_480 for the two
                    // parent fetches; the previous value is kept here and put back after the
                    // mother is loaded.
                    var OldDim = m_AnimalDataService.ImageDim;
                    m_AnimalDataService.ImageDim = ImageDimension.DIM_Types.DIM_640_480;

                    // An id of zero means no father is linked, so no fetch is made.
                    if (CurrentBreed.Father_ID != 0)
                    {
                        CurrentFather = await m_AnimalDataService.Get(CurrentBreed.Father_ID, IgnoreCache);
                    }
                    // The breeder lookup is awaited before BuildFatherInfo, whose Breeder row
                    // reads CurrentFather.Breeders.
                    if (CurrentFather != null)
                    {
                        await AnimalBreederDataService.LoadAndResolveBreeder(CurrentFather, IgnoreCache);
                    }

                    // BuildFatherInfo dereferences CurrentFather, so it is only called for a
                    // non-null father; otherwise the list is set to null.
                    FatherInfo = CurrentFather != null ? await BuildFatherInfo() : null;
                    m_FatherInfo_Visibility.UpdateStatus(false, false);

                    // Writes the father's name, or "-" without a father, into the first breed row
                    // of the Father content type; nothing changes if no such row exists.
                    UpdateBreedInfo(ContentDataItem.ContentTypes.Father, CurrentFather != null ? CurrentFather.Name : "-", false);

                    // A new container is created even for a null father, so the binding always
                    // gets a fresh object for this load.
                    FatherContainer = new AnimalContainer(this, CurrentFather, AnimalContainer.BreedParent.Father);
                    RaisePropertyChanged(() => Father_Favorites_Enabled_Visible);
                    RaisePropertyChanged(() => Father_Favorites_Disabled_Visible);

                    // Same sequence as for the father: fetch by id if linked, resolve breeders,
                    // build rows, update the name row, wrap in a container.
                    if (CurrentBreed.Mother_ID != 0)
                    {
                        CurrentMother = await m_AnimalDataService.Get(CurrentBreed.Mother_ID, IgnoreCache);
                    }

                    if (CurrentMother != null)
                    {
                        await AnimalBreederDataService.LoadAndResolveBreeder(CurrentMother, IgnoreCache);
                    }

                    MotherInfo = CurrentMother != null ? await BuildMotherInfo() : null;
                    m_MotherInfo_Visibility.UpdateStatus(false, false);

                    UpdateBreedInfo(ContentDataItem.ContentTypes.Mother, CurrentMother != null ? CurrentMother.Name : "-", false);

                    // The CurrentMother setter has already built a container for a fetched mother;
                    // this assignment replaces it with another one for the same animal.
                    MotherContainer = new AnimalContainer(this, CurrentMother, AnimalContainer.BreedParent.Mother);
                    RaisePropertyChanged(() => Mother_Favorites_Enabled_Visible);
                    RaisePropertyChanged(() => Mother_Favorites_Disabled_Visible);

                    // Restores the dimension saved before the parent fetches so other users of the
                    // animal service see their own setting again.
                    m_AnimalDataService.ImageDim = OldDim;

                    // The breeder member is fetched only for a non-zero id and stored on the breed
                    // object itself, not in a separate property.
                    if (CurrentBreed.Breeder_ID != 0)
                    {
                        CurrentBreed.Breeder = await m_MemberDataService.Get(CurrentBreed.Breeder_ID, IgnoreCache);
                    }

                    // BuildBreedInfo ran before the member was fetched, so these calls rewrite the
                    // existing Breeder, Association and thumbnail values in place from the
                    // now-loaded member, with "-" or "" when there is none.
                    UpdateBreedInfo(ContentDataItem.ContentTypes.Breeder, CurrentBreed.Breeder != null ? CurrentBreed.Breeder.Name : "-", false);
                    UpdateBreedInfo(ContentDataItem.ContentTypes.Association, CurrentBreed.Breeder != null ? CurrentBreed.Breeder.Association : "-", false);
                    UpdateBreedThumbnail(ContentDataItem.ContentTypes.Breeder, CurrentBreed.Breeder != null ? CurrentBreed.Breeder.Thumbnail : "", false);                    
                }
                else
                {
                    // With no breed, every info list is cleared so that no rows from an earlier
                    // load stay bound.
                    BreedInfo = null;
                    FatherInfo = null;
                    MotherInfo = null;
                }
            }
            finally
            {
                // Runs even when a service call throws, so the areas do not keep the status set at
                // the start.
                m_BreedInfo_Visibility.UpdateStatus(false);
                m_MotherInfo_Visibility.UpdateStatus(false);
                m_FatherInfo_Visibility.UpdateStatus(false);
            }
        }

        /// <summary>
        /// Each command getter builds a new MvxCommand on every read; nothing is cached between
        /// reads.
        /// </summary>
        public ICommand ShowMotherCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Passes the current mother as it is at execution time, not at the moment the
                    // command was created.
                    ShowAnimal(CurrentMother);
                });
            }
        }

        public ICommand ShowFatherCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ShowAnimal(CurrentFather);
                });
            }
        }

        /// <summary>
        /// Binds a tapped row to ContentDataClickAction, which receives the ContentDataItem with
        /// its ClickActionType and Action_Value set by the Build methods.
        /// </summary>
        public ICommand SelectDataItemCommand
        {
            get
            {
                return new MvxCommand<ContentDataItem>((ContentDataItem ConDataItem) =>
                {
                    ContentDataClickAction(ConDataItem);
                });
            }
        }

        /// <summary>
        /// Uses the parameterless overload, which takes the new state from the breed's current
        /// IsFavorite.
        /// </summary>
        public ICommand ToggleFavoriteCommand
        {
            get
            {
                return new MvxCommand(ToggleFavorite);
            }
        }

        /// <summary>
        /// The explicit enable and disable commands pass a fixed state instead of flipping the
        /// current one.
        /// </summary>
        public ICommand Enable_FavoriteCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ToggleFavorite(true);
                });
            }
        }
        public ICommand Disable_FavoriteCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ToggleFavorite(false);
                });
            }
        }

        /// <summary>
        /// Mother and father commands use the animal favorite service through ToggleMotherFavorite
        /// and ToggleFatherFavorite rather than the breed one.
        /// </summary>
        public ICommand Enable_MotherFavoriteCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ToggleMotherFavorite(true);
                });
            }
        }

        public ICommand Disable_MotherFavoriteCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ToggleMotherFavorite(false);
                });
            }
        }
        public ICommand Enable_FatherFavoriteCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ToggleFatherFavorite(true);
                });
            }
        }

        public ICommand Disable_FatherFavoriteCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ToggleFatherFavorite(false);
                });
            }
        }

        /// <summary>
        /// Builds the breed rows on a thread-pool task and reads CurrentBreed from there, so
        /// CurrentBreed must be set before the call. The result has 12 rows in normal mode and 9 in
        /// planning mode: 8 contact and address rows, the 3 mating and litter rows only outside
        /// planning mode, then the description.
        /// </summary>
        private Task<List<ContentDataItem>> BuildBreedInfo()
        {
            return Task.Run(() =>
            {
                // Labels come from TextSource by key; the rows carry click types and action values
                // (member id, phone, e-mail, homepage, address array) that ContentDataClickAction
                // later receives.
                List<ContentDataItem> Result = new List<ContentDataItem> {
                            // own breed infos
                            new ContentDataItem {
                                // Association and Breeder rows use CurrentBreed.Breeder, which on
                                // a fresh breed is filled in only after this list is built, so
                                // they start as "-" and are patched later by LoadDataAsync.
                                ContentType = ContentDataItem.ContentTypes.Breed,
                                LabelText = TextSource.GetText("lbl_breed"),
                                ValueText = CurrentBreed.Name
                            },
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Association,
                                LabelText = TextSource.GetText("lbl_association"),
                                ValueText = CurrentBreed.Breeder != null ? CurrentBreed.Breeder.Association : "-"
                            },
                            // breeder / kennel contact infos / owner
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Breeder,
                                LabelText = TextSource.GetText("lbl_contact_person"),
                                ValueText = CurrentBreed.Breeder != null ? CurrentBreed.Breeder.Name : "-",
                                Thumbnail = CurrentBreed.Breeder != null ? CurrentBreed.Breeder.Thumbnail : "",
                                ClickActionType = ClickActionTypes.Member,
                                Action_Value = CurrentBreed.Breeder_ID
                            },
                            // phone
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Phone,
                                LabelText = TextSource.GetText("lbl_phone"),
                                ValueText = CurrentBreed.Phone,
                                ClickActionType = ClickActionTypes.Phone,
                                Action_Value = CurrentBreed.Phone
                            },
                            // mobile
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.MobilePhone,
                                LabelText = TextSource.GetText("lbl_mobile_phone"),
                                ValueText = CurrentBreed.MobilePhone,
                                ClickActionType = ClickActionTypes.Phone,
                                Action_Value = CurrentBreed.MobilePhone
                            },
                            // e-mail
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.EMail,
                                LabelText = TextSource.GetText("lbl_email"),
                                ValueText = CurrentBreed.Email,
                                ClickActionType = ClickActionTypes.Email,
                                Action_Value = CurrentBreed.Email
                            },
                            // homepage
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Homepage,
                                LabelText = TextSource.GetText("lbl_homepage"),
                                ValueText = CurrentBreed.Homepage,
                                ClickActionType = ClickActionTypes.Homepage,
                                Action_Value = CurrentBreed.Homepage
                            },
                            // address
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Address,
                                LabelText = TextSource.GetText("lbl_address"),
                                ValueText = CurrentBreed.Address_Formatted,
                                ClickActionType = ClickActionTypes.Address,
                                Action_Value = CurrentBreed.Address_AsArray
                            }
                        };

                // Breed-planning records get no mating day, litter day or litter count rows.
                if (m_IsBreedPlanning == false)
                {
                    Result.AddRange(new List<ContentDataItem> {
                                // mating day
                                new ContentDataItem {
                                    ContentType = ContentDataItem.ContentTypes.MatingDay,
                                    LabelText = TextSource.GetText("lbl_mating_day"),
                                    ValueText = CurrentBreed.Matingday_Formatted
                                },
                                // birthday
                                new ContentDataItem {
                                    ContentType = ContentDataItem.ContentTypes.LitterDay,
                                    LabelText = TextSource.GetText("lbl_litter_day"),
                                    ValueText = CurrentBreed.Litterday_Formatted
                                },
                                new ContentDataItem {
                                    ContentType = ContentDataItem.ContentTypes.LitterCount,
                                    LabelText = TextSource.GetText("lbl_litter_count"),
                                    ValueText = CurrentBreed.LitterCount
                                }
                            });
                }

                // The description row is added last in both modes, so it always ends the list.
                Result.Add(// description
                           new ContentDataItem
                           {
                               ContentType = ContentDataItem.ContentTypes.Description,
                               LabelText = TextSource.GetText("lbl_description"),
                               ValueText = CurrentBreed.Description
                           });

                return Result;
            });
        }

        /// <summary>
        /// Builds the father's rows off the UI thread; LoadDataAsync calls it only when
        /// CurrentFather is non-null, and every row reads from it.
        /// </summary>
        private Task<List<ContentDataItem>> BuildFatherInfo()
        {
            return Task.Run(() =>
            {

                return new List<ContentDataItem> {
                            // BIRTHDAY
                            new ContentDataItem {
                                // Nine rows in a fixed order; the pedigree association row is
                                // flagged IsImage, and only the breeder row carries a click
                                // action.
                                ContentType = ContentDataItem.ContentTypes.Birthday,
                                LabelText = TextSource.GetText("lbl_birthday"),
                                ValueText = CurrentFather.Birthday_Formatted
                            },
                            // Height / Weight
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Height_And_Weight,
                                LabelText = TextSource.GetText("lbl_height_weight"),
                                ValueText = BuildHeightWeight(CurrentFather)
                            },
                            // Pedigree number
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Pedigree_Number,
                                LabelText = TextSource.GetText("lbl_pedigree_number"),
                                ValueText = CurrentFather.Pedigree_Number
                            },
                            // Pedigree Association
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Pedigree_Association,
                                LabelText = TextSource.GetText("lbl_pedigree_association"),
                                ValueText = CurrentFather.Pedigree_Association,
                                IsImage = true
                            },
                            // Result
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Result,
                                LabelText = TextSource.GetText("lbl_result"),
                                ValueText = CurrentFather.Result
                            },
                            // Show Score
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Show_Score,
                                LabelText = TextSource.GetText("lbl_show_score"),
                                ValueText = CurrentFather.Show_Score
                            },
                            // Working Certificate
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Working_Certificate,
                                LabelText = TextSource.GetText("lbl_working_certificate"),
                                ValueText = CurrentFather.Working_Certificate
                            },
                            // Health result
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Health_Results,
                                LabelText = TextSource.GetText("lbl_health_results"),
                                ValueText = CurrentFather.Health_Results
                            },
                            // Breeder
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Breeder,
                                LabelText = TextSource.GetText("lbl_breeder"),
                                ValueText = CurrentFather.Breeders != null && CurrentFather.Breeders.Count > 0 ? CurrentFather.Breeders[0].Name : "",
                                ClickActionType = ClickActionTypes.Member,
                                Action_Value = CurrentFather.Breeders != null && CurrentFather.Breeders.Count > 0 ? CurrentFather.Breeders[0].ID : (int?)null
                            },
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Description,
                                LabelText = TextSource.GetText("lbl_description"),
                                ValueText = CurrentFather.Description
                            }
                        };
            });
        }

        /// <summary>
        /// Same nine-row layout as BuildFatherInfo, read from CurrentMother; LoadDataAsync calls it
        /// only when the mother is non-null.
        /// </summary>
        private Task<List<ContentDataItem>> BuildMotherInfo()
        {
            return Task.Run(() =>
            {

                return new List<ContentDataItem> {
                            // BIRTHDAY
                            new ContentDataItem {
                                // The breeder row uses only the first entry of Breeders; an empty
                                // or null list gives an empty name and a null member id as the
                                // action value.
                                ContentType = ContentDataItem.ContentTypes.Birthday,
                                LabelText = TextSource.GetText("lbl_birthday"),
                                ValueText = CurrentMother.Birthday_Formatted
                            },
                            // Height / Weight
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Height_And_Weight,
                                LabelText = TextSource.GetText("lbl_height_weight"),
                                ValueText = BuildHeightWeight(CurrentMother)
                            },
                            // Pedigree number
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Pedigree_Number,
                                LabelText = TextSource.GetText("lbl_pedigree_number"),
                                ValueText = CurrentMother.Pedigree_Number
                            },
                            // Pedigree Association
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Pedigree_Association,
                                LabelText = TextSource.GetText("lbl_pedigree_association"),
                                ValueText = CurrentMother.Pedigree_Association,
                                IsImage = true
                            },
                            // Result
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Result,
                                LabelText = TextSource.GetText("lbl_result"),
                                ValueText = CurrentMother.Result
                            },
                            // Show Score
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Show_Score,
                                LabelText = TextSource.GetText("lbl_show_score"),
                                ValueText = CurrentMother.Show_Score
                            },
                            // Working Certificate
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Working_Certificate,
                                LabelText = TextSource.GetText("lbl_working_certificate"),
                                ValueText = CurrentMother.Working_Certificate
                            },
                            // Health result
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Health_Results,
                                LabelText = TextSource.GetText("lbl_health_results"),
                                ValueText = CurrentMother.Health_Results
                            },
                            // Breeder
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Breeder,
                                LabelText = TextSource.GetText("lbl_breeder"),
                                ValueText = CurrentMother.Breeders != null && CurrentMother.Breeders.Count > 0 ? CurrentMother.Breeders[0].Name : "",
                                ClickActionType = ClickActionTypes.Member,
                                Action_Value = CurrentMother.Breeders != null && CurrentMother.Breeders.Count > 0 ? CurrentMother.Breeders[0].ID : (int?)null
                            },
                            new ContentDataItem {
                                ContentType = ContentDataItem.ContentTypes.Description,
                                LabelText = TextSource.GetText("lbl_description"),
                                ValueText = CurrentMother.Description
                            }
                        };
            });
        }

        /// <summary>
        /// Updates the first row whose ContentType matches and stops there; later rows of the same
        /// type are left alone, and no match changes nothing. BreedInfo must be non-null. No
        /// BreedInfo notification is raised, so the view sees the new text only if ContentDataItem
        /// notifies on its own.
        /// </summary>
        private void UpdateBreedInfo(ContentDataItem.ContentTypes Content_Type, string NewValue, bool ShowLoadProgress)
        {
            for (var i = 0; i < BreedInfo.Count; i++)
            {
                if (BreedInfo[i].ContentType == Content_Type)
                {
                    BreedInfo[i].ValueText = NewValue;
                    BreedInfo[i].ShowLoadProgress = ShowLoadProgress;
                    return;
                }
            }
        }

        /// <summary>
        /// Same first-match update, also replacing the row's Action_Value.
        /// </summary>
        private void UpdateBreedInfo(ContentDataItem.ContentTypes Content_Type, string NewValue, bool ShowLoadProgress, object Action_Value)
        {
            for (var i = 0; i < BreedInfo.Count; i++)
            {
                if (BreedInfo[i].ContentType == Content_Type)
                {
                    BreedInfo[i].ValueText = NewValue;
                    BreedInfo[i].ShowLoadProgress = ShowLoadProgress;
                    BreedInfo[i].Action_Value = Action_Value;
                    return;
                }
            }
        }

        /// <summary>
        /// First-match update of a row's thumbnail and progress flag, used for the Breeder row
        /// after the member has been loaded.
        /// </summary>
        private void UpdateBreedThumbnail(ContentDataItem.ContentTypes Content_Type, string NewValue, bool ShowLoadProgress)
        {
            for (var i = 0; i < BreedInfo.Count; i++)
            {
                if (BreedInfo[i].ContentType == Content_Type)
                {
                    BreedInfo[i].Thumbnail = NewValue;
                    BreedInfo[i].ShowLoadProgress = ShowLoadProgress;
                    return;
                }
            }
            RaisePropertyChanged(() => BreedInfo);
        }

        /// <summary>
        /// Joins height and weight with localized unit texts; example: height 62 and weight 30 give
        /// "62 &lt;centimetre text&gt; / 30 &lt;kilogram text&gt;".
        /// </summary>
        private string BuildHeightWeight(Animal animal)
        {
            return string.Format("{0} {1} / {2} {3}", animal.Height.ToString(),
                                                        TextSource.GetText("unit_centimetre"),
                                                        animal.Weight.ToString(),
                                                        TextSource.GetText("unit_kilogram"));
        }

        /// <summary>
        /// async void because it is called from command lambdas; it builds the animal screen's
        /// parameter from the animal's ID and awaits navigation.
        /// </summary>
        private async void ShowAnimal(Animal animal)
        {
            var MyParams = new AnimalViewModel.InitParameter();
            MyParams.Animal_ID = animal.ID;
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(MyParams);
        }

        /// <summary>
        /// Opens the member screen for the given member's ID in the same way ShowAnimal opens an
        /// animal.
        /// </summary>
        private async void ShowMember(Member member)
        {
            var MyParams = new MemberViewModel.InitParameter();
            MyParams.Member_ID = member.ID;
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(MyParams);
        }

        /// <summary>
        /// Flips the breed's current favorite state; CurrentBreed must be loaded, since its
        /// IsFavorite is read directly.
        /// </summary>
        private void ToggleFavorite()
        {
            ToggleFavorite(!CurrentBreed.IsFavorite);
        }

        /// <summary>
        /// The subscribe or unsubscribe runs inside ProcessJob.InvokeLoadingBlock with
        /// LoadingType.Full, and the property changes are raised after the service call has
        /// completed.
        /// </summary>
        private void ToggleFavorite(bool EnableFavorite)
        {
            ProcessJob.InvokeLoadingBlock(Joker.Job.ProcessingJob.LoadingType.Full, async () =>
            {

                // The favorite service is resolved from the MvvmCross IoC container each time
                // instead of being injected in the constructor.
                var service = Mvx.IoCProvider.Resolve<IFavoriteBreedDataService>();

                if (EnableFavorite == true)
                {
                    await service.Subscribe(CurrentBreed);
                }
                else
                {
                    await service.Unsubscribe(CurrentBreed);
                }

                // The visibility getters re-read IsFavorite from CurrentBreed, so raising them
                // after the service call lets the view pick up any state the service changed.
                RaisePropertyChanged(() => CurrentBreed);
                RaisePropertyChanged(() => Favorites_Disabled_Visible);
                RaisePropertyChanged(() => Favorites_Enabled_Visible);
            });
        }

        /// <summary>
        /// Mirrors ToggleFavorite for the mother through the animal favorite service;
        /// MotherContainer is also re-raised because it wraps the same animal.
        /// </summary>
        private void ToggleMotherFavorite(bool EnableFavorite)
        {
            ProcessJob.InvokeLoadingBlock(Joker.Job.ProcessingJob.LoadingType.Full, async () =>
            {

                var service = Mvx.IoCProvider.Resolve<IFavoriteAnimalDataService>();

                if (EnableFavorite == true)
                {
                    await service.Subscribe(CurrentMother);
                }
                else
                {
                    await service.Unsubscribe(CurrentMother);
                }

                RaisePropertyChanged(() => CurrentMother);
                RaisePropertyChanged(() => MotherContainer);
                RaisePropertyChanged(() => Mother_Favorites_Disabled_Visible);
                RaisePropertyChanged(() => Mother_Favorites_Enabled_Visible);
            });
        }

        /// <summary>
        /// Father counterpart of ToggleMotherFavorite, raising the father's entity, container and
        /// both visibility flags.
        /// </summary>
        private void ToggleFatherFavorite(bool EnableFavorite)
        {
            ProcessJob.InvokeLoadingBlock(Joker.Job.ProcessingJob.LoadingType.Full, async () =>
            {

                var service = Mvx.IoCProvider.Resolve<IFavoriteAnimalDataService>();

                if (EnableFavorite == true)
                {
                    await service.Subscribe(CurrentFather);
                }
                else
                {
                    await service.Unsubscribe(CurrentFather);
                }

                RaisePropertyChanged(() => CurrentFather);
                RaisePropertyChanged(() => FatherContainer);
                RaisePropertyChanged(() => Father_Favorites_Disabled_Visible);
                RaisePropertyChanged(() => Father_Favorites_Enabled_Visible);
            });
        }

        /// <summary>
        /// Binds one parent animal together with its role, so a single item template can drive both
        /// parents; as a nested type it can call the view model's private toggle and navigation
        /// methods.
        /// </summary>
        public class AnimalContainer : BaseContainer<BreedViewModel, Animal>
        {
            /// <summary>
            /// Chooses which toggle method ToggleFavoriteCommand calls; it is set once in the
            /// constructor.
            /// </summary>
            protected BreedParent m_ParentType;

            public AnimalContainer(BreedViewModel viewModel, Animal entity, BreedParent parentType) : base(viewModel, entity)
            {
                m_ParentType = parentType;
            }

            /// <summary>
            /// Reads IsFavorite on the wrapped entity when executed and passes its negation, so a
            /// favorite parent is unsubscribed and a non-favorite one subscribed.
            /// </summary>
            public ICommand ToggleFavoriteCommand
            {
                get
                {
                    return new MvxCommand(() =>
                    {
                        // Any role other than Mother or Father falls to the default case and does
                        // nothing.
                        switch (m_ParentType)
                        {
                            case BreedParent.Mother:
                                base.ParentViewModel.ToggleMotherFavorite(!base.BaseEntity.IsFavorite);
                                break;
                            case BreedParent.Father:
                                base.ParentViewModel.ToggleFatherFavorite(!base.BaseEntity.IsFavorite);
                                break;
                            default:
                                break;
                        }
                    });
                }
            }

            /// <summary>
            /// Navigates to the wrapped animal through the view model's ShowAnimal, which reads the
            /// animal's ID.
            /// </summary>
            public ICommand ShowAnimalCommand
            {
                get
                {
                    return new MvxCommand(() =>
                    {
                        base.ParentViewModel.ShowAnimal(base.BaseEntity);
                    });
                }
            }

            /// <summary>
            /// Role of the wrapped animal in the breed, set by LoadDataAsync and the CurrentMother
            /// setter when they create containers.
            /// </summary>
            public enum BreedParent
            {
                Mother, Father
            }
        }
    }
}
