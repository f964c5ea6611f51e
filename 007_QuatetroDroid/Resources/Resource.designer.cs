// Resource ids of Quatetro.Droid, as aapt assigns them for the files under Resources/
// (taken from its R.java; layout names keep the casing the code uses, as Xamarin.Android does).
// One nested class per resource type, names sorted.

namespace Quatetro.Droid
{
    public partial class Resource
    {
        public partial class Attribute
        {
            public const int editTextEnabled = 0x7f010005;
            public const int footer = 0x7f010007;
            public const int header = 0x7f010006;
        }

        public partial class Color
        {
            public const int black = 0x7f050006;
            public const int divider = 0x7f050004;
            public const int primary = 0x7f050000;
            public const int remote_description_label_text_color = 0x7f050007;
            public const int remote_description_label_text_color_focused = 0x7f050008;
            public const int tab_text = 0x7f050001;
            public const int tab_text_highlight = 0x7f050003;
            public const int tab_text_selected = 0x7f050002;
            public const int white = 0x7f050005;
        }

        public partial class Dimension
        {
            public const int screen_size_normal = 0x7f060000;
        }

        public partial class Drawable
        {
            public const int _082bookmarkribbon = 0x7f020000;
            public const int arrow_down = 0x7f020001;
            public const int arrow_up = 0x7f020002;
            public const int btn_bg_outline_blue = 0x7f020003;
            public const int btn_bg_outline_orange = 0x7f020004;
            public const int btn_bg_outline_yellow = 0x7f020005;
            public const int elements237phone = 0x7f020006;
            public const int elements238information = 0x7f020007;
            public const int elements241square = 0x7f020008;
            public const int elements242paw = 0x7f020009;
            public const int frame_splah_screen = 0x7f02000a;
            public const int ic_pin_loc = 0x7f02000b;
            public const int ic_toggle_checked = 0x7f02000c;
            public const int ic_toggle_unchecked = 0x7f02000d;
            public const int icon = 0x7f02000e;
            public const int icon_bg_blue = 0x7f02000f;
            public const int icon_bg_orange = 0x7f020010;
            public const int icon_bg_yellow = 0x7f020011;
            public const int plus = 0x7f020012;
            public const int send_message = 0x7f020013;
        }

        public partial class Id
        {
            public const int badgeView = 0x7f09005d;
            public const int btn_continue = 0x7f090060;
            public const int btn_location_update = 0x7f09002f;
            public const int btn_minus = 0x7f090021;
            public const int btn_plus = 0x7f090023;
            public const int contact_tabLayout = 0x7f090001;
            public const int contact_TokenView = 0x7f090037;
            public const int contactListView = 0x7f090018;
            public const int container_seekbar = 0x7f09001d;
            public const int containerGame = 0x7f09001c;
            public const int containerLeft = 0x7f090003;
            public const int containerRight = 0x7f090007;
            public const int content_container = 0x7f090046;
            public const int content_frame = 0x7f09000c;
            public const int cover_image = 0x7f09003b;
            public const int EditText = 0x7f09004f;
            public const int exList = 0x7f090017;
            public const int favorite_tabLayout = 0x7f09000b;
            public const int female = 0x7f090010;
            public const int fl_container_main = 0x7f090002;
            public const int image = 0x7f090026;
            public const int image_loading = 0x7f09004a;
            public const int image_viewpager = 0x7f090025;
            public const int img_clear = 0x7f09002e;
            public const int img_OpenCloseToggle = 0x7f090055;
            public const int indicator = 0x7f09003f;
            public const int iv_female = 0x7f090011;
            public const int iv_male = 0x7f09000f;
            public const int iv_other = 0x7f090013;
            public const int LinkToBreedOrg = 0x7f090044;
            public const int LinkToUmbOrg = 0x7f090043;
            public const int listView = 0x7f090016;
            public const int llTextViewsLeft = 0x7f090004;
            public const int llTextViewsRight = 0x7f090008;
            public const int login_card = 0x7f090057;
            public const int login_scroll = 0x7f090056;
            public const int male = 0x7f09000e;
            public const int map = 0x7f09002c;
            public const int members_button_accept = 0x7f090033;
            public const int members_button_cancel = 0x7f090034;
            public const int members_headerImageView = 0x7f090031;
            public const int message_listview = 0x7f09000d;
            public const int message_nestedScrollView = 0x7f090030;
            public const int message_tabLayout = 0x7f090035;
            public const int messageBody_EditText = 0x7f090039;
            public const int MessageListView = 0x7f090042;
            public const int messageSubject_EditText = 0x7f090038;
            public const int messageWriteView_RelativeLayout = 0x7f090036;
            public const int mvxGridView = 0x7f090019;
            public const int name = 0x7f090000;
            public const int NewsDetailsRecyclerView = 0x7f09003d;
            public const int NewsImageView = 0x7f090040;
            public const int other = 0x7f090012;
            public const int pager = 0x7f09003e;
            public const int pawmenu_divider = 0x7f090047;
            public const int pawmenu_main = 0x7f09005e;
            public const int pb_Progress = 0x7f090054;
            public const int PedigreeWebView = 0x7f090049;
            public const int play_button = 0x7f09002b;
            public const int player = 0x7f090041;
            public const int pmi_image = 0x7f09005a;
            public const int pmi_seperator = 0x7f09005c;
            public const int pmi_text = 0x7f09005b;
            public const int progress = 0x7f09003c;
            public const int radar_tabLayout = 0x7f09001b;
            public const int radar_tv_location = 0x7f09001a;
            public const int radarm_bindable_llyt_members_list = 0x7f090024;
            public const int radarm_gameView = 0x7f09001e;
            public const int radarm_scrollview_radar_member_lis_container = 0x7f09001f;
            public const int radarm_seek_bar = 0x7f090022;
            public const int radarm_tv_result_value = 0x7f090020;
            public const int rangeSeekBar = 0x7f090015;
            public const int registerWebView = 0x7f09004b;
            public const int request_dialog_holder = 0x7f090032;
            public const int ResultWebView = 0x7f09004c;
            public const int search_tabLayout = 0x7f09004d;
            public const int SearchImageView = 0x7f09004e;
            public const int settings_api_url = 0x7f090051;
            public const int settings_video_mode = 0x7f090050;
            public const int surface_view = 0x7f090029;
            public const int tab_layout = 0x7f090048;
            public const int tbx_password = 0x7f090059;
            public const int tbx_username = 0x7f090058;
            public const int text = 0x7f090027;
            public const int texture_view = 0x7f09002a;
            public const int toolbar = 0x7f090061;
            public const int topLevelLayout = 0x7f090045;
            public const int tv_age_range = 0x7f090014;
            public const int tvDistanceLeft = 0x7f090005;
            public const int tvDistanceRight = 0x7f090009;
            public const int tvMembersLeft = 0x7f090006;
            public const int tvMembersRight = 0x7f09000a;
            public const int txt_Count = 0x7f090053;
            public const int txt_search = 0x7f09002d;
            public const int txt_Title = 0x7f090052;
            public const int vid_Splash = 0x7f09005f;
            public const int video_frame = 0x7f090028;
            public const int WebPdfWebView = 0x7f090064;
            public const int wizard_viewpager = 0x7f090062;
            public const int wizard_viewpagerindicator = 0x7f090063;
            public const int write_message_action = 0x7f09003a;
        }

        public partial class Layout
        {
            public const int AgendaTokenLayout = 0x7f030000;
            public const int album_view = 0x7f030001;
            public const int animal_view = 0x7f030002;
            public const int breed_view = 0x7f030003;
            public const int confirm_dialog_view = 0x7f030004;
            public const int contact_view = 0x7f030005;
            public const int contact_wizard_list_view = 0x7f030006;
            public const int contact_wizard_permission_view = 0x7f030007;
            public const int contact_wizard_search_view = 0x7f030008;
            public const int description_view = 0x7f030009;
            public const int dialog_radar_filter = 0x7f03000a;
            public const int event_view = 0x7f03000b;
            public const int favorite_view = 0x7f03000c;
            public const int favorites_animals_view = 0x7f03000d;
            public const int favorites_breeds_view = 0x7f03000e;
            public const int filters_android = 0x7f03000f;
            public const int fragment_animal_search = 0x7f030010;
            public const int fragment_contactevent = 0x7f030011;
            public const int fragment_contactlist = 0x7f030012;
            public const int fragment_member_search = 0x7f030013;
            public const int fragment_members_list = 0x7f030014;
            public const int fragment_messageoutbox = 0x7f030015;
            public const int FragmentRadar = 0x7f030016;
            public const int FragmentRadarMember = 0x7f030017;
            public const int image_view = 0x7f030018;
            public const int imprint_view = 0x7f030019;
            public const int item_album = 0x7f03001a;
            public const int item_album_image = 0x7f03001b;
            public const int item_breed = 0x7f03001c;
            public const int item_contact = 0x7f03001d;
            public const int item_contact_group = 0x7f03001e;
            public const int item_contact_wizard = 0x7f03001f;
            public const int item_content_data = 0x7f030020;
            public const int item_entity = 0x7f030021;
            public const int item_event = 0x7f030022;
            public const int item_favorite_breed = 0x7f030023;
            public const int item_image = 0x7f030024;
            public const int item_list_footer = 0x7f030025;
            public const int item_media_file = 0x7f030026;
            public const int item_media_thumb = 0x7f030027;
            public const int item_message = 0x7f030028;
            public const int item_news_media = 0x7f030029;
            public const int item_pdf = 0x7f03002a;
            public const int item_radar_member = 0x7f03002b;
            public const int item_search_hit = 0x7f03002c;
            public const int item_search_result = 0x7f03002d;
            public const int item_thumb_name = 0x7f03002e;
            public const int item_wizard_page = 0x7f03002f;
            public const int ListItemPerson = 0x7f030030;
            public const int local_movie_player_view = 0x7f030031;
            public const int location_select = 0x7f030032;
            public const int media_upload_view = 0x7f030033;
            public const int member_view = 0x7f030034;
            public const int message_view = 0x7f030035;
            public const int message_write_view = 0x7f030036;
            public const int MessageDetailsView = 0x7f030037;
            public const int messages_inbox_view = 0x7f030038;
            public const int MoreHeaderTemplate = 0x7f030039;
            public const int MoreInnerTemplate = 0x7f03003a;
            public const int MoreView = 0x7f03003b;
            public const int movie_player_view = 0x7f03003c;
            public const int news_item_head = 0x7f03003d;
            public const int NewsDetailsImageListItem = 0x7f03003e;
            public const int NewsDetailsSeperatorListItem = 0x7f03003f;
            public const int NewsDetailsView = 0x7f030040;
            public const int NewsFooterListItem = 0x7f030041;
            public const int NewsHeaderListItem = 0x7f030042;
            public const int NewsImageGalleryListItem = 0x7f030043;
            public const int NewsInfoCollectedPrivatlyListItem = 0x7f030044;
            public const int NewsLinkListItem = 0x7f030045;
            public const int NewsMapListItem = 0x7f030046;
            public const int NewsNotificationListItem = 0x7f030047;
            public const int NewsPlainTextListItem = 0x7f030048;
            public const int NewsQuoteListItem = 0x7f030049;
            public const int NewsSeperatorListItem = 0x7f03004a;
            public const int NewsSingleImageListItem = 0x7f03004b;
            public const int NewsVideoGifListItem = 0x7f03004c;
            public const int NewsView = 0x7f03004d;
            public const int OuterLinkTemplate = 0x7f03004e;
            public const int paw_menu = 0x7f03004f;
            public const int pdf_overview_view = 0x7f030050;
            public const int PedigreeView = 0x7f030051;
            public const int permission_wizard_view = 0x7f030052;
            public const int preload = 0x7f030053;
            public const int profile_view = 0x7f030054;
            public const int register = 0x7f030055;
            public const int result_view = 0x7f030056;
            public const int search_category_view = 0x7f030057;
            public const int search_layout = 0x7f030058;
            public const int search_view = 0x7f030059;
            public const int settings_view = 0x7f03005a;
            public const int sub_dataareaheader = 0x7f03005b;
            public const int video_view = 0x7f03005c;
            public const int view_login = 0x7f03005d;
            public const int view_main = 0x7f03005e;
            public const int view_paw_menu_item = 0x7f03005f;
            public const int view_pawmenu = 0x7f030060;
            public const int view_splash = 0x7f030061;
            public const int view_toolbar = 0x7f030062;
            public const int view_wizard = 0x7f030063;
            public const int web_pdf_view = 0x7f030064;
        }

        public partial class Raw
        {
            public const int startup = 0x7f040000;
        }

        public partial class String
        {
            public const int app_name = 0x7f070000;
            public const int google_api_key = 0x7f070001;
            public const int radarAppKey = 0x7f070002;
        }

        public partial class Style
        {
            public const int Fill = 0x7f080001;
            public const int Grow = 0x7f080004;
            public const int Row = 0x7f080002;
            public const int Stretch = 0x7f080005;
            public const int Theme_Splash = 0x7f080000;
            public const int Thumb = 0x7f080006;
            public const int Wrap = 0x7f080003;
        }

        public partial class Styleable
        {
            public static readonly int[] CustomSearchView = new int[] { 0x7f010005 };
            public const int CustomSearchView_editTextEnabled = 0;
            public static readonly int[] ListView = new int[] { 0x7f010006, 0x7f010007 };
            public const int ListView_footer = 1;
            public const int ListView_header = 0;
        }
    }
}
