/*
 * Shows a pageable image gallery for an animal, an album or a news item, or a single animal
 * thumbnail, and drives swiping, a timed slideshow and the on-screen overlays. Prepare stores the
 * referrer and source type. LoadDataAsync then picks a loader by that type, feeds totals and item
 * counts into the inherited ProcessJob and appends each page through AddImages. Position is the
 * shared cursor: setting it updates CurrentImage and the counter, and asks for the next page when
 * fewer than three loaded images lie ahead.
 */
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Services.Network.CommonChilds;
using Quatetro.Services.Network.Image;
using Quatetro.Services.Network.News;
using Quatetro.Services.Repository;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Quatetro.ViewModels
{
    public class ImageViewModel : BaseJobPaginatedViewModel, IMvxViewModel<ImageViewModel.InitParameter>
    {
        public class InitParameter : IInitParameter
        {
            public int Referrer_ID { get; set; }
            public Image.ImageRefTypes Image_Ref_Type { get; set; }
            public int Initial_Image_Pos { get; set; }
            public string AnimalThumbnail { get; set; }
        }

        private int m_Referrer_ID;
        private Image.ImageRefTypes m_Image_Ref_Type;
        private int m_Initial_Pos;
        private List<Image> m_Images;
        private string m_Thumbnail;
        private Image m_CurrentImage;
        private int m_Position;
        private bool m_HUD_Top_Visible = true;
        private bool m_HUD_Bottom_Visible = true;
        private bool m_SlideshowRun;
        private int m_SlideshowGeneration;

        public int Referrer_ID { get => m_Referrer_ID; set => m_Referrer_ID = value; }
        public Image.ImageRefTypes Image_Ref_Type { get => m_Image_Ref_Type; set => m_Image_Ref_Type = value; }

        public string ImageCounter
        {
            get
            {
                // Empty for zero or one image; otherwise one-based, e.g. Position 0 with a total
                // of 12 reads "1 / 12".
                if (ProcessJob.Total <= 1)
                {
                    return "";
                }
                return string.Format("{0} / {1}", Position + 1, ProcessJob.Total);
            }
        }
        public List<Image> Images
        {
            get => m_Images;
            set
            {
                // Position is reset to 0 only when the list is assigned for the first time; at
                // that moment m_Images is still null, so the Position setter neither picks a
                // CurrentImage nor paginates.
                if (m_Images == null)
                {
                    Position = 0;
                }
                m_Images = value;

                RaisePropertyChanged(() => Images);
            }
        }
        public string Thumbnail { get => m_Thumbnail; set { m_Thumbnail = value; RaisePropertyChanged(() => Thumbnail); } }
        public Image CurrentImage { get => m_CurrentImage; set { m_CurrentImage = value; RaisePropertyChanged(() => CurrentImage); } }
        public int Position
        {
            get => m_Position;
            set
            {
                m_Position = value;
                RaisePropertyChanged(() => ImageCounter);
                if (Images != null && m_Position >= 0 && m_Position < Images.Count)
                {
                    CurrentImage = Images[m_Position];
                }

                // With Images null the lifted comparison is false. Otherwise pagination is
                // requested once two or fewer images follow: with 10 loaded, positions 7 to 9
                // trigger PaginateNext.
                if(Images?.Count - 3 <= m_Position)
                {
                    PaginateNext();
                }
            }
        }
        public bool HUD_Top_Visible { get => m_HUD_Top_Visible; set { m_HUD_Top_Visible = value; RaisePropertyChanged(() => HUD_Top_Visible); } }
        public bool HUD_Bottom_Visible { get => m_HUD_Bottom_Visible; set { m_HUD_Bottom_Visible = value; RaisePropertyChanged(() => HUD_Bottom_Visible); } }
        public bool SlideshowRun
        {
            get => m_SlideshowRun;
            set
            {
                m_SlideshowRun = value;
                RaisePropertyChanged(() => SlideshowRun);
                RaisePropertyChanged(() => SlideshowStopped);
            }
        }

        public bool SlideshowStopped
        {
            get => !m_SlideshowRun;
        }

        public ICommand PageSelectedCommand { get => new MvxCommand<int>((pos) => Position = pos); }
        public ICommand StartOrStopSlideshowCommand { get => new MvxCommand(() => StartOrStopSlideshow()); }
        public ICommand Toggle_HUD_Command { get => new MvxCommand(() => Toggle_Bottom_HUD()); }

        public ImageViewModel() { }

        /// <summary>
        /// Must run before LoadDataAsync, which reads the referrer, source type, initial position
        /// and thumbnail stored here.
        /// </summary>
        public void Prepare(InitParameter parameter)
        {
            m_Referrer_ID = parameter.Referrer_ID;
            m_Image_Ref_Type = parameter.Image_Ref_Type;
            m_Initial_Pos = parameter.Initial_Image_Pos;
            Thumbnail = parameter.AnimalThumbnail;
        }

        public override async Task LoadDataAsync(bool IgnoreCache)
        {
            try
            {
                // A forced reload starts from an empty, non-null list, so AddImages appends to it
                // and does not call SelectImage for the initial position.
                if (IgnoreCache)
                {
                    Images = new List<Image>();
                    ProcessJob.Reset();
                }

                // The first request must reach the image to open: with a limit of 20 and an
                // initial position of 25, the limit becomes 28.
                if (m_Initial_Pos >= ProcessJob.Limit)
                {
                    ProcessJob.Limit = m_Initial_Pos + 3;
                }

                List<Image> l_Images;
                switch (m_Image_Ref_Type)
                {
                    case Image.ImageRefTypes.Animal:
                        // Animal images are always fetched with the cache bypassed, whatever
                        // IgnoreCache says; a missing total counts as 0.
                        var result = await LoadAnimalImages(true);
                        var total = result?.MetaData?.Total ?? 0;

                        ProcessJob.UpdateTotal(total);

                        l_Images = result.Items;

                        ProcessJob.ItemsAdded(l_Images);

                        AddImages(l_Images);

                        break;

                    case Image.ImageRefTypes.Album:
                        // The album loader handles reset and totals itself and receives ProcessJob
                        // directly, so only the returned list is appended here.
                        l_Images = await LoadAlbumImages(IgnoreCache);

                        AddImages(l_Images);
                        break;

                    case Image.ImageRefTypes.News:
                        var newsResult = await LoadNewsImages(IgnoreCache);

                        var newsTotal = newsResult?.MetaData?.Total ?? 0;

                        ProcessJob.UpdateTotal(newsTotal);

                        l_Images = newsResult.Items;

                        ProcessJob.ItemsAdded(l_Images);

                        AddImages(l_Images);
                        break;

                    case Image.ImageRefTypes.Unknown:
                        throw new NotImplementedException();

                    case Image.ImageRefTypes.SingleAnimal:
                        // A single entry is built from the thumbnail given in Prepare, with the
                        // total and the item count fixed at 1.
                        AddImages(new List<Image>()
                        {
                            new Image()
                            {
                                Thumbnail = Thumbnail,
                            }
                        });
                        ProcessJob.UpdateTotal(1);
                        ProcessJob.ItemsAdded(1);
                        break;
                }

                // The top overlay is hidden when there is nothing to page through.
                if (Images.Count <= 1)
                {
                    HUD_Top_Visible = false;
                }
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }

        private async Task<Echo.Entities.EntityMeta<AnimalImage_MetaData, Image>> LoadAnimalImages(bool ignoreCache)
        {
            IAnimalImageDataService ds = Mvx.IoCProvider.Resolve<IAnimalImageDataService>();

            ds.ImageDim = ImageDimension.DIM_Types.DIM_680_500;

            var result = await ds.GetCollection(m_Referrer_ID, ProcessJob.Limit, ProcessJob.Offset, ignoreCache);

            if (result == null)
            {
                return null;
            }

            var resultMetaTotal = result.MetaData?.Total ?? 0;

            IAnimalRepositoryService animalRepo = Mvx.IoCProvider.Resolve<IAnimalRepositoryService>();

            var animal = animalRepo.Find(m_Referrer_ID);
            // The stored animal record and the server total keep each other in step. A positive
            // total is written to the record. A missing or zero total is replaced by the record's
            // count, with From and To taken from the current offset and limit.
            if (animal != null)
            {
                // update total images count
                if (resultMetaTotal > 0)
                {
                    // fresh images were loaded from network and we have total count
                    animal.ImageCount = resultMetaTotal;

                    animalRepo.Update(animal);
                }
                else
                {
                    // no total was delivered, so the stored image count is used
                    result.MetaData = new AnimalImage_MetaData()
                    {
                        From = ProcessJob.Offset,
                        To = ProcessJob.Limit,
                        Total = animal.ImageCount
                    };
                }
            }

            return result;
        }

        private async Task<List<Image>> LoadAlbumImages(bool IgnoreCache)
        {
            IAlbumImageDataService albumImage_ds = Mvx.IoCProvider.Resolve<IAlbumImageDataService>();

            albumImage_ds.ImageDim = ImageDimension.DIM_Types.DIM_680_500;

            // A forced reload resets the job and clears the album repository before fetching.
            // Otherwise, while the total is still 0, a one-item request that bypasses the cache is
            // made only to read the total.
            if (IgnoreCache)
            {
                ProcessJob.Reset();
                albumImage_ds.Repository.Clear();
            }
            else if (ProcessJob.Total == 0)
            {
                var totals = await albumImage_ds.GetCollection(Referrer_ID, 1, 0, true);
                ProcessJob.UpdateTotal(totals?.MetaData?.Total ?? 0);
            }

            var result = await albumImage_ds.GetCollection(Referrer_ID, ProcessJob, IgnoreCache);

            return result;
        }

        private async Task<Echo.Entities.EntityMeta<Echo.Entities.Meta, Image>> LoadNewsImages(bool ignoreCache)
        {
            IBreakingNewsDataService ds = Mvx.IoCProvider.Resolve<IBreakingNewsDataService>();
            ds.MediaDim = ImageDimension.DIM_Types.DIM_680_500;

            var result = await ds.Get(m_Referrer_ID, ignoreCache);

            // Each media entry becomes an image whose thumbnail is the media source. All of them
            // arrive in one result whose total equals the count, and PaginateNext never pages
            // news.
            var news = result.News_Media.Select(media => new Image()
            {
                Thumbnail = media.Source
            }).ToList();

            return new Echo.Entities.EntityMeta<Echo.Entities.Meta, Image>()
            {
                Items = news,
                MetaData = new Echo.Entities.Meta()
                {
                    From = 1,
                    To = news.Count,
                    Total = news.Count,
                }
            };
        }

        private void AddImages(List<Image> images)
        {
            if (Images != null)
            {
                // Appending to a copy gives the Images setter a new list instance, so bound views
                // receive a change for the combined list.
                List<Image> l_Data = new List<Image>(Images);
                l_Data.AddRange(images);

                Images = l_Data;
            }
            else
            {
                // Only the first batch selects the initial position, since the image must be
                // loaded before it can be shown.
                Images = images;

                SelectImage(m_Initial_Pos);
            }
            RaisePropertyChanged(() => ImageCounter);
        }

        private void StartOrStopSlideshow()
        {
            if (SlideshowRun)
            {
                SlideshowRun = false;
            }
            else
            {
                SlideshowRun = true;
                // Starting bumps the generation, so a delayed step left over from an earlier run
                // stops instead of running a second loop beside the new one.
                m_SlideshowGeneration++;

                Processing_SlideShow();
            }
        }

        private void Processing_SlideShow()
        {
            if(!SlideshowRun)
            {
                return;
            }

            // The cursor wraps to the first image after the last one of the total: with a total of
            // 5, position 4 goes to 0.
            if (Position + 1 >= ProcessJob.Total)
            {
                Position = 0;
                RaisePropertyChanged(() => Position);
            }
            else
            {
                Position++;

                RaisePropertyChanged(() => Position);
            }

            var generation = m_SlideshowGeneration;
            // The next step runs three seconds later, and only if no restart happened in the
            // meantime; a plain stop is caught by the SlideshowRun check at the top.
            Task.Delay(new TimeSpan(0, 0, 3)).ContinueWith((continuation) =>
            {
                if (generation == m_SlideshowGeneration)
                {
                    Processing_SlideShow();
                }
            });
        }

        private void Toggle_Bottom_HUD()
        {
            HUD_Bottom_Visible = !HUD_Bottom_Visible;
            RaisePropertyChanged(() => HUD_Bottom_Visible);
        }

        private void SelectImage(int pos)
        {
            if (Images == null || pos < 0 || !(Images.Count > pos))
            {
                return;
            }

            Position = pos;
            RaisePropertyChanged(() => Position);

            var next = Position + 1;
            // Paginates when the following image exists in the total but is not loaded yet: with
            // 10 loaded and a total of 30, position 9 gives next 10 and triggers it.
            if (next < ProcessJob.Total && next == Images.Count)
            {
                // we are at the end of the list
                // so we need to paginate
                PaginateNext();
            }
        }

        public override void PaginateNext()
        {
            // News images are never paged, and no request is made once ProcessJob reports no more
            // pages.
            if (Image_Ref_Type != Image.ImageRefTypes.News && ProcessJob.HasMorePages)
            {
                base.PaginateNext();
            }
        }
    }
}
