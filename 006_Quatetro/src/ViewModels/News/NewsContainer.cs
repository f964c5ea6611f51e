/*
 * Turns one news entity into a bindable feed item for a NewsViewModel. The constructor works out,
 * once, the summary, display layout, relative time, title and button text from the news type, its
 * referrers and its media. Summaries come from localized templates. Their placeholders are HTML
 * anchor fragments built by GetNameFields or GetNameFields_Breed, using GetAppLinkUrl to pick a
 * link target by news type and GenerateAppLink to wrap the text. Commands pass taps to the parent
 * view model along with the entity and the chosen referrer or media. Visit tracking queues one
 * insights call per referrer, and CanDisplayPics limits album pictures to the premium role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Echo.Entities;
using Joker.Utils;
using Quatetro.Domains;
using Quatetro.Services.Network.Insights;
using Quatetro.Utils;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Newtonsoft.Json;

namespace Quatetro.ViewModels.News
{
    using News = Quatetro.Domains.News;

    /// <summary>
    /// Most text properties are computed only in the constructor and never raise change
    /// notification. FirstReferrer, IsBreedPromotion, FirstMediaThumbnail and FirstMediaSource are
    /// the ones that notify bindings when set.
    /// </summary>
    public class NewsContainer : Utils.BaseContainer<NewsViewModel, Quatetro.Domains.News>
    {
        #region Properties

        /// <summary>
        /// Localized summary whose template is chosen by news type in Process_Summary. It stays
        /// null for types that method does not list, such as system news.
        /// </summary>
        public string Summary { get; private set; }

        public string Title { get; private set; }

        public string Subtitle { get; private set; }

        /// <summary>
        /// Content and Subtitle are set only for system news, with markup tags removed, in
        /// Process_Title.
        /// </summary>
        public string Content { get; private set; }

        /// <summary>
        /// Not assigned anywhere in this class, so it stays null unless set through the private
        /// setter elsewhere in the type.
        /// </summary>
        public string WelcomeText { get; private set; }
        /// <summary>
        /// Filled only for the four advice news types by Process_ButtonText.
        /// </summary>
        public string ButtonText { get; private set; }

        /// <summary>
        /// Relative age text built from the entity's creation date, read as Unix time, in
        /// Process_Time_Since.
        /// </summary>
        public string Time_Since { get; private set; }

        /// <summary>
        /// Left at PlainText, the enum default, when Process_DisplayType or SetDisplayType reports
        /// an unknown case instead of assigning.
        /// </summary>
        public DisplayType Display { get; private set; }

        /// <summary>
        /// Values are numbered from zero in declaration order, so inserting or reordering members
        /// changes their numeric values. Only some of them are assigned by Process_DisplayType in
        /// this class.
        /// </summary>
        public enum DisplayType
        {
            PlainText = 0,
            BigImage,
            BigImage_List,
            SmallImage,
            SmallImage_List_WithText,
            Video,
            SpecialNotice,
            System_News,
            Advertisement,
            Livestream,
            Breed,
            Breed_Planning,
            Litters_Added,
            Breed_Promotion,
            Separator,
            Link,
            Quote,
            Map,
            InfoCollectedPrivately,
            Sticker,
            GifVideo,
            EventNotification
        }

        /// <summary>
        /// Process_Summary writes this field directly for the two teaser types, so no change
        /// notification is raised while the constructor runs.
        /// </summary>
        private bool m_IsBreedPromotion;

        public bool IsBreedPromotion
        {
            get => m_IsBreedPromotion;
            // Setting the value raises change notification for FirstMediaThumbnail, not for this
            // property, so views bound to the thumbnail re-read it.
            set
            {
                m_IsBreedPromotion = value;
                RaisePropertyChanged(() => FirstMediaThumbnail);
            }
        }


        /// <summary>
        /// Read fresh each time. Returns null when there is no entity, no referrer list, or an
        /// empty one.
        /// </summary>
        public string FirstReferrerThumbnail
        {
            get
            {
                if (this.BaseEntity != null && this.BaseEntity.News_Referrer != null && this.BaseEntity.News_Referrer.Count > 0)
                    return this.BaseEntity.News_Referrer[0].Thumbnail;
                else
                    return null;
            }
        }
        /// <summary>
        /// Set in the constructor to the first referrer when any exist and left null otherwise.
        /// SetDisplayType and the father and mother commands read it without a null check.
        /// </summary>
        private Quatetro.Domains.NewsReferrer m_FirstReferrer;
        public Quatetro.Domains.NewsReferrer FirstReferrer
        {
            get => m_FirstReferrer;
            set { m_FirstReferrer = value; RaisePropertyChanged(() => FirstReferrer); }
        }
        /// <summary>
        /// Wraps FirstReferrer in a new one-item list for views that bind to lists. The single item
        /// is null when the news has no referrers.
        /// </summary>
        public List<Quatetro.Domains.NewsReferrer> FirstReferrerToList
        {
            get
            {
                return new List<Quatetro.Domains.NewsReferrer>() { FirstReferrer };
            }
        }

        /// <summary>
        /// Returns the entity's own first media object, or null when there is no entity, no media
        /// list, or an empty one.
        /// </summary>
        public Quatetro.Domains.NewsMedia FirstMedia
        {
            get
            {
                if (this.BaseEntity != null && this.BaseEntity.News_Media != null && this.BaseEntity.News_Media.Count > 0)
                {
                    return this.BaseEntity.News_Media[0];
                }
                return null;
            }
        }

        string m_FirstMediaThumbnail;
        /// <summary>
        /// Loaded, not stored. Process_DisplayType assigns an empty string to pull the first
        /// media's thumbnail into the backing field.
        /// </summary>
        public string FirstMediaThumbnail
        {
            get
            {
                return m_FirstMediaThumbnail;
            }
            // The incoming value only counts when it is null, which clears the field. Whenever
            // media exist, the field is then overwritten with the first media's thumbnail. For
            // example, assigning "" with two media stores media 0's thumbnail, while assigning ""
            // with no media leaves the field as it was.
            set
            {
                if (value == null)
                {
                    m_FirstMediaThumbnail = value;
                }
                if (this.BaseEntity != null && this.BaseEntity.News_Media != null && this.BaseEntity.News_Media.Count > 0)
                {
                    m_FirstMediaThumbnail = this.BaseEntity.News_Media[0].Thumbnail;
                }
                RaisePropertyChanged(() => FirstMediaThumbnail);
            }
        }

        string m_FirstMediaSource;
        /// <summary>
        /// Works like FirstMediaThumbnail but copies the first media's Source. Process_DisplayType
        /// assigns "" for image, video, livestream and teaser layouts so bindings get that source.
        /// </summary>
        public string FirstMediaSource
        {
            get
            {
                return m_FirstMediaSource;
            }
            // A null value clears the field. Any value is then replaced by media 0's Source when
            // at least one media item exists, followed by a change notification.
            set
            {
                if (value == null)
                {
                    m_FirstMediaSource = null;
                }
                if (this.BaseEntity != null && this.BaseEntity.News_Media != null && this.BaseEntity.News_Media.Count > 0)
                {
                    m_FirstMediaSource = this.BaseEntity.News_Media[0].Source;
                }
                RaisePropertyChanged(() => FirstMediaSource);
            }
        }

        /// <summary>
        /// Builds a new NewsMediaContainer for every media item on each read, so changes made to
        /// the returned wrappers are not kept between reads. It reads News_Media directly, so the
        /// entity and its media list need to be present.
        /// </summary>
        public List<NewsMediaContainer> MediaContainer_List
        {
            get
            {
                var mediaList = new List<NewsMedia>(this.BaseEntity.News_Media).Select(m => new NewsMediaContainer(this, m)).ToList();

                // When CanDisplayPics is false (an album news type, more than three media, and no
                // premium role), only four items are kept. The fourth has its source cleared and
                // shows the premium hint. For example, seven album pictures produce three viewable
                // items plus a fourth hint tile.
                if (CanDisplayPics() == false)
                {
                    //only 3 pics. add 4th sort of out of scope
                    mediaList = mediaList.Take(4).ToList();
                    mediaList.Last().BaseNewsMedia.Source = null;
                    mediaList.Last().ShowPremiumHint = true;
                }
                return mediaList;
            }
        }



        /// <summary>
        /// Upper bound on how many referrers Referrers hands to the view.
        /// </summary>
        const int MAX_REFERRERS = 2;
        /// <summary>
        /// With more than two referrers it returns a new list of the first two, for example five
        /// referrers give two items. With one or two it returns the entity's own list. With none,
        /// or no entity, it returns null.
        /// </summary>
        public List<Quatetro.Domains.NewsReferrer> Referrers
        {
            get
            {
                if (this.BaseEntity != null && this.BaseEntity.News_Referrer != null && this.BaseEntity.News_Referrer.Count > MAX_REFERRERS)
                {
                    return this.BaseEntity.News_Referrer.GetRange(0, MAX_REFERRERS);
                }
                if (this.BaseEntity != null && this.BaseEntity.News_Referrer != null && this.BaseEntity.News_Referrer.Count > 0)
                {
                    return this.BaseEntity.News_Referrer;
                }

                return null;
            }
        }

        #endregion Properties

        /// <summary>
        /// Order matters here: FirstReferrer must be assigned before Process_DisplayType, because
        /// SetDisplayType reads its mating and litter flags for the breed news types.
        /// </summary>
        public NewsContainer(NewsViewModel parentViewModel, Quatetro.Domains.News baseEntity) : base(parentViewModel, baseEntity)
        {
            if (this.BaseEntity != null && this.BaseEntity.News_Referrer != null && this.BaseEntity.News_Referrer.Count > 0)
            {
                this.FirstReferrer = this.BaseEntity.News_Referrer[0];
            }
            Process_Summary();
            Process_DisplayType();
            Process_Time_Since();
            Process_Title();
            Process_ButtonText();
            
        }

        #region Commands

        /// <summary>
        /// Each read of this and the other uncached command properties creates a new MvxCommand
        /// instance. This one passes the creator's Remote_ID and expects News_Creator to be set
        /// when executed.
        /// </summary>
        public ICommand SelectCreatorCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    this.ParentViewModel.SelectNewsCreator(this.BaseEntity.News_Creator.Remote_ID);
                });
            }
        }

        public ICommand SelectSpecialNoticeCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    this.ParentViewModel.SelectSpecialNotice(this.BaseEntity);
                });
            }
        }

        /// <summary>
        /// The referrer to open comes from the view as the command parameter, so any referrer in
        /// the list can be selected.
        /// </summary>
        public ICommand SelectReferrerCommand
        {
            get
            {
                return new MvxCommand<Quatetro.Domains.NewsReferrer>(
                     (referrer) =>
                    {
                        this.ParentViewModel.SelectNewsReferrer(this.BaseEntity, referrer);
                    });
            }
        }

        /// <summary>
        /// Uses the cached FirstReferrer, which is null when the news has no referrers.
        /// </summary>
        public ICommand SelectFirstReferrerCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    this.ParentViewModel.SelectNewsReferrer(this.BaseEntity, this.FirstReferrer);
                });
            }
        }

        /// <summary>
        /// The double parameter is passed through as the position. The media opened is always the
        /// first one, so the media list must contain at least one item.
        /// </summary>
        public ICommand SelectVideoCommand
        {
            get
            {
                return new MvxCommand<double>(
                    (pos) =>
                    {
                        this.ParentViewModel.SelectNewsMedia(this.BaseEntity, this.BaseEntity.News_Media[0], pos);
                    });
            }
        }


        /// <summary>
        /// The int parameter is used twice: as the index into News_Media and as the position
        /// argument. It must therefore be within 0 to Count minus 1.
        /// </summary>
        public ICommand SelectImageCommand
        {
            get
            {
                return new MvxCommand<int>(
                    (pos) =>
                    {
                        this.ParentViewModel.SelectNewsMedia(this.BaseEntity, this.BaseEntity.News_Media[pos], pos);
                    });
            }
        }


        /// <summary>
        /// The Count guard keeps a news item without media from opening anything, but News_Media
        /// itself must not be null.
        /// </summary>
        public ICommand SelectFirstMediaCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    if (BaseEntity.News_Media.Count > 0)
                        this.ParentViewModel.SelectNewsMedia(this.BaseEntity, this.BaseEntity.News_Media[0]);
                });

            }
        }


        /// <summary>
        /// Opens the father of the first referrer by FatherID. FirstReferrer must be set, which
        /// holds only when the news has referrers.
        /// </summary>
        public ICommand SelectFatherCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    this.ParentViewModel.SelectBreedNewsAnimal(FirstReferrer.FatherID);
                });

            }
        }

        /// <summary>
        /// Same as SelectFatherCommand but uses MotherID of the first referrer.
        /// </summary>
        public ICommand SelectMotherCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    this.ParentViewModel.SelectBreedNewsAnimal(FirstReferrer.MotherID);
                });

            }
        }

        ICommand m_TrackVisitCommand;
        /// <summary>
        /// Unlike the other commands, this one is created on first read and the same instance is
        /// returned afterwards.
        /// </summary>
        public ICommand TrackVisitCommand
        {
            get
            {
                m_TrackVisitCommand = m_TrackVisitCommand ?? new MvxCommand(
                                             () =>
                                             {
                                                 Track_ProfileVisit(this.BaseEntity.ID);
                                             });
                return m_TrackVisitCommand;
            }
        }

        #endregion Commands

        #region Logic methods

        /// <summary>
        /// Builds placeholder values for the summary templates: "user" for the creator, plus either
        /// "name_first" and "name_second" or a "count" anchor, depending on news type and referrer
        /// count. Every name is HTML-encoded before it is wrapped in an anchor.
        /// </summary>
        private Dictionary<string, string> GetNameFields()
        {
            var result = new Dictionary<string, string>();

            // The creator name falls back to empty when null. It is encoded and then always
            // wrapped in a member-profile anchor.
            if (this.BaseEntity.News_Creator != null)
            {
                string User = WebUtility.HtmlEncode(this.BaseEntity.News_Creator.Name ?? "");

                string href = string.Format("wdog://members/{0}", this.BaseEntity.News_Creator.Remote_ID);
                if (href != null)
                    User = GenerateAppLink(href, User);

                result.Add("user", User ?? "");
            }



            // The type test short-circuits, so the referrer Count is read only for these types.
            // Several new animals are summed up as one count anchor, such as "4" plus the
            // localized animal word, linking to the news itself.
            if (this.BaseEntity.News_Type == News.NewsTypes.ADD_NEW_ANIMAL && this.BaseEntity.News_Referrer.Count > 1)
            {
                string Count = string.Format("{0}", this.BaseEntity.News_Referrer.Count);
                string href = string.Format("wdog://news/{0}", this.BaseEntity.ID);
                string display = TextSource.GetText("animal");
                Count = GenerateAppLink(href, Count + " " + display);

                result.Add("count", Count);
            }
            else if ((this.BaseEntity.News_Type == News.NewsTypes.ADD_NEW_BREED || this.BaseEntity.News_Type == News.NewsTypes.ADD_NEW_BREED_PLANNING) && this.BaseEntity.News_Referrer.Count > 1)
            {
                string Count = string.Format("{0}", this.BaseEntity.News_Referrer.Count);
                string href = string.Format("wdog://news/{0}", this.BaseEntity.ID);
                string display = TextSource.GetText("breed");
                Count = GenerateAppLink(href, Count + " " + display);

                result.Add("count", Count);
            }
            else if (this.BaseEntity.News_Referrer == null || this.BaseEntity.News_Referrer.Count == 0)
            {
                return result;
            }
            else if (this.BaseEntity.News_Referrer.Count == 1)
            {
                // When GetAppLinkUrl returns null (album types without premium, or an unmapped
                // type), the name stays as encoded plain text without an anchor.
                string Name_first = WebUtility.HtmlEncode(this.BaseEntity.News_Referrer[0].Name);
                string href = GetAppLinkUrl(this.BaseEntity.News_Referrer[0].Remote_ID);
                if (href != null)
                    Name_first = GenerateAppLink(href, Name_first);

                result.Add("name_first", Name_first ?? "");
            }
            else if (this.BaseEntity.News_Referrer.Count == 2)
            {
                string Name_first = WebUtility.HtmlEncode(this.BaseEntity.News_Referrer[0].Name);
                string href1 = GetAppLinkUrl(this.BaseEntity.News_Referrer[0].Remote_ID);
                if (href1 != null)
                    Name_first = GenerateAppLink(href1, Name_first);

                string Name_second = WebUtility.HtmlEncode(this.BaseEntity.News_Referrer[1].Name);
                string href2 = GetAppLinkUrl(this.BaseEntity.News_Referrer[1].Remote_ID);
                if (href2 != null)
                    Name_second = GenerateAppLink(href2, Name_second);

                result.Add("name_first", Name_first ?? "");
                result.Add("name_second", Name_second ?? "");
            }
            else
            {
                string Name_first = WebUtility.HtmlEncode(this.BaseEntity.News_Referrer[0].Name);
                string href1 = GetAppLinkUrl(this.BaseEntity.News_Referrer[0].Remote_ID);
                if (href1 != null)
                    Name_first = GenerateAppLink(href1, Name_first);

                string Name_second = WebUtility.HtmlEncode(this.BaseEntity.News_Referrer[1].Name);
                string href2 = GetAppLinkUrl(this.BaseEntity.News_Referrer[1].Remote_ID);
                if (href2 != null)
                    Name_second = GenerateAppLink(href2, Name_second);

                result.Add("name_first", Name_first ?? "");
                result.Add("name_second", Name_second ?? "");

                string Count = string.Format("{0}", this.BaseEntity.News_Referrer.Count - 2);
                string href = string.Format("wdog://news/{0}", this.BaseEntity.ID);
                string display = TextSource.GetText("more");
                Count = GenerateAppLink(href, Count + " " + display);

                result.Add("count", Count);
            }

            return result;
        }


        /// <summary>
        /// Variant used for new breed, new breed planning and the two teaser summaries. After the
        /// creator, it names a single referrer, or names the first one and adds a count of all
        /// referrers.
        /// </summary>
        private Dictionary<string, string> GetNameFields_Breed()
        {
            var result = new Dictionary<string, string>();

            if (this.BaseEntity.News_Creator != null)
            {
                string User = WebUtility.HtmlEncode(this.BaseEntity.News_Creator.Name ?? "");

                string href = string.Format("wdog://members/{0}", this.BaseEntity.News_Creator.Remote_ID);
                if (href != null)
                    User = GenerateAppLink(href, User);

                result.Add("user", User ?? "");
            }


            if (this.BaseEntity.News_Referrer == null || this.BaseEntity.News_Referrer.Count == 0)
            {
                return result;

            }
            else if (this.BaseEntity.News_Referrer.Count == 1)
            {
                string Name_first = WebUtility.HtmlEncode(this.BaseEntity.News_Referrer[0].Name);
                string href = GetAppLinkUrl(this.BaseEntity.News_Referrer[0].Remote_ID);
                if (href != null)
                    Name_first = GenerateAppLink(href, Name_first);

                result.Add("name_first", Name_first ?? "");
            }
            else
            {
                string Name_first = WebUtility.HtmlEncode(this.BaseEntity.News_Referrer[0].Name);
                string href1 = GetAppLinkUrl(this.BaseEntity.News_Referrer[0].Remote_ID);
                if (href1 != null)
                    Name_first = GenerateAppLink(href1, Name_first);

                string Count = string.Format("{0}", this.BaseEntity.News_Referrer.Count);
                string href = string.Format("wdog://news/{0}", this.BaseEntity.ID);
                string display = TextSource.GetText("breed");
                Count = GenerateAppLink(href, Count + " " + display);

                result.Add("count", Count);
            }

            return result;
        }

        /// <summary>
        /// Maps the news type to the kind of app link for a referrer id: member, animal, album,
        /// breed or breed planning. Returns null for types it does not list, so callers leave the
        /// name unlinked.
        /// </summary>
        protected string GetAppLinkUrl(int ref_id)
        {
            switch (BaseEntity.News_Type)
            {
                case News.NewsTypes.ADD_NEW_CONTACT:
                case News.NewsTypes.CHANGE_CONTACT_DATA:
                case News.NewsTypes.HAS_NEW_PROFILPIC:
                    return string.Format("wdog://members/{0}", ref_id);
                case News.NewsTypes.ADD_MOVIES_TO_ANIMAL:
                case News.NewsTypes.ADD_PICS_TO_ANIMAL:
                case News.NewsTypes.ADD_NEW_ANIMAL:
                case News.NewsTypes.ANIMAL_SALE:
                    return string.Format("wdog://animals/{0}", ref_id);

                case News.NewsTypes.ADD_NEW_ALBUM:
                case News.NewsTypes.ADD_PICS_TO_ALBUM:
                case News.NewsTypes.RELEASED_ALBUM_FOR_LINKING:
                    // Album links are only produced for members with the premium role. Other
                    // members see the album name as plain text.
                    if (!RoleHelper.CheckRole(Quatetro.Domains.Member.AccountTypes.Premium))
                        return null;


                    return string.Format("wdog://albums/{0}", ref_id);


                case News.NewsTypes.ADD_NEW_BREED:
                case News.NewsTypes.ADD_MOVIES_TO_BREED:
                case News.NewsTypes.ADD_ALBUM_TO_BREED:
                case News.NewsTypes.HAS_ADDED_LITTERS:
                case News.NewsTypes.BREED_TEASER:
                    return string.Format("wdog://breeds/{0}", ref_id);

                case News.NewsTypes.ADD_NEW_BREED_PLANNING:
                case News.NewsTypes.BREED_PLANNING_TEASER:
                    return string.Format("wdog://breedplannings/{0}", ref_id);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the anchor by plain concatenation without encoding. Callers HTML-encode the text
        /// first, and the href values are built from numeric ids.
        /// </summary>
        protected string GenerateAppLink(string href, string text)
        {
            return "<a href=\"" + href + "\">" + text + "</a>";
        }

        /// <summary>
        /// System news copies title, subtitle and content with every "&lt;...&gt;" span removed, so
        /// "&lt;b&gt;New&lt;/b&gt; feature" becomes "New feature". Advice types take a localized
        /// title. Every other type leaves Title null.
        /// </summary>
        protected void Process_Title()
        {
            switch (BaseEntity.News_Type)
            {
                case News.NewsTypes.SYSTEM_NEWS:
                    if (BaseEntity.Title != null)
                        this.Title = System.Text.RegularExpressions.Regex.Replace(BaseEntity.Title, "<[^>]*>", string.Empty);
                    if (BaseEntity.Subtitle != null)
                        this.Subtitle = System.Text.RegularExpressions.Regex.Replace(BaseEntity.Subtitle, "<[^>]*>", string.Empty);
                    if (BaseEntity.Content != null)
                        this.Content = System.Text.RegularExpressions.Regex.Replace(BaseEntity.Content, "<[^>]*>", string.Empty);
                    break;

                case News.NewsTypes.ADVICE_NO_CONTACTS:
                    this.Title = TextSource.GetText("advice_no_contacts_title");
                    break;

                case News.NewsTypes.ADVICE_NO_PROFILE_PIC:
                    this.Title = TextSource.GetText("advice_no_profile_picture_title");
                    break;

                case News.NewsTypes.ADVICE_NO_ANIMAL_ASSIGNED:
                    this.Title = TextSource.GetText("advice_no_animal_assigned_title");
                    break;

                case News.NewsTypes.ADVICE_NO_PREMIUM:
                    this.Title = TextSource.GetText("advice_no_premium_title");
                    break;
            }
        }


        /// <summary>
        /// Only the four advice types receive button text. For all others ButtonText stays null.
        /// </summary>
        protected void Process_ButtonText()
        {
            switch (BaseEntity.News_Type)
            {
                case News.NewsTypes.ADVICE_NO_CONTACTS:
                    this.ButtonText = TextSource.GetText("advice_no_contacts_button");
                    break;

                case News.NewsTypes.ADVICE_NO_PROFILE_PIC:
                    this.ButtonText = TextSource.GetText("advice_no_profile_picture_button");
                    break;

                case News.NewsTypes.ADVICE_NO_ANIMAL_ASSIGNED:
                    this.ButtonText = TextSource.GetText("advice_no_animal_assigned_button");
                    break;

                case News.NewsTypes.ADVICE_NO_PREMIUM:
                    this.ButtonText = TextSource.GetText("advice_no_premium_button");
                    break;
            }
        }



        /// <summary>
        /// GetNameFields is built once up front and shared by most cases. The breed, breed planning
        /// and teaser cases instead build GetNameFields_Breed, and the advice cases use no
        /// placeholders.
        /// </summary>
        protected void Process_Summary()
        {
            var fieldsContainer = GetNameFields();

            switch (BaseEntity.News_Type)
            {
                case News.NewsTypes.ADD_NEW_CONTACT:
                    // Plural templates get a count: the referrer count for "added" kinds of news,
                    // and the media count for picture and movie news.
                    this.Summary = TextSource.GetPlural("contact_add", BaseEntity.News_Referrer.Count, fieldsContainer);
                    break;

                case News.NewsTypes.CHANGE_CONTACT_DATA:
                    this.Summary = TextSource.GetText("profile_data_change", fieldsContainer);
                    break;

                case News.NewsTypes.HAS_NEW_PROFILPIC:
                    this.Summary = TextSource.GetText("profile_picture_change", fieldsContainer);
                    break;

                case News.NewsTypes.ADD_NEW_ALBUM:
                    this.Summary = TextSource.GetPlural("album_add", BaseEntity.News_Referrer.Count, fieldsContainer);
                    break;

                case News.NewsTypes.ADD_PICS_TO_ALBUM:
                    this.Summary = TextSource.GetPlural("album_picture_add", BaseEntity.News_Media.Count, fieldsContainer);
                    break;

                case News.NewsTypes.RELEASED_ALBUM_FOR_LINKING:
                    this.Summary = TextSource.GetText("album_link_released", fieldsContainer);
                    break;




                case News.NewsTypes.ADD_NEW_BREED:
                    this.Summary = TextSource.GetPlural("breed_add", BaseEntity.News_Referrer.Count, this.GetNameFields_Breed());
                    break;

                case News.NewsTypes.ADD_MOVIES_TO_BREED:
                    this.Summary = TextSource.GetPlural("breed_movie_add", BaseEntity.News_Media.Count, fieldsContainer);
                    break;

                case News.NewsTypes.ADD_ALBUM_TO_BREED:
                    this.Summary = TextSource.GetPlural("breed_album_add", BaseEntity.News_Referrer.Count, fieldsContainer);
                    break;

                case News.NewsTypes.HAS_ADDED_LITTERS:
                    this.Summary = TextSource.GetText("breed_litter_add", fieldsContainer);
                    break;

                case News.NewsTypes.ADD_NEW_BREED_PLANNING:
                    this.Summary = TextSource.GetPlural("breed_planning_add", BaseEntity.News_Referrer.Count, this.GetNameFields_Breed());
                    break;




                case News.NewsTypes.ADD_NEW_RESULT:
                    this.Summary = TextSource.GetText("result_add", fieldsContainer);
                    break;

                case News.NewsTypes.WIN_CHAMPIONSHIP:
                    this.Summary = TextSource.GetText("result_championship_won", fieldsContainer);
                    break;

                case News.NewsTypes.PARTICIPATE_CHAMPIONSHIP:
                    this.Summary = TextSource.GetText("result_championship_participate", fieldsContainer);
                    break;




                case News.NewsTypes.ADD_NEW_EVENT:
                    this.Summary = TextSource.GetPlural("event_add", BaseEntity.News_Referrer.Count, fieldsContainer);
                    break;

                case News.NewsTypes.PARTICIPATE_EVENT:
                    this.Summary = TextSource.GetText("event_participate", fieldsContainer);
                    break;

                case News.NewsTypes.WILL_VISIT_EVENT:
                    this.Summary = TextSource.GetText("event_visit", fieldsContainer);
                    break;

                case News.NewsTypes.REMEMBER_FOR_EVENT:
                    this.Summary = TextSource.GetText("event_remember", fieldsContainer);
                    break;




                case News.NewsTypes.ADD_MOVIES_TO_ANIMAL:
                    this.Summary = TextSource.GetPlural("animal_movie_add", BaseEntity.News_Media.Count, fieldsContainer);
                    break;

                case News.NewsTypes.ADD_PICS_TO_ANIMAL:
                    this.Summary = TextSource.GetPlural("animal_picture_add", BaseEntity.News_Media.Count, fieldsContainer);
                    break;

                case News.NewsTypes.ADD_NEW_ANIMAL:
                    this.Summary = TextSource.GetPlural("animal_add", BaseEntity.News_Referrer.Count, fieldsContainer);
                    break;

                case News.NewsTypes.ANIMAL_SALE:
                    this.Summary = TextSource.GetPlural("animal_sale", BaseEntity.News_Referrer.Count, fieldsContainer);
                    break;




                case News.NewsTypes.ADVICE_NO_CONTACTS:
                    this.Summary = TextSource.GetText("advice_no_contacts");
                    break;

                case News.NewsTypes.ADVICE_NO_PROFILE_PIC:
                    this.Summary = TextSource.GetText("advice_no_profile_picture");
                    break;

                case News.NewsTypes.ADVICE_NO_ANIMAL_ASSIGNED:
                    this.Summary = TextSource.GetText("advice_no_animal_assigned");
                    break;

                case News.NewsTypes.ADVICE_NO_PREMIUM:
                    this.Summary = TextSource.GetText("advice_no_premium");
                    break;

                case News.NewsTypes.LIVESTREAM_TEASER:
                    this.Summary = TextSource.GetText("livestream_teaser", fieldsContainer);
                    break;

                case News.NewsTypes.BREED_TEASER:
                    // Besides the summary, both teaser types mark the item as a breed promotion
                    // through the field, not the property, so no thumbnail notification fires
                    // during construction.
                    this.Summary = this.Summary = TextSource.GetPlural("breed_promotions", BaseEntity.News_Referrer.Count, this.GetNameFields_Breed());
                    m_IsBreedPromotion = true;
                    break;

                case News.NewsTypes.BREED_PLANNING_TEASER:
                    this.Summary = this.Summary = TextSource.GetPlural("breed_planning_promotions", BaseEntity.News_Referrer.Count, this.GetNameFields_Breed());
                    m_IsBreedPromotion = true;
                    break;

            }
        }

        /// <summary>
        /// Chooses the layout from the news type. Types with media also set FirstMediaSource or
        /// FirstMediaThumbnail to "" so their setters load the first media's values. Any type not
        /// listed is reported to the parent view model as an error, and Display keeps its default.
        /// </summary>
        protected void Process_DisplayType()
        {
            switch (BaseEntity.News_Type)
            {
                case News.NewsTypes.SYSTEM_NEWS:
                    this.Display = DisplayType.System_News;
                    break;

                case News.NewsTypes.CHANGE_CONTACT_DATA:
                    this.Display = DisplayType.PlainText;
                    break;

                case News.NewsTypes.ADVICE_NO_CONTACTS:
                case News.NewsTypes.ADVICE_NO_PROFILE_PIC:
                case News.NewsTypes.ADVICE_NO_ANIMAL_ASSIGNED:
                case News.NewsTypes.ADVICE_NO_PREMIUM:
                    this.Display = DisplayType.SpecialNotice;
                    break;

                case News.NewsTypes.HAS_NEW_PROFILPIC:
                case News.NewsTypes.ADD_NEW_ALBUM:
                case News.NewsTypes.ADD_PICS_TO_ALBUM:
                case News.NewsTypes.ADD_ALBUM_TO_BREED:
                case News.NewsTypes.ADD_PICS_TO_ANIMAL:
                    // More than one media item selects the list layout. Zero or one media, or a
                    // null list, selects the single big image.
                    if (this.BaseEntity.News_Media != null && this.BaseEntity.News_Media.Count > 1)
                    {
                        this.Display = DisplayType.BigImage_List;
                        this.FirstMediaSource = "";
                    }
                    else
                    {
                        this.Display = DisplayType.BigImage;
                        this.FirstMediaSource = "";
                    }
                    break;

                case News.NewsTypes.RELEASED_ALBUM_FOR_LINKING:
                case News.NewsTypes.ADD_NEW_RESULT:
                case News.NewsTypes.WIN_CHAMPIONSHIP:
                case News.NewsTypes.PARTICIPATE_CHAMPIONSHIP:
                case News.NewsTypes.PARTICIPATE_EVENT:
                case News.NewsTypes.WILL_VISIT_EVENT:
                case News.NewsTypes.REMEMBER_FOR_EVENT:
                case News.NewsTypes.ANIMAL_SALE:
                    this.Display = DisplayType.SmallImage;
                    break;

                case News.NewsTypes.ADD_MOVIES_TO_BREED:
                case News.NewsTypes.ADD_MOVIES_TO_ANIMAL:
                    this.Display = DisplayType.Video;
                    this.FirstMediaSource = "";
                    this.FirstMediaThumbnail = "";
                    break;

                case News.NewsTypes.ADD_NEW_CONTACT:
                case News.NewsTypes.ADD_NEW_EVENT:
                case News.NewsTypes.ADD_NEW_ANIMAL:
                    this.Display = DisplayType.SmallImage_List_WithText;
                    break;

                case News.NewsTypes.ADD_NEW_BREED:
                case News.NewsTypes.ADD_NEW_BREED_PLANNING:
                case News.NewsTypes.HAS_ADDED_LITTERS:
                    // The breed layouts depend on the first referrer's flags. This relies on
                    // FirstReferrer having been set by the constructor before this method runs.
                    SetDisplayType();
                    break;



                case News.NewsTypes.LIVESTREAM_TEASER:
                    this.Display = DisplayType.Livestream;
                    this.FirstMediaSource = "";
                    this.FirstMediaThumbnail = "";
                    break;

                case News.NewsTypes.BREED_TEASER:
                    this.Display = DisplayType.BigImage;
                    this.FirstMediaSource = "";
                    this.FirstMediaThumbnail = "";
                    break;

                case News.NewsTypes.BREED_PLANNING_TEASER:
                    this.Display = DisplayType.BigImage;
                    this.FirstMediaSource = "";
                    this.FirstMediaThumbnail = "";
                    break;


                default:
                    this.ParentViewModel.OnError(new Exception("NewsContainer => Unknown DisplayType in Process_DisplayType()"));
                    break;

            }

        }

        /// <summary>
        /// Decides the layout from the flags: neither mating nor litter day gives Breed_Planning,
        /// mating only gives Breed, and both give Litters_Added. Litter day without mating day is
        /// reported as an error and leaves Display unchanged.
        /// </summary>
        private void SetDisplayType()
        {
            if (this.FirstReferrer.ShowMatingday == false && this.FirstReferrer.ShowLitterday == false)
            {
                this.Display = DisplayType.Breed_Planning;
            }
            else if (this.FirstReferrer.ShowMatingday == true && this.FirstReferrer.ShowLitterday == false)
            {
                this.Display = DisplayType.Breed;
            }
            else if (this.FirstReferrer.ShowMatingday == true && this.FirstReferrer.ShowLitterday == true)
            {
                this.Display = DisplayType.Litters_Added;
            }
            else
            {
                this.ParentViewModel.OnError(new Exception("NewsDetailsContainer => Unknown DisplayType in SetDisplayType()"));
            }
        }


        /// <summary>
        /// Public, so it can be called again to refresh the relative time text. It formats against
        /// GlobalTextSource.
        /// </summary>
        public void Process_Time_Since()
        {
            this.Time_Since = BaseEntity.Create_Date.FromUnixToStringDiff(GlobalTextSource);
        }


        /// <summary>
        /// Picks an insights profile category from the news type and then queues one visit per
        /// referrer by its Remote_ID. For example, a new-animal news item with three referrers
        /// queues three AnimalProfile visits.
        /// </summary>
        protected void Track_ProfileVisit(int refId)
        {
            InsightsObject.ProfileType type;
            switch (this.BaseEntity.News_Type)
            {
                case News.NewsTypes.ADD_NEW_CONTACT:
                case News.NewsTypes.CHANGE_CONTACT_DATA:
                case News.NewsTypes.HAS_NEW_PROFILPIC:
                    type = InsightsObject.ProfileType.UserProfile;
                    break;

                case News.NewsTypes.ADD_NEW_ALBUM:
                case News.NewsTypes.ADD_PICS_TO_ALBUM:
                case News.NewsTypes.RELEASED_ALBUM_FOR_LINKING:
                    type = InsightsObject.ProfileType.AlbumProfile;
                    break;

                case News.NewsTypes.ADD_NEW_BREED:
                case News.NewsTypes.ADD_MOVIES_TO_BREED:
                case News.NewsTypes.ADD_ALBUM_TO_BREED:
                case News.NewsTypes.HAS_ADDED_LITTERS:
                case News.NewsTypes.BREED_TEASER:
                    type = InsightsObject.ProfileType.BreedProfile;
                    break;

                case News.NewsTypes.ADD_NEW_BREED_PLANNING:
                case News.NewsTypes.BREED_PLANNING_TEASER:
                    type = InsightsObject.ProfileType.BreedPlanningProfile;
                    break;

                case News.NewsTypes.ADD_MOVIES_TO_ANIMAL:
                case News.NewsTypes.ADD_PICS_TO_ANIMAL:
                case News.NewsTypes.ADD_NEW_ANIMAL:
                case News.NewsTypes.ANIMAL_SALE:
                    type = InsightsObject.ProfileType.AnimalProfile;
                    break;

                case News.NewsTypes.ADD_NEW_RESULT:
                case News.NewsTypes.WIN_CHAMPIONSHIP:
                case News.NewsTypes.PARTICIPATE_CHAMPIONSHIP:
                case News.NewsTypes.ADD_NEW_EVENT:
                case News.NewsTypes.PARTICIPATE_EVENT:
                case News.NewsTypes.WILL_VISIT_EVENT:
                case News.NewsTypes.REMEMBER_FOR_EVENT:
                    type = InsightsObject.ProfileType.ResultsProfile;
                    break;
                // Livestream teasers return before the loop, so nothing is queued for them.
                case News.NewsTypes.LIVESTREAM_TEASER:
                    return; // no tracking for Livestreams

                default:
                    // Unknown types log a warning through the logger resolved from the MvvmCross
                    // container and queue nothing.
                    Mvx.IoCProvider.Resolve<IMvxLog>().Warn($"could not report visit for unknown news type enum: {this.BaseEntity.News_Type}");
                    return;
            }

            // News_Referrer must be non-null here; an empty list simply queues nothing.
            foreach (var newsReferrer in this.BaseEntity.News_Referrer)
            {
                InsightsHelper.Instance.QueueTrackVisit(newsReferrer.Remote_ID, type);
            }
        }



        /// <summary>
        /// Only the three album-related types are limited. Those still return true with three or
        /// fewer media, or for a premium member. For example, ADD_PICS_TO_ALBUM with five pictures
        /// for a non-premium member returns false, and MediaContainer_List then trims its list.
        /// </summary>
        public bool CanDisplayPics()
        {
            bool allowMoreThanThree = true;
            if (this.BaseEntity.News_Type == News.NewsTypes.ADD_NEW_ALBUM)
                allowMoreThanThree = false;
            if (this.BaseEntity.News_Type == News.NewsTypes.ADD_ALBUM_TO_BREED)
                allowMoreThanThree = false;
            if (this.BaseEntity.News_Type == News.NewsTypes.ADD_PICS_TO_ALBUM)
                allowMoreThanThree = false;

            if (allowMoreThanThree == true)
                return true;

            // Reads News_Media.Count directly, so for the album types the media list must be
            // present.
            if (BaseEntity.News_Media.Count <= 3)
                return true;

            if (RoleHelper.CheckRole(Quatetro.Domains.Member.AccountTypes.Premium))
                return true;

            return false;
        }
      

        #endregion Logic methods
    }

}
