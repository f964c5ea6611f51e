/*
 * Shows one album's images page by page and lets the owner switch into edit modes that change what
 * tapping an image does. ProcessJob, from the paginated base class, holds the page size, the total
 * and the remaining pages. Both LoadDataAsync and LoadMoreImagesAsync read it and append new
 * images to CurrentAlbum.Images and ImageContainers together. Each ImageContainer wraps one image
 * and sends taps back through SelectImageCommand. OnImageClicked then navigates, marks a main
 * picture or toggles delete selection, depending on EditMode. LeaveEditMode applies the current
 * mode's action and returns to None.
 */
using Echo.Entities;
using Echo.Services.Network.ChangeData;
using Joker.Job;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services.Network.Album;
using Quatetro.Services.Network.Image;
using Quatetro.Utils;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Quatetro.ViewModels {
	public class AlbumViewModel : Common.BaseJobPaginatedViewModel, IMvxViewModel<AlbumViewModel.InitParameter> {
		#region InitParameter
		/// <summary>
		/// Prepare copies these values in, and Album_ID is stored without raising a change
		/// notification.
		/// </summary>
		public class InitParameter : IInitParameter {
			public int Album_ID { get; set; }
			public bool IsOwnAlbum { get; set; }
		}
		#endregion

		#region Properties
		private bool m_AcceptChangesButtonVisible;
		public bool AcceptChangesButtonVisible {
			get { return m_AcceptChangesButtonVisible; }
			set {
				m_AcceptChangesButtonVisible = value;
				RaisePropertyChanged(() => AcceptChangesButtonVisible);
			}
		}

		/// <summary>
		/// In None a tap opens the image viewer, while the other modes make taps select images
		/// instead.
		/// </summary>
		public enum EditModes { None, DeleteImages, SelectMainImage, EditAlbumData };

		private EditModes m_EditMode;
		public EditModes EditMode {
			get { return m_EditMode; }
			set {
				m_EditMode = value;
				// IMvxLog is resolved from the container on every set.
				MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), $"EditMode: {value}");
				RaisePropertyChanged(() => EditMode);
			}
		}
		/// <summary>
		/// Pairs an image with a Checked flag for selection display. It reaches the parent view
		/// model through TryGetTarget and ignores taps when that fails.
		/// </summary>
		public class ImageContainer : BaseContainer<AlbumViewModel, Image> {
			private bool m_Checked;
			public ImageContainer(AlbumViewModel viewModel, Image entity) : base(viewModel, entity) { }
			public ICommand DeleteImageCommand {
				get {
					return new MvxCommand(() => {
						ParentViewModel.DeleteImage(this);
					});
				}
			}
			public bool Checked {
				get { return m_Checked; }
				set {
					m_Checked = value;
					RaisePropertyChanged(() => Checked);
				}
			}

			/// <summary>
			/// In any edit mode the checkbox flips first, then the tap is routed into
			/// OnImageClicked. In DeleteImages this keeps Checked and CheckedItemIDs toggling
			/// together.
			/// </summary>
			protected override void ItemSelected(Image item) {
				if (m_ParentViewModel.TryGetTarget(out AlbumViewModel viewModel)) {
					if (viewModel.EditMode != EditModes.None) {
						//needed to check images before deleting then!
						Checked = !Checked;
					}
					if (viewModel.SelectImageCommand.CanExecute(item)) {
						viewModel.SelectImageCommand.Execute(item);
					}
				}
			}
		}

		/// <summary>
		/// Kept in step with CurrentAlbum.Images: both get the same images appended in the same
		/// order.
		/// </summary>
		private List<ImageContainer> m_ImageContainers = new List<ImageContainer>();
		public List<ImageContainer> ImageContainers {
			get {
				return m_ImageContainers;
			}
			set {
				m_ImageContainers = value;
				RaisePropertyChanged(() => ImageContainers);
			}
		}

		/// <summary>
		/// Image IDs marked for deletion. OnImageClicked adds and removes entries in place, which
		/// raises no property change.
		/// </summary>
		private List<int> m_CheckedItemIDs = new List<int>();
		public List<int> CheckedItemIDs {
			get {
				return m_CheckedItemIDs;
			}
			set {
				m_CheckedItemIDs = value;
				RaisePropertyChanged(() => CheckedItemIDs);
			}
		}

		/// <summary>
		/// Holds the thumbnail of the image last tapped in SelectMainImage mode.
		/// </summary>
		private string m_NewMainPicture;
		public string NewMainPicture {
			get { return m_NewMainPicture; }
			set {
				m_NewMainPicture = value;
				RaisePropertyChanged(() => NewMainPicture);
			}
		}

		private Image m_PictureToAdd;
		public Image PictureToAdd {
			get {
				return m_PictureToAdd;
			}
			set {
				m_PictureToAdd = value;
				RaisePropertyChanged(() => PictureToAdd);
			}
		}

		#region [Album]
		private string m_NewName;
		public string NewName {
			get {
				return m_NewName;
			}
			set {
				m_NewName = value;
				RaisePropertyChanged(() => NewName);
			}
		}
		private string m_NewLocation;
		public string NewLocation {
			get {
				return m_NewLocation;
			}
			set {
				m_NewLocation = value;
				RaisePropertyChanged(() => NewLocation);
			}
		}
		private DateTime m_NewDate;
		public DateTime NewDate {
			get {
				return m_NewDate;
			}
			set {
				m_NewDate = value;
				RaisePropertyChanged(() => NewDate);
			}
		}

		private int m_Album_ID;
		public int Album_ID {
			get { return m_Album_ID; }
			set { m_Album_ID = value; }
		}
		private Album m_CurrentAlbum;
		public Album CurrentAlbum {
			get { return m_CurrentAlbum; }
			set {
				m_CurrentAlbum = value;
				RaisePropertyChanged(() => CurrentAlbum);
			}
		}
		private bool m_IsOwnAlbum;
		public bool IsOwnAlbum {
			get { return m_IsOwnAlbum; }
			set {
				m_IsOwnAlbum = value;
				RaisePropertyChanged(() => IsOwnAlbum);
			}
		}
		private bool m_ShowDialog;
		public bool ShowDialog {
			get { return m_ShowDialog; }
			set {
				m_ShowDialog = value;
				RaisePropertyChanged(() => ShowDialog);
			}
		}
		#endregion //[Album]
		#endregion

		#region Commands
		public ICommand LeaveEditModeCommand {
			get {
				return new MvxCommand(LeaveEditMode);
			}
		}
		/// <summary>
		/// Each read builds a new command, so ItemSelected calls CanExecute and Execute on two
		/// separate instances. With no predicate supplied, CanExecute is true.
		/// </summary>
		public ICommand SelectImageCommand {
			get {
				return new MvxCommand<Image>((Image image) => {
					OnImageClicked(image);
				});
			}
		}

		public ICommand DeleteAlbumCommand {
			get {
				return new MvxCommand(() => {
					DeleteAlbum();
					ShowDialog = false;
				});
			}
		}
		public ICommand CancelCommand {
			get {
				return new MvxCommand(() => {
					ShowDialog = false;
				});
			}
		}
		public ICommand AddImageCommand {
			get {
				return new MvxCommand(AddPictures);
			}
		}
		#endregion

		#region Constructor & Lifecycle & Prepare
		protected readonly IAlbumDataService m_DataService;
		protected readonly IAlbumImageDataService m_AlbumImageDataService;
		public AlbumViewModel(IAlbumDataService DataService, IAlbumImageDataService AlbumImageDataService) {
			m_DataService = DataService;
			m_AlbumImageDataService = AlbumImageDataService;
			// Sets the thumbnail dimension that image requests ask for, and 12 images per page.
			m_AlbumImageDataService.ImageDim = Quatetro.Utils.ImageDimension.DIM_Types.DIM_200_150;
			ProcessJob.Limit = 12;
		}

		public void Prepare(InitParameter parameter) {
			m_Album_ID = parameter.Album_ID;
			IsOwnAlbum = parameter.IsOwnAlbum;
		}
		#endregion //Constructor & Lifecycle & Prepare

		#region LoadDataAsync
		/// <summary>
		/// With IgnoreCache, paging state, the image repository and both lists are cleared, so
		/// loading restarts from the first page. Otherwise, if no total is known yet, a separate
		/// request is made only to read MetaData.Total, and a missing response or metadata counts
		/// as 0.
		/// </summary>
		public override async Task LoadDataAsync(bool IgnoreCache) {
			if (IgnoreCache) {
				ProcessJob.Reset();
				m_AlbumImageDataService.Repository.Clear();
				if (CurrentAlbum != null) {
					CurrentAlbum.Images = new List<Image>();
				}
				ImageContainers = new List<ImageContainer>();
			} else if (ProcessJob.Total == 0) {
				var response = await m_AlbumImageDataService.GetCollection(Album_ID, 1, 0, true);
				ProcessJob.UpdateTotal(response?.MetaData?.Total ?? 0);
			}

			// The album is fetched after the reset. IsOwnAlbum is re-raised so bindings that
			// depend on both values refresh once the album is present.
			CurrentAlbum = await m_DataService.Get(Album_ID, IgnoreCache);
			RaisePropertyChanged(() => IsOwnAlbum);
			if (CurrentAlbum != null) {
				var images = await m_AlbumImageDataService.GetCollection(CurrentAlbum.ID, ProcessJob, IgnoreCache);
				// An album that already has a list gets the page appended. A null list is
				// replaced, together with the containers.
				if (CurrentAlbum.Images != null) {
					CurrentAlbum.Images.AddRange(images);
					ImageContainers.AddRange(images.Select(i => new ImageContainer(this, i)).ToList());
				} else {
					CurrentAlbum.Images = new List<Image>(images);
					ImageContainers = images.Select(i => new ImageContainer(this, i)).ToList();
				}
				// ImageCount takes the server total, not the loaded count. For example, with 30
				// images on the server and one page of 12 loaded, it is set to 30.
				CurrentAlbum.ImageCount = ProcessJob.Total;
				
				m_DataService.Repository.Update(CurrentAlbum);
				RaisePropertyChanged(() => CurrentAlbum);
				RaisePropertyChanged(() => ImageContainers);
			}
		}


		public override void PaginateNext() {
			LoadMoreImages();
		}
		/// <summary>
		/// Also returns once the album reports all images loaded. Otherwise the fetch runs inside
		/// ProcessJob as a pagination loading block.
		/// </summary>
		public void LoadMoreImages() {
			// When CurrentAlbum is null this returns, since LoadMoreImagesAsync would
			// dereference it.
			if (CurrentAlbum is null || CurrentAlbum.AllImagesLoaded) {
				return;
			}
			ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Pagination, LoadMoreImagesAsync);
		}
		/// <summary>
		/// Fetches the next page without ignoring the cache and appends it the same way
		/// LoadDataAsync does.
		/// </summary>
		public async Task LoadMoreImagesAsync() {
			if (!ProcessJob.HasMorePages) {
				return;
			}

			var images = await m_AlbumImageDataService.GetCollection(CurrentAlbum.ID, ProcessJob, false);
			if (CurrentAlbum.Images != null) {
				CurrentAlbum.Images.AddRange(images);
				ImageContainers.AddRange(images.Select(i => new ImageContainer(this, i)).ToList());
			} else {
				CurrentAlbum.Images = new List<Image>(images);
				ImageContainers = images.Select(i => new ImageContainer(this, i)).ToList();
			}

			RaisePropertyChanged(() => CurrentAlbum);
			RaisePropertyChanged(() => ImageContainers);
		}
		#endregion

		/// <summary>
		/// Runs as async void, so navigation is not awaited by the caller. The viewer starts at the
		/// image's index in CurrentAlbum.Images.
		/// </summary>
		private async void OnImageClicked(Image image) {
			switch (EditMode) {
				case EditModes.None:
					await NavigationService.Navigate<ImageViewModel, ImageViewModel.InitParameter>(new ImageViewModel.InitParameter { 
						Initial_Image_Pos = CurrentAlbum.Images.IndexOf(image), 
						Image_Ref_Type = Image.ImageRefTypes.Album, 
						Referrer_ID = CurrentAlbum.ID 
					});
					break;
				case EditModes.SelectMainImage:
					// Every other container is unchecked, so at most the tapped one stays checked;
					// ItemSelected has already toggled the tapped one.
					foreach (var imagecontainer in ImageContainers.Where(i => i.BaseEntity.ID != image.ID)) {
						imagecontainer.Checked = false;
					}
					NewMainPicture = image.Thumbnail;
					break;
				case EditModes.DeleteImages:
					// A second tap on the same image removes its ID, so each ID appears at most
					// once.
					if (CheckedItemIDs.Contains(image.ID)) {
						CheckedItemIDs.Remove(image.ID);
					} else {
						CheckedItemIDs.Add(image.ID);
					}
					break;
			}
		}

		#region AlbumRefs
		public void ShowDialogBeforeDeletingAlbum() {
			OnError(new NotImplementedException("deleting albums not implemented"));
		}
		public void DeleteAlbum() {
			OnError(new NotImplementedException("deleting albums not implemented"));
		}
		public void SelectPictureBeforeSetMainPicture() {
			OnError(new NotImplementedException("selecting main picture not implemented"));
		}
		public void SetMainPicture() {
			OnError(new NotImplementedException("selecting main picture not implemented"));
		}
		/// <summary>
		/// Enters delete selection and shows the accept button, which LeaveEditMode hides again.
		/// </summary>
		public void SelectPicturesBeforeDeleting() {
			EditMode = EditModes.DeleteImages;
			AcceptChangesButtonVisible = true;
		}
		public void DeletePictures() {
			OnError(new NotImplementedException("deleting pictures not implemented"));
		}

		/// <summary>
		/// CurrentAlbum must be loaded before this runs, because its ID becomes the upload target.
		/// </summary>
		public async void AddPictures() {
			await NavigationService.Navigate<MediaUploadViewModel, MediaUploadViewModel.InitParameter>(new MediaUploadViewModel.InitParameter { SourceID = CurrentAlbum.ID, MediaType = MediaUploadViewModel.MediaTypes.AlbumImage });
		}

		public void EditAlbumData() {
			OnError(new NotImplementedException("editing album data not implemented"));
		}
		#endregion //AlbumRefs

		/// <summary>
		/// Whatever the mode, the view ends in None with the accept button hidden after the mode's
		/// action is attempted.
		/// </summary>
		public void LeaveEditMode() {
			switch (EditMode) {
				case EditModes.DeleteImages:
					DeletePictures();
					break;
				case EditModes.EditAlbumData:
					EditAlbumData();
					break;
				case EditModes.SelectMainImage:
					SetMainPicture();
					break;
				default:
					break;
			}
			EditMode = EditModes.None;
			AcceptChangesButtonVisible = false;
		}

		#region Callbacks
		/// <summary>
		/// Sends the container's position in ImageContainers, which is -1 if the container is
		/// absent. An error result is rethrown so the catch passes it to OnError along with any
		/// other exception. Success reloads through RefreshData.
		/// </summary>
		public async void DeleteImage(ImageContainer image) {
			try {
				int pos = ImageContainers.IndexOf(image);
				ChangeResult result = await m_DataService.DeleteImages(CurrentAlbum, new int[] { pos });
				if (result.IsError) {
					throw new Exception(result.ErrorMessage);
				} else {

					RefreshData();
				}
			} catch (Exception e) {
				OnError(e);
			}
		}
		#endregion
	}
}
