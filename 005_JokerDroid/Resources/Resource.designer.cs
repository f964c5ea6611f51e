namespace Joker.Droid
{
	public partial class Resource
	{
		public partial class Attribute
		{
			public const int footer = 0x7f010000;
			public const int header = 0x7f010001;
		}

		public partial class Drawable
		{
			public const int empty = 0x7f020000;
		}

		public partial class Id
		{
			public const int actualtabcontent = 0x7f080000;
			public const int divider = 0x7f080001;
			public const int nav_button = 0x7f080002;
			public const int pawmenu_container = 0x7f080003;
			public const int sat_menu = 0x7f080004;
			public const int tablayout = 0x7f080005;
		}

		public partial class Layout
		{
			public const int paw_menu = 0x7f030000;
		}

		public partial class Styleable
		{
			public static int[] ListView = new int[] { 0x7f010000, 0x7f010001 };
			public const int ListView_footer = 0;
			public const int ListView_header = 1;
		}
	}
}
