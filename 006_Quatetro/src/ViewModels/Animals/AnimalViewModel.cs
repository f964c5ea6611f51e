/*
 * Drives the detail page of one animal. Prepare stores the ID, and LoadDataAsync fetches the
 * animal and fills the info rows plus the owner, breeder, breed, image and video lists. Commands
 * then navigate to related pages, start media uploads or change the favorite state. Each page
 * section has an Area_Visibility object that LoadDataAsync marks as loading at the start and
 * resets in its finally block. Two paginated jobs, both registered under ProcessJob, track paging
 * for images and videos, and the load-more methods reuse them to append further pages. Server
 * errors passed to OnError are mapped to specific exceptions by their error number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo.Entities;
using Echo.Exceptions;
using Joker.Job;
using Joker.Utils;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services.Network.Animal;
using Quatetro.Services.Network.Breed;
using Quatetro.Services.Network.Image;
using Quatetro.Services.Network.Member;
using Quatetro.Services.Network.Video;
using Quatetro.Services.Repository;
using Quatetro.Services.Workflow;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Members;
using Quatetro.ViewModels.Results;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace Quatetro.ViewModels.Animals
{

	/// <summary>
	/// Implementing IMvxViewModel&lt;InitParameter&gt; lets MvvmCross hand the navigation parameter
	/// to Prepare; ProcessJob, used unqualified here, is the parent of both media jobs.
	/// </summary>
	public class AnimalViewModel : BaseJobPaginatedViewModel, IMvxViewModel<AnimalViewModel.InitParameter>
	{
		#region Sections

		/// <summary>
		/// There is one visibility state object per page section. The load methods change their
		/// status instead of replacing them, and the matching properties raise no change
		/// notification if reassigned.
		/// </summary>
		Area_Visibility m_AnimalInfo_Visibility = new Area_Visibility();
		Area_Visibility m_Images_Visibility = new Area_Visibility();
		Area_Visibility m_Videos_Visibility = new Area_Visibility();
		Area_Visibility m_Owners_Visibility = new Area_Visibility();
		Area_Visibility m_Breeders_Visibility = new Area_Visibility();
		Area_Visibility m_Breeds_Visibility = new Area_Visibility();
		Area_Visibility m_Results_Visibility = new Area_Visibility();

		/// <summary>
		/// Paging state for images: its Total feeds ImagesHeaderText, and its HasMorePages decides
		/// whether LoadMoreImagesAsync fetches anything.
		/// </summary>
		public ProcessingJobPaginated ImageLoading_ProcessJob { get; set; }
		public ProcessingJobPaginated VideoLoading_ProcessJob { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// Set only by Prepare. LoadDataAsync, DeleteOldImages and the pedigree and result commands
		/// read this instead of CurrentAnimal.ID.
		/// </summary>
		int m_Animal_ID;
		Animal m_CurrentAnimal;
		List<ContentDataItem> m_AnimalInfo;
		List<BreedContainer> m_BreedContainers;
		bool m_ShowUploadLockHint;
		List<ImageContainer> m_ImageContainers;
		bool m_ImageUploadLocked;
		List<VideoContainer> m_VideoContainers;
		bool m_VideoUploadLocked;
		List<MemberContainer> m_OwnerContainers;
		List<MemberContainer> m_BreederContainers;
		/// <summary>
		/// Both flags of a pair are false while loading. After a successful load, the placeholder
		/// flag is true when the animal has no items of that kind and the visible flag is its
		/// opposite, so exactly one of each pair is true.
		/// </summary>
		bool _imagePlaceholderVisible;
		bool _imagesVisible;
		bool _videoPlaceholderVisible;
		bool _videosVisible;

		public Animal CurrentAnimal
		{
			get { return m_CurrentAnimal; }
			set
			{
				m_CurrentAnimal = value;
				RaisePropertyChanged(() => CurrentAnimal);
			}
		}

		public List<ContentDataItem> AnimalInfo
		{
			get { return m_AnimalInfo; }
			set
			{
				m_AnimalInfo = value;
				RaisePropertyChanged(() => AnimalInfo);
			}
		}

		public List<BreedContainer> BreedContainers
		{
			get { return m_BreedContainers; }
			set
			{
				m_BreedContainers = value;
				RaisePropertyChanged(() => BreedContainers);
			}
		}

		/// <summary>
		/// Works as a one-shot trigger. The bound view is notified while the field is true, then
		/// the field goes back to false, so a later read returns false and the next assignment of
		/// true notifies again.
		/// </summary>
		public bool ShowUploadLockHint
		{
			get { return m_ShowUploadLockHint; }
			set
			{
				m_ShowUploadLockHint = value;
				RaisePropertyChanged(() => ShowUploadLockHint);
				m_ShowUploadLockHint = false;
			}
		}

		public List<ImageContainer> ImageContainers
		{
			get { return m_ImageContainers; }
			set
			{
				m_ImageContainers = value;
				RaisePropertyChanged(() => ImageContainers);
			}
		}
		/// <summary>
		/// Holds the result of the last lock check made by AddPicture and is not reset afterwards.
		/// </summary>
		public bool ImageUploadLocked
		{
			get { return m_ImageUploadLocked; }
			set
			{
				m_ImageUploadLocked = value;
				RaisePropertyChanged(() => ImageUploadLocked);
			}
		}

		public List<VideoContainer> VideoContainers
		{
			get { return m_VideoContainers; }
			set
			{
				m_VideoContainers = value;
				RaisePropertyChanged(() => VideoContainers);
			}
		}

		public bool VideoUploadLocked
		{
			get { return m_VideoUploadLocked; }
			set
			{
				m_VideoUploadLocked = value;
				RaisePropertyChanged(() => VideoUploadLocked);
			}
		}

		public List<MemberContainer> OwnerContainers
		{
			get { return m_OwnerContainers; }
			set
			{
				m_OwnerContainers = value;
				RaisePropertyChanged(() => OwnerContainers);
			}
		}

		public List<MemberContainer> BreederContainers
		{
			get { return m_BreederContainers; }
			set
			{
				m_BreederContainers = value;
				RaisePropertyChanged(() => BreederContainers);
			}
		}

		public bool ImagePlaceholderVisible
		{
			get { return _imagePlaceholderVisible; }
			set
			{
				_imagePlaceholderVisible = value;
				RaisePropertyChanged(() => ImagePlaceholderVisible);
			}
		}

		public bool ImagesVisible
		{
			get { return _imagesVisible; }
			set
			{
				_imagesVisible = value;
				RaisePropertyChanged(() => ImagesVisible);
			}
		}

		public bool VideoPlaceholderVisible
		{
			get { return _videoPlaceholderVisible; }
			set
			{
				_videoPlaceholderVisible = value;
				RaisePropertyChanged(() => VideoPlaceholderVisible);
			}
		}

		public bool VideosVisible
		{
			get { return _videosVisible; }
			set
			{
				_videosVisible = value;
				RaisePropertyChanged(() => VideosVisible);
			}
		}

		public Area_Visibility AnimalInfo_Visibility
		{
			get { return m_AnimalInfo_Visibility; }
			set { m_AnimalInfo_Visibility = value; }
		}
		public Area_Visibility Images_Visibility
		{
			get { return m_Images_Visibility; }
			set { m_Images_Visibility = value; }
		}
		public Area_Visibility Videos_Visibility
		{
			get { return m_Videos_Visibility; }
			set { m_Videos_Visibility = value; }
		}
		public Area_Visibility Owners_Visibility
		{
			get { return m_Owners_Visibility; }
			set { m_Owners_Visibility = value; }
		}
		public Area_Visibility Breeders_Visibility
		{
			get { return m_Breeders_Visibility; }
			set { m_Breeders_Visibility = value; }
		}
		public Area_Visibility Breeds_Visibility
		{
			get { return m_Breeds_Visibility; }
			set { m_Breeds_Visibility = value; }
		}
		public Area_Visibility Results_Visibility
		{
			get { return m_Results_Visibility; }
			set { m_Results_Visibility = value; }
		}

		/// <summary>
		/// Both flags are false while no animal is loaded. They are computed, so code that changes
		/// CurrentAnimal or its favorite state raises their notifications by hand.
		/// </summary>
		public bool Favorites_Enabled_Visible
		{
			get { return CurrentAnimal != null && !CurrentAnimal.IsFavorite; }
		}
		public bool Favorites_Disabled_Visible
		{
			get { return CurrentAnimal != null && CurrentAnimal.IsFavorite; }
		}

		// Items shown at start, length depends on display size and orientation
		public int MaxImageItems { get; set; }
		public int MaxVideoItems { get; set; }

		public bool IsOwnAnimal
		{
			get
			{
				// This blocks on the async profile lookup, run on a worker thread, so it waits on
				// the calling thread each time the property is read.
				return Task.Run(() => IsOwnAnimalAsync()).Result;
			}
		}

		/// <summary>
		/// Resolves the member data service from the IoC container, fetches the user's profile and
		/// reports whether its ID is among the owners' IDs. Returns false while OwnerContainers is
		/// null, for example before any owners have been turned into containers.
		/// </summary>
		private async Task<bool> IsOwnAnimalAsync()
		{
			Member member = await Mvx.IoCProvider.Resolve<IMemberDataService>().GetUserProfile(true);
			return OwnerContainers?.Select(o => o.BaseEntity.ID).Contains(member.ID) ?? false;
		}

		#endregion

		#region Dialogs

		public bool ShowAddImageDialog { get; set; }
		public bool ShowAddVideoDialog { get; set; }

		#endregion

		#region Header Values

		/// <summary>
		/// When false, UpdateItemCounter leaves MaxImageItems and MaxVideoItems as they are instead
		/// of deriving them from the display.
		/// </summary>
		public bool m_AutoUpdateItemCounter = true;

		/// <summary>
		/// Shows the number of loaded images, followed by the server total when the paging job
		/// knows one. With 4 containers and Total 23 this gives "4/23"; with Total 0 it gives just
		/// "4". AddImagesAsContainer raises its change notification.
		/// </summary>
		public string ImagesHeaderText
		{
			get
			{
				string ItemCounter = ImageContainers.Count.ToString();
				return ImageLoading_ProcessJob.Total > 0 ? string.Format("{0}/{1}", ItemCounter, ImageLoading_ProcessJob.Total) : ItemCounter;
			}
		}

		/// <summary>
		/// Same format as ImagesHeaderText, counting video containers against the video job's
		/// Total; AddVideosAsContainer raises its change notification.
		/// </summary>
		public string VideosHeaderText
		{
			get
			{
				string ItemCounter = VideoContainers.Count.ToString();
				return VideoLoading_ProcessJob.Total > 0 ? string.Format("{0}/{1}", ItemCounter, VideoLoading_ProcessJob.Total) : ItemCounter;
			}
		}
		#endregion

		#region Commands

		/// <summary>
		/// Opens the upload page for the animal's profile image. The command reads CurrentAnimal.ID
		/// when it runs, not when it is created.
		/// </summary>
		public ICommand ChangeProfilePictureCommand
		{
			get
			{
				return new MvxAsyncCommand(async () =>
					await NavigationService.Navigate<MediaUploadViewModel, MediaUploadViewModel.InitParameter>(
						new MediaUploadViewModel.InitParameter
						{
							SourceID = CurrentAnimal.ID,
							MediaType = MediaUploadViewModel.MediaTypes.AnimalProfileImage
						}));
			}
		}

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
		/// Single entry point for mixed lists: info rows go to SelectDataItemCommand, member
		/// containers go to SelectOwnerCommand, and any other item type is ignored.
		/// </summary>
		public ICommand SelectItemCommand
		{
			get
			{
				return new MvxCommand<object>(delegate (object item)
				{
					if (item is ContentDataItem)
						SelectDataItemCommand.Execute(item);
					else if (item is MemberContainer)
						SelectOwnerCommand.Execute(item);
				});
			}
		}

		/// <summary>
		/// Cached on first read, unlike most other commands here, which build a new command object
		/// on every get.
		/// </summary>
		ICommand m_AddPictureCommand;
		public ICommand AddPictureCommand
		{
			get
			{
				m_AddPictureCommand = m_AddPictureCommand ?? new MvxCommand(AddPicture);
				return m_AddPictureCommand;
			}
		}

		ICommand m_AddVideoCommand;
		public ICommand AddVideoCommand
		{
			get
			{
				m_AddVideoCommand = m_AddVideoCommand ?? new MvxCommand(AddVideo);
				return m_AddVideoCommand;
			}
		}

		/// <summary>
		/// Owners and breeders both open the member page for the container's entity.
		/// </summary>
		public ICommand SelectOwnerCommand
		{
			get
			{
				return new MvxCommand<MemberContainer>(delegate (MemberContainer container)
				{
					ShowMember(container.BaseEntity);
				});
			}
		}

		public ICommand SelectBreederCommand
		{
			get
			{
				return new MvxCommand<MemberContainer>(delegate (MemberContainer container)
				{
					ShowMember(container.BaseEntity);
				});
			}
		}

		public ICommand SelectImageCommand
		{
			get
			{
				return new MvxCommand<ImageContainer>((ImageContainer container)
					=> ShowImage(container));
			}
		}

		public ICommand ShowAnimalThumbnailCommand
		{
			get
			{
				return new MvxCommand(() => ShowAnimalThumbnail());
			}
		}

		public ICommand SelectVideoCommand
		{
			get
			{
				return new MvxCommand<VideoContainer>(delegate (VideoContainer container)
				{
					ShowVideo(container.BaseEntity);
				});
			}
		}

		public ICommand SelectBreedCommand
		{
			get
			{
				return new MvxCommand<BreedContainer>(delegate (BreedContainer container)
				{
					ShowBreed(container.BaseEntity);
				});
			}
		}

		/// <summary>
		/// The enable and disable commands set a fixed state, while ToggleFavoriteCommand flips the
		/// current one.
		/// </summary>
		public ICommand Enable_FavoriteCommand
		{
			get
			{
				return new MvxCommand(() => ToggleFavorite(true));
			}
		}

		public ICommand ToggleFavoriteCommand
		{
			get
			{
				return new MvxCommand(ToggleFavorite);
			}
		}

		public ICommand Disable_FavoriteCommand
		{
			get
			{
				return new MvxCommand(() => ToggleFavorite(false));
			}
		}

		/// <summary>
		/// Each run returns early once the animal reports that all its images are loaded; the video
		/// command below does the same for videos.
		/// </summary>
		public ICommand LoadMoreImagesCommand
		{
			get
			{
				return new MvxCommand(LoadMoreImages);
			}
		}

		public ICommand LoadMoreVideosCommand
		{
			get
			{
				return new MvxCommand(LoadMoreVideos);
			}
		}

		/// <summary>
		/// These use the ID from Prepare, so they do not depend on CurrentAnimal having loaded.
		/// </summary>
		public ICommand ShowPedigreeViewCommand
		{
			get { return new MvxCommand(() => ShowPedigreeView(m_Animal_ID)); }
		}
		public ICommand ShowResultViewCommand
		{
			get { return new MvxCommand(() => ShowResultView(m_Animal_ID)); }
		}

		#endregion

		#region Services

		protected readonly IAnimalDataService m_DataService;
		protected readonly IAnimalImageDataService m_ImageDataService;
		protected readonly IAnimalVideoDataService m_VideoDataService;
		protected readonly IGlobalWorkflowService m_WorkflowService;

		#endregion

		#region Initialization

		/// <summary>
		/// MvvmCross supplies the four services. The data service starts with the DIM_350_250 image
		/// size, which LoadDataAsync switches before fetching the animal. Both media jobs are
		/// attached to ProcessJob as their parent and start with a page limit of 10 until
		/// UpdateItemCounter adjusts the maxima.
		/// </summary>
		public AnimalViewModel(IAnimalDataService DataService,
							   IAnimalImageDataService ImageDataService,
							   IAnimalVideoDataService VideoDataService,
							   IGlobalWorkflowService WorkflowService)
		{
			m_DataService = DataService;
			m_DataService.ImageDim = ImageDimension.DIM_Types.DIM_350_250;
			m_ImageDataService = ImageDataService;
			m_VideoDataService = VideoDataService;
			m_WorkflowService = WorkflowService;

			MaxImageItems = 10;
			MaxVideoItems = 10;

			ImageLoading_ProcessJob = new ProcessingJobPaginated(this, this);
			ImageLoading_ProcessJob.RegisterParentJob(ProcessJob);
			ImageLoading_ProcessJob.Limit = MaxImageItems;

			VideoLoading_ProcessJob = new ProcessingJobPaginated(this, this);
			VideoLoading_ProcessJob.RegisterParentJob(ProcessJob);
			VideoLoading_ProcessJob.Limit = MaxVideoItems;
		}

		/// <summary>
		/// Receives the navigation parameter before loading and keeps only the animal ID that
		/// LoadDataAsync fetches.
		/// </summary>
		public void Prepare(InitParameter parameter)
		{
			m_Animal_ID = parameter.Animal_ID;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Loads in a fixed order: animal, info rows, breeder, parents, owners, breeders, breeds,
		/// images, videos. AnimalInfo has to exist before the UpdateAnimalInfo calls, because they
		/// edit its rows in place. With IgnoreCache true, the cached images and paging state are
		/// cleared first so the lists refill from the first page. A null animal clears AnimalInfo
		/// and skips everything else.
		/// </summary>
		public override async Task LoadDataAsync(bool IgnoreCache)
		{
			// The finally block resets every section whatever happens in here, including
			// exceptions, which still propagate to the caller afterwards.
			try
			{
				// First expand all section, only for construction of the process message
				AnimalInfo_Visibility.UpdateStatus(true, true);
				Images_Visibility.UpdateStatus(true, true);
				Videos_Visibility.UpdateStatus(true, true);
				Owners_Visibility.UpdateStatus(true, true);
				Breeders_Visibility.UpdateStatus(true, true);
				Breeds_Visibility.UpdateStatus(true, true);
				Results_Visibility.UpdateStatus(true, true);

				// Make loading placeholder invisible, if data loading will be started
				this.ImagePlaceholderVisible = false;
				this.ImagesVisible = false;
				this.VideoPlaceholderVisible = false;
				this.VideosVisible = false;

				// Number of items shown depends on display size and orientation
				UpdateItemCounter();

				if (IgnoreCache)
				{
					// Removes this animal's stored images from the image repository, then rewinds
					// both paging jobs and empties the container lists, so the container builders
					// start from empty lists.
					await DeleteOldImages();

					this.ImageLoading_ProcessJob.Reset();
					this.VideoLoading_ProcessJob.Reset();

					ImageContainers?.Clear();
					VideoContainers?.Clear();
				}

				// Switched to the larger size just before fetching the animal; the father and
				// mother fetches below use the same setting.
				m_DataService.ImageDim = ImageDimension.DIM_Types.DIM_640_480;
				CurrentAnimal = await m_DataService.Get(m_Animal_ID, IgnoreCache);
				// The favorite flags are computed from CurrentAnimal, so they are refreshed by
				// hand after it changes.
				RaisePropertyChanged(() => this.Favorites_Enabled_Visible);
				RaisePropertyChanged(() => this.Favorites_Disabled_Visible);

				if (CurrentAnimal != null)
				{
					Title = CurrentAnimal.Name;

					// The second argument is true when the animal has no results, the same
					// emptiness test used for the other sections below.
					Results_Visibility.UpdateStatus(false, !CurrentAnimal.HasResults);

					AnimalInfo = await BuildAnimalInfo();

					// Finish loading animal data
					AnimalInfo_Visibility.UpdateStatus(false);
					// Collapse animal info on loading
					AnimalInfo_Visibility.CollapseSection();

					// Load breeder
					await AnimalBreederDataService.LoadAndResolveBreeder(CurrentAnimal, IgnoreCache);
					// The first breeder's name fills the breeder row, and its ID goes into
					// Action_Value for the row's click action. With no breeder the row gets an
					// empty value. The progress indicator is turned off in both cases.
					if (CurrentAnimal.Breeders != null && CurrentAnimal.Breeders.Count > 0)
						UpdateAnimalInfo(ContentDataItem.ContentTypes.Breeder, CurrentAnimal.Breeders[0].Name, false, CurrentAnimal.Breeders[0].ID);
					else
						UpdateAnimalInfo(ContentDataItem.ContentTypes.Breeder, "", false);

					// Load father
					if (CurrentAnimal.Father_ID != 0)
						CurrentAnimal.Father = await m_DataService.Get(CurrentAnimal.Father_ID, IgnoreCache);
					// A Father_ID of 0 skips the fetch, and whenever Father is null the row shows
					// "-". The mother row below follows the same rule.
					UpdateAnimalInfo(ContentDataItem.ContentTypes.Father, (CurrentAnimal.Father != null) ? CurrentAnimal.Father.Name : "-", false);

					// Load mother
					if (CurrentAnimal.Mother_ID != 0)
						CurrentAnimal.Mother = await m_DataService.Get(CurrentAnimal.Mother_ID, IgnoreCache);
					UpdateAnimalInfo(ContentDataItem.ContentTypes.Mother, (CurrentAnimal.Mother != null) ? CurrentAnimal.Mother.Name : "-", false);


					// Load owner
					await AnimalOwnerDataService.LoadAndResolveOwner(CurrentAnimal, IgnoreCache);
					// Owner containers and the owners section are updated only when at least one
					// owner exists. Otherwise OwnerContainers and Owners_Visibility keep whatever
					// state they had.
					if (CurrentAnimal.Owners != null && CurrentAnimal.Owners.Count > 0)
					{
						AddOwnersAsContainer(CurrentAnimal.Owners);

						Owners_Visibility.UpdateStatus(false, CurrentAnimal == null || CurrentAnimal.Owners == null || CurrentAnimal.Owners.Count == 0);
						Owners_Visibility.CollapseSection();
					}

					// Load breeders beside animal breeder
					await AnimalBreederDataService.LoadAndResolveBreeder(CurrentAnimal, IgnoreCache);
					// Same rule as for owners: a null or empty breeder list leaves
					// BreederContainers and Breeders_Visibility unchanged.
					if (CurrentAnimal.Breeders != null && CurrentAnimal.Breeders.Count > 0)
					{
						AddBreedersAsContainer(CurrentAnimal.Breeders);

						Breeders_Visibility.UpdateStatus(false, CurrentAnimal == null || CurrentAnimal.Breeders == null || CurrentAnimal.Breeders.Count == 0);
						Breeders_Visibility.CollapseSection();
					}

					// Load breeds
					await AnimalBreedDataService.LoadAndResolveBreeds(CurrentAnimal, IgnoreCache);
					// AddBreedsAsContainer ignores a null list, but the section status is set
					// either way and marks it empty when there are no breeds.
					AddBreedsAsContainer(CurrentAnimal.Breeds);

					Breeds_Visibility.UpdateStatus(false, CurrentAnimal == null || CurrentAnimal.Breeds == null || CurrentAnimal.Breeds.Count == 0);

					// Load images
					ImageLoading_ProcessJob.Limit = MaxImageItems;
					// The returned page is turned into containers, but the emptiness checks below
					// look at CurrentAnimal.Images instead.
					List<Image> Images = await AnimalImageDataService.LoadImages(CurrentAnimal, ImageLoading_ProcessJob, IgnoreCache);
					AddImagesAsContainer(Images);

					Images_Visibility.UpdateStatus(false, CurrentAnimal == null ||
												   CurrentAnimal.Images == null || CurrentAnimal.Images.Count == 0);
					ImagePlaceholderVisible = CurrentAnimal == null
												   || CurrentAnimal.Images == null
												   || CurrentAnimal.Images.Count == 0;
					ImagesVisible = !ImagePlaceholderVisible;

					// Load videos
					VideoLoading_ProcessJob.Limit = MaxVideoItems;
					// The return value of LoadVideos is not used; containers are built from
					// CurrentAnimal.Videos after the call.
					await AnimalVideoDataService.LoadVideos(CurrentAnimal, VideoLoading_ProcessJob, IgnoreCache);
					AddVideosAsContainer(CurrentAnimal.Videos);

					Videos_Visibility.UpdateStatus(false, CurrentAnimal == null
												   || CurrentAnimal.Videos == null || CurrentAnimal.Videos.Count == 0);
					VideoPlaceholderVisible = CurrentAnimal == null
												   || CurrentAnimal.Videos == null
												   || CurrentAnimal.Videos.Count == 0;
					VideosVisible = !VideoPlaceholderVisible;
				}
				else
					this.AnimalInfo = null;
			}
			finally
			{
				// Collapse whole page AFTER altering images and videos, because otherwise processing overlay is visible
				AnimalInfo_Visibility.UpdateStatus(false);
				Images_Visibility.UpdateStatus(false);
				Videos_Visibility.UpdateStatus(false);
				Owners_Visibility.UpdateStatus(false);
				Breeders_Visibility.UpdateStatus(false);
				Breeds_Visibility.UpdateStatus(false);
				Results_Visibility.UpdateStatus(false);
			}
		}


		#endregion

		#region Local Methods

		/// <summary>
		/// Builds a new list from the current containers plus one container for each incoming image
		/// not yet wrapped, matched with == on BaseEntity. For example, containers for A and B plus
		/// incoming B and C give A, B, C. Assigning a fresh list makes the setter raise
		/// ImageContainers, and the header text is refreshed because its count changed. A null
		/// argument changes nothing.
		/// </summary>
		void AddImagesAsContainer(List<Image> animalImages)
		{
			if (animalImages == null)
				return;

			List<ImageContainer> ImgContainers = ImageContainers == null
				? new List<ImageContainer>() : new List<ImageContainer>(ImageContainers);

			foreach (Image image in animalImages)
				if (!(ImageContainers != null && ImageContainers.Find(ac => ac.BaseEntity == image) != null))
					ImgContainers.Add(new ImageContainer(this, image));

			this.ImageContainers = ImgContainers;
			RaisePropertyChanged(() => ImageContainers);

			RaisePropertyChanged(() => ImagesHeaderText);
		}

		/// <summary>
		/// Same merge as for images, applied to videos. Callers pass the whole CurrentAnimal.Videos
		/// list, so videos already wrapped are skipped and only new ones are appended.
		/// </summary>
		void AddVideosAsContainer(List<Video> animalVideos)
		{
			if (animalVideos == null)
				return;

			List<VideoContainer> VdContainers = VideoContainers == null
				? new List<VideoContainer>() : new List<VideoContainer>(VideoContainers);

			foreach (Video video in animalVideos)
				if (!(VideoContainers != null && VideoContainers.Find(ac => ac.BaseEntity == video) != null))
					VdContainers.Add(new VideoContainer(this, video));

			this.VideoContainers = VdContainers;
			RaisePropertyChanged(() => VideoContainers);

			RaisePropertyChanged(() => VideosHeaderText);
		}

		/// <summary>
		/// Owners replace the list outright instead of being merged; each call builds a fresh
		/// container list, and a null argument keeps the old one.
		/// </summary>
		void AddOwnersAsContainer(List<Member> animalOwners)
		{
			if (animalOwners == null)
				return;

			OwnerContainers = animalOwners.Select(o => new MemberContainer
			(this, o)).ToList();
		}

		void AddBreedersAsContainer(List<Member> animalBreeders)
		{
			if (animalBreeders == null)
				return;

			BreederContainers = animalBreeders.Select(o => new MemberContainer
			(this, o)).ToList();
		}

		/// <summary>
		/// Each breed's Companion is the other parent: the father when the current animal is the
		/// breed's mother, otherwise the mother.
		/// </summary>
		void AddBreedsAsContainer(List<Breed> animalBreeds)
		{
			if (animalBreeds == null)
				return;

			BreedContainers = animalBreeds.Select(b => new BreedContainer(this, b)
			{
				Companion = this.CurrentAnimal.ID == b.Mother_ID ? b.Father : b.Mother
			}).ToList();
		}


		/// <summary>
		/// Runs the repository deletion on the thread pool; LoadDataAsync awaits it before
		/// resetting the paging jobs.
		/// </summary>
		Task DeleteOldImages() => Task.Run(() => Mvx.IoCProvider.Resolve<IImageRepositoryService>().DeleteAllAnimalImages(m_Animal_ID));
		/// <summary>
		/// Builds the info rows on a worker thread in display order. The breeder, father and mother
		/// rows start with no value and a progress indicator, and LoadDataAsync fills them later
		/// through UpdateAnimalInfo, matching on ContentType. Both pedigree number rows share the
		/// Pedigree_Number type, so a lookup by that type finds only the first one.
		/// </summary>
		Task<List<ContentDataItem>> BuildAnimalInfo() => Task.Run(() => new List<ContentDataItem>
		{
			new ContentDataItem
			{
				// Any gender other than Male shows the female text.
				ContentType = ContentDataItem.ContentTypes.Gender,
				LabelText = this.TextSource.GetText("lbl_gender"),
				ValueText = CurrentAnimal.GenderType == Animal.GenderTypes.Male
					? this.TextSource.GetText("gender_value_male")
					: TextSource.GetText("gender_value_female")
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Birthday,
				LabelText=this.TextSource.GetText("lbl_birthday"),
				ValueText = CurrentAnimal.Birthday_Formatted,
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Deathday,
				LabelText = this.TextSource.GetText("lbl_deathday"),
				ValueText = CurrentAnimal.Deathday_Formatted
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Height_And_Weight,
				LabelText = this.TextSource.GetText("lbl_height_and_weight"),
				ValueText = Build_Height_And_Weight()
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Chip_Number,
				LabelText = this.TextSource.GetText("lbl_chipnumber"),
				ValueText = CurrentAnimal.Chip_Number
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Pedigree_Number,
				LabelText = this.TextSource.GetText("lbl_pedigree_number"),
				ValueText = CurrentAnimal.Pedigree_Number
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Pedigree_Number,
				LabelText = this.TextSource.GetText("lbl_pedigree_number_2"),
				ValueText = CurrentAnimal.Pedigree_Number_2
			},
			BuildPedigreeAssociationItem(),
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Breed_Organization,
				LabelText = this.TextSource.GetText("lbl_pedigree_authorization"),
				ValueText = CurrentAnimal.Breed_Organization + " " + CurrentAnimal.Breed_Umbrella_Organization
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Result,
				LabelText = this.TextSource.GetText("lbl_result"),
				ValueText = CurrentAnimal.Result
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Show_Score,
				LabelText = this.TextSource.GetText("lbl_show_score"),
				ValueText = CurrentAnimal.Show_Score
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Working_Certificate,
				LabelText = this.TextSource.GetText("lbl_working_certificate"),
				ValueText = CurrentAnimal.Working_Certificate
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Health_Results,
				LabelText = this.TextSource.GetText("lbl_health_results"),
				ValueText = CurrentAnimal.Health_Results
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Breeder,
				LabelText = this.TextSource.GetText("lbl_breeder"),
				ShowLoadProgress = true,
				ClickActionType = ClickActionTypes.Member
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Father,
				LabelText = this.TextSource.GetText("lbl_father"),
				ShowLoadProgress = true,
				ClickActionType = ClickActionTypes.Animal,
				Action_Value = CurrentAnimal.Father_ID
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Mother,
				LabelText = this.TextSource.GetText("lbl_mother"),
				ShowLoadProgress = true,
				ClickActionType = ClickActionTypes.Animal,
				Action_Value = CurrentAnimal.Mother_ID
			},
			new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Description,
				LabelText = this.TextSource.GetText("lbl_description"),
				ValueText = CurrentAnimal.Description
			}
		});

		/// <summary>
		/// Chooses between three forms. Without an umbrella association, only the association is
		/// shown. When the association and umbrella IDs match, only the umbrella is shown.
		/// Otherwise the umbrella is the main value and the association the second one, with
		/// HasMoreValues set.
		/// </summary>
		ContentDataItem BuildPedigreeAssociationItem()
		{
			if (String.IsNullOrEmpty(CurrentAnimal.Pedigree_Umbrella_Association))
				return new ContentDataItem
				{
					ContentType = ContentDataItem.ContentTypes.Pedigree_Association,
					LabelText = this.TextSource.GetText("lbl_pedigree_association"),
					ValueText = CurrentAnimal.Pedigree_Association,
					IsImage = true,
				};
			if (CurrentAnimal.Pedigree_Association_Id == CurrentAnimal.Pedigree_Umbrella_Association_Id)
				return new ContentDataItem
				{
					ContentType = ContentDataItem.ContentTypes.Pedigree_Association,
					LabelText = this.TextSource.GetText("lbl_pedigree_association"),
					ValueText = CurrentAnimal.Pedigree_Umbrella_Association,
					IsImage = true
				};
			return new ContentDataItem
			{
				ContentType = ContentDataItem.ContentTypes.Pedigree_Association,
				LabelText = this.TextSource.GetText("lbl_pedigree_association"),
				ValueText = CurrentAnimal.Pedigree_Umbrella_Association,
				ValueSecondText = CurrentAnimal.Pedigree_Association,
				IsImage = true,
				HasMoreValues = true
			};
		}

		/// <summary>
		/// Overwrites the value and progress flag of the first row with the given content type.
		/// Nothing changes if no row matches. AnimalInfo must already be set.
		/// </summary>
		void UpdateAnimalInfo(ContentDataItem.ContentTypes Content_Type, string NewValue, bool ShowLoadProgress)
		{
			for (int i = 0; i < AnimalInfo.Count; i++)
			{
				if (AnimalInfo[i].ContentType == Content_Type)
				{
					AnimalInfo[i].ValueText = NewValue;
					AnimalInfo[i].ShowLoadProgress = ShowLoadProgress;
					break;
				}
			}
		}

		/// <summary>
		/// Same as the overload above, and also replaces the row's Action_Value, which is how the
		/// breeder row gets its member ID.
		/// </summary>
		void UpdateAnimalInfo(ContentDataItem.ContentTypes Content_Type, string NewValue, bool ShowLoadProgress, object Action_Value)
		{
			for (int i = 0; i < AnimalInfo.Count; i++)
			{
				if (AnimalInfo[i].ContentType == Content_Type)
				{
					AnimalInfo[i].ValueText = NewValue;
					AnimalInfo[i].ShowLoadProgress = ShowLoadProgress;
					AnimalInfo[i].Action_Value = Action_Value;
					break;
				}
			}
		}

		// Returns height and weight with their units, e.g. "60 cm / 30 kg"
		string Build_Height_And_Weight()
		{
			// A height or weight of 0 counts as missing, and its half shows the no-value text
			// instead. Height 0 with weight 30 gives the no-value text, then " / 30 ", then the
			// kilogram unit.
			string Height_And_Weight = CurrentAnimal.Height == 0
				? string.Format("{0} / ", this.TextSource.GetText("no_value"))
				: string.Format("{0} {1} / ", CurrentAnimal.Height.ToString(), this.TextSource.GetText("unit_centimetre"));

			Height_And_Weight = CurrentAnimal.Weight == 0
				? Height_And_Weight + string.Format("{0}", this.TextSource.GetText("no_value"))
				: Height_And_Weight + string.Format("{0} {1}", CurrentAnimal.Weight.ToString(), this.TextSource.GetText("unit_kilogram"));

			return Height_And_Weight;
		}

		/// <summary>
		/// Declared async void, so a failing navigation is not returned to the command that called
		/// it.
		/// </summary>
		private async void ShowMember(Member member)
		{
			await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>
				(new MemberViewModel.InitParameter { Member_ID = member.ID });
		}

		/// <summary>
		/// Passes the container's position in ImageContainers so the image page opens at that
		/// image; IndexOf gives -1 for a container not in the list.
		/// </summary>
		private async void ShowImage(ImageContainer image)
		{
			await NavigationService.Navigate<ImageViewModel, ImageViewModel.InitParameter>(
				new ImageViewModel.InitParameter
				{
					Image_Ref_Type = Image.ImageRefTypes.Animal,
					Referrer_ID = CurrentAnimal.ID,
					Initial_Image_Pos = ImageContainers.IndexOf(image)
				});
		}

		/// <summary>
		/// Does nothing when no animal is loaded or it has no thumbnail; otherwise the single
		/// thumbnail opens with starting position 1.
		/// </summary>
		private async void ShowAnimalThumbnail()
		{
			if (String.IsNullOrEmpty(CurrentAnimal?.Thumbnail))
				return;

			await NavigationService.Navigate<ImageViewModel, ImageViewModel.InitParameter>(
				new ImageViewModel.InitParameter
				{
					Image_Ref_Type = Image.ImageRefTypes.SingleAnimal,
					AnimalThumbnail = CurrentAnimal.Thumbnail,
					Initial_Image_Pos = 1
				});

		}

		/// <summary>
		/// Premium videos open only for members who pass the premium role check; anyone else gets
		/// ShowPremiumHint instead of navigation. The player receives the source, thumbnail,
		/// description and audio flag directly from the video.
		/// </summary>
		private async void ShowVideo(Video video)
		{
			if (video.IsPremium && !RoleHelper.CheckRole(Member.AccountTypes.Premium, true))
			{
				ShowPremiumHint = true;
			}
			else
			{
				await NavigationService.Navigate<VideoViewModel, VideoViewModel.InitParameter>(
					new VideoViewModel.InitParameter
					{
						Init_Type = VideoViewModel.InitParameter.InitType.FromObject,
						Ref_Type = Video.RefTypes.Animal,
						Local_ID = video.ID,
						IsPremium = video.IsPremium,
						Source = video.Source,
						Thumbnail = video.Thumbnail,
						Description = video.Description,
						HasAudio = video.HasAudio
					});
			}
		}

		/// <summary>
		/// The ownership check is awaited while the parameter is built, so navigation starts only
		/// after the user profile lookup finishes.
		/// </summary>
		private async void ShowPedigreeView(int animal_id)
		{
			await NavigationService.Navigate<PedigreeViewModel, PedigreeViewModel.InitParameter>(
				new PedigreeViewModel.InitParameter
				{
					Animal_ID = animal_id,
					IsOwnAnimal = await IsOwnAnimalAsync()
				});
		}

		/// <summary>
		/// Uses the same ownership check as the pedigree page, with the animal as the result
		/// source.
		/// </summary>
		private async void ShowResultView(int animal_id)
		{
			await NavigationService.Navigate<ResultViewModel, ResultViewModel.InitParameter>(
				new ResultViewModel.InitParameter
				{
					Source_ID = animal_id,
					Source = ResultViewModel.ResultSource.Animal,
					IsOwnAnimal = await IsOwnAnimalAsync()
				});
		}

		/// <summary>
		/// The breed ID is stored in the workflow service under this view model's name before
		/// navigating, so it is already there when the breed page opens.
		/// </summary>
		private async void ShowBreed(Breed breed)
		{
			WorkflowItem<int> workflowItem = new WorkflowItem<int>("BreedID", breed.ID);
			m_WorkflowService.PutItem("AnimalViewModel", workflowItem);

			await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>
				(new BreedViewModel.InitParameter { Breed_ID = breed.ID });
		}

		/// <summary>
		/// Flips the current state; CurrentAnimal must be loaded.
		/// </summary>
		private void ToggleFavorite()
		{
			ToggleFavorite(!CurrentAnimal.IsFavorite);
		}
		/// <summary>
		/// Runs inside ProcessJob's small loading block. The notifications come after the awaited
		/// subscribe or unsubscribe, so the favorite buttons re-read IsFavorite only once the
		/// service call has returned.
		/// </summary>
		private void ToggleFavorite(bool EnableFavorite)
		{
			ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.SmallBlock,
				async () =>
				{
					IFavoriteAnimalDataService FavoriteService = Mvx.IoCProvider.Resolve<IFavoriteAnimalDataService>();

					if (EnableFavorite)
						await FavoriteService.Subscribe(CurrentAnimal);
					else
						await FavoriteService.Unsubscribe(CurrentAnimal);

					RaisePropertyChanged(() => CurrentAnimal);
					RaisePropertyChanged(() => Favorites_Disabled_Visible);
					RaisePropertyChanged(() => Favorites_Enabled_Visible);
				});
		}

		/// <summary>
		/// Returns early when the animal reports all images loaded; otherwise the fetch runs in the
		/// image job without blocking the page.
		/// </summary>
		public void LoadMoreImages()
		{
			if (CurrentAnimal != null && CurrentAnimal.AllImagesLoaded) return;
			ImageLoading_ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.NoBlock, LoadMoreImagesAsync);
		}

		/// <summary>
		/// Marks the images section as loading and refreshes the maxima for the current display. It
		/// then fetches the next page only if the job reports more pages. The finally block clears
		/// the loading status even on an early return or an error.
		/// </summary>
		public async Task LoadMoreImagesAsync()
		{
			try
			{
				Images_Visibility.UpdateStatus(true, false);
				UpdateItemCounter();

				if (!ImageLoading_ProcessJob.HasMorePages)
					return;

				AddImagesAsContainer(await AnimalImageDataService.LoadImages(CurrentAnimal, ImageLoading_ProcessJob, false));
			}
			finally
			{
				Images_Visibility.UpdateStatus(false, false);
			}
		}

		public void LoadMoreVideos()
		{
			if (CurrentAnimal != null && CurrentAnimal.AllVideosLoaded) return;
			VideoLoading_ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.NoBlock, LoadMoreVideosAsync);
		}

		/// <summary>
		/// Same steps as the image variant. Containers are rebuilt from CurrentAnimal.Videos, and
		/// AddVideosAsContainer skips videos already shown.
		/// </summary>
		public async Task LoadMoreVideosAsync()
		{
			try
			{
				Videos_Visibility.UpdateStatus(true, false);
				UpdateItemCounter();

				if (!VideoLoading_ProcessJob.HasMorePages)
					return;

				await AnimalVideoDataService.LoadVideos(CurrentAnimal, VideoLoading_ProcessJob, false);
				AddVideosAsContainer(CurrentAnimal.Videos);
			}
			finally
			{
				Videos_Visibility.UpdateStatus(false, false);
			}
		}

		/// <summary>
		/// Sets how many images and videos to show: on a phone 4 in portrait and 8 in landscape, on
		/// a tablet 8 in portrait and 12 in landscape. Each matched case returns, and any other
		/// size or orientation reaches the throw. The values take effect only where a job's Limit
		/// is set from them, as in LoadDataAsync.
		/// </summary>
		public void UpdateItemCounter()
		{
			if (!m_AutoUpdateItemCounter)
				return;

			switch (App.Display_Size)
			{
				case App.DisplaySize.Phone:
					switch (App.Display_Orientation)
					{
						case App.DisplayOrientation.Portrait:
							this.MaxImageItems = 4;
							this.MaxVideoItems = 4;
							return;
						case App.DisplayOrientation.Landscape:
							this.MaxImageItems = 8;
							this.MaxVideoItems = 8;
							return;
					}
					break;
				case App.DisplaySize.Tablet:
					switch (App.Display_Orientation)
					{
						case App.DisplayOrientation.Portrait:
							this.MaxImageItems = 8;
							this.MaxVideoItems = 8;
							return;
						case App.DisplayOrientation.Landscape:
							this.MaxImageItems = 12;
							this.MaxVideoItems = 12;
							return;
					}
					break;
			}

			throw new NotImplementedException("Display property not implemented");
		}

		/// <summary>
		/// Declared async void, so exceptions cannot reach the caller and are handed to OnError
		/// here. The small loading block stays up during the lock check and navigation. When
		/// uploads are locked, the hint is triggered and the return still passes through finally,
		/// which stops the loading block.
		/// </summary>
		public async void AddPicture()
		{
			try
			{
				ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.SmallBlock);

				ImageUploadLocked = await AnimalImageDataService.ImagesLocked(CurrentAnimal);

				if (ImageUploadLocked)
				{
					ShowUploadLockHint = true;
					return;
				}

				await NavigationService.Navigate<MediaUploadViewModel, MediaUploadViewModel.InitParameter>(
											new MediaUploadViewModel.InitParameter
											{
												SourceID = CurrentAnimal.ID,
												MediaType = MediaUploadViewModel.MediaTypes.AnimalImage
											});
			}
			catch (Exception e)
			{
				OnError(e);
			}
			finally
			{
				ProcessJob.OnProcessingStopped();
			}
		}

		/// <summary>
		/// Same flow as AddPicture, using the video lock check and the video upload type.
		/// </summary>
		public async void AddVideo()
		{
			try
			{
				ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.SmallBlock);

				VideoUploadLocked = await AnimalVideoDataService.VideosLocked(CurrentAnimal);
				if (VideoUploadLocked)
				{
					ShowUploadLockHint = true;
					return;
				}

				await NavigationService.Navigate<MediaUploadViewModel, MediaUploadViewModel.InitParameter>(
											new MediaUploadViewModel.InitParameter
											{
												SourceID = CurrentAnimal.ID,
												MediaType = MediaUploadViewModel.MediaTypes.AnimalVideo
											});
			}
			catch (Exception e)
			{
				OnError(e);
			}
			finally
			{
				ProcessJob.OnProcessingStopped();
			}
		}

		/// <summary>
		/// Server errors with a known number are wrapped in a specific exception that carries a
		/// localized message and the original as inner exception; for example, AnimalNotFound
		/// becomes AnimalNotFoundException. Any other number, a ServerErrorException without a
		/// server error, and every other exception go to the base handler unchanged.
		/// </summary>
		public override void OnError(Exception exception)
		{
			if (exception is ServerErrorException)
			{
				ServerErrorException ex = exception as ServerErrorException;
				if (ex.IsServerError)
				{
					switch (ex.ServerError.ErrorNumber)
					{
						case (int)CommonApiErrors.AnimalNotFound:
							base.OnError(new AnimalNotFoundException(GlobalTextSource.GetText("exception_animal_not_found"), ex));
							break;
						case (int)CommonApiErrors.SubscriptionFailed:
							base.OnError(new SubscriptionFailedException(GlobalTextSource.GetText("exception_subscription_failed"), ex));
							break;
						default:
							base.OnError(exception);
							break;
					}

					// Returning here keeps the call below from reporting the same error a second
					// time.
					return;
				}

			}

			base.OnError(exception);
		}

		#endregion

		#region Inner Classes

		/// <summary>
		/// Navigation parameter naming the animal to show; Prepare reads only Animal_ID.
		/// </summary>
		public class InitParameter : IInitParameter
		{
			public int Animal_ID { get; set; }
		}

		#endregion
	}
}
