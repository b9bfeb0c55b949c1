#pragma warning disable 1591

namespace CyveVel.Droid
{
	public partial class Resource
	{

		public partial class Styleable
		{
			
			static Styleable()
			{
				ActionBar = new int[] {
									0x7f020032,
									0x7f020033,
									0x7f020034,
									0x7f02009e,
									0x7f02009f,
									0x7f0200a0,
									0x7f0200a1,
									0x7f0200a2,
									0x7f0200a3,
									0x7f0200b1,
									0x7f0200b6,
									0x7f0200b7,
									0x7f0200ca,
									0x7f0200f4,
									0x7f0200f9,
									0x7f0200fe,
									0x7f0200ff,
									0x7f020101,
									0x7f02010d,
									0x7f020117,
									0x7f020143,
									0x7f020150,
									0x7f020161,
									0x7f020165,
									0x7f020166,
									0x7f020196,
									0x7f020199,
									0x7f0201df,
									0x7f0201e9};
				ActionBarLayout = new int[] {
									0x010100b3};
				ActionMenuItemView = new int[] {
									0x0101013f};
				ActionMenuView = new int[] {
									-1};
				ActionMode = new int[] {
									0x7f020032,
									0x7f020033,
									0x7f020089,
									0x7f0200f4,
									0x7f020199,
									0x7f0201e9};
				ActivityChooserView = new int[] {
									0x7f0200cf,
									0x7f02010e};
				AlertDialog = new int[] {
									0x010100f2,
									0x7f020054,
									0x7f020055,
									0x7f020137,
									0x7f020138,
									0x7f02014d,
									0x7f02017e,
									0x7f02017f};
				AnimatedStateListDrawableCompat = new int[] {
									0x0101011c,
									0x01010194,
									0x01010195,
									0x01010196,
									0x0101030c,
									0x0101030d};
				AnimatedStateListDrawableItem = new int[] {
									0x010100d0,
									0x01010199};
				AnimatedStateListDrawableTransition = new int[] {
									0x01010199,
									0x01010449,
									0x0101044a,
									0x0101044b};
				AppBarLayout = new int[] {
									0x010100d4,
									0x0101048f,
									0x01010540,
									0x7f0200ca,
									0x7f0200d0,
									0x7f020130};
				AppBarLayoutStates = new int[] {
									0x7f02018c,
									0x7f02018d,
									0x7f02018e,
									0x7f02018f};
				AppBarLayout_Layout = new int[] {
									0x7f02012e,
									0x7f02012f};
				AppCompatImageView = new int[] {
									0x01010119,
									0x7f020189,
									0x7f0201dd,
									0x7f0201de};
				AppCompatSeekBar = new int[] {
									0x01010142,
									0x7f0201da,
									0x7f0201db,
									0x7f0201dc};
				AppCompatTextHelper = new int[] {
									0x01010034,
									0x0101016d,
									0x0101016e,
									0x0101016f,
									0x01010170,
									0x01010392,
									0x01010393};
				AppCompatTextView = new int[] {
									0x01010034,
									0x7f02002d,
									0x7f02002e,
									0x7f02002f,
									0x7f020030,
									0x7f020031,
									0x7f0200bb,
									0x7f0200bc,
									0x7f0200bd,
									0x7f0200be,
									0x7f0200c0,
									0x7f0200c1,
									0x7f0200c2,
									0x7f0200c3,
									0x7f0200e3,
									0x7f0200e6,
									0x7f0200ee,
									0x7f02011f,
									0x7f020131,
									0x7f0201b9,
									0x7f0201d3};
				AppCompatTheme = new int[] {
									0x01010057,
									0x010100ae,
									0x7f020000,
									0x7f020001,
									0x7f020002,
									0x7f020003,
									0x7f020004,
									0x7f020005,
									0x7f020006,
									0x7f020007,
									0x7f020008,
									0x7f020009,
									0x7f02000a,
									0x7f02000b,
									0x7f02000c,
									0x7f02000e,
									0x7f02000f,
									0x7f020010,
									0x7f020011,
									0x7f020012,
									0x7f020013,
									0x7f020014,
									0x7f020015,
									0x7f020016,
									0x7f020017,
									0x7f020018,
									0x7f020019,
									0x7f02001a,
									0x7f02001b,
									0x7f02001c,
									0x7f02001d,
									0x7f02001e,
									0x7f020021,
									0x7f020022,
									0x7f020023,
									0x7f020024,
									0x7f020025,
									0x7f02002c,
									0x7f02003f,
									0x7f02004d,
									0x7f02004e,
									0x7f02004f,
									0x7f020050,
									0x7f020051,
									0x7f020057,
									0x7f020058,
									0x7f020069,
									0x7f02006e,
									0x7f020090,
									0x7f020091,
									0x7f020092,
									0x7f020093,
									0x7f020094,
									0x7f020095,
									0x7f020096,
									0x7f020097,
									0x7f020098,
									0x7f02009b,
									0x7f0200aa,
									0x7f0200b3,
									0x7f0200b4,
									0x7f0200b5,
									0x7f0200b8,
									0x7f0200ba,
									0x7f0200c5,
									0x7f0200c6,
									0x7f0200c7,
									0x7f0200c8,
									0x7f0200c9,
									0x7f0200fe,
									0x7f02010c,
									0x7f020133,
									0x7f020134,
									0x7f020135,
									0x7f020136,
									0x7f020139,
									0x7f02013a,
									0x7f02013b,
									0x7f02013c,
									0x7f02013d,
									0x7f02013e,
									0x7f02013f,
									0x7f020140,
									0x7f020141,
									0x7f020158,
									0x7f020159,
									0x7f02015a,
									0x7f020160,
									0x7f020162,
									0x7f020169,
									0x7f02016a,
									0x7f02016b,
									0x7f02016c,
									0x7f020176,
									0x7f020177,
									0x7f020178,
									0x7f020179,
									0x7f020186,
									0x7f020187,
									0x7f02019d,
									0x7f0201c4,
									0x7f0201c5,
									0x7f0201c6,
									0x7f0201c7,
									0x7f0201c9,
									0x7f0201ca,
									0x7f0201cb,
									0x7f0201cc,
									0x7f0201cf,
									0x7f0201d0,
									0x7f0201eb,
									0x7f0201ec,
									0x7f0201ed,
									0x7f0201ee,
									0x7f0201fd,
									0x7f0201ff,
									0x7f020200,
									0x7f020201,
									0x7f020202,
									0x7f020203,
									0x7f020204,
									0x7f020205,
									0x7f020206,
									0x7f020207,
									0x7f020208};
				BottomAppBar = new int[] {
									0x7f020035,
									0x7f0200d8,
									0x7f0200d9,
									0x7f0200da,
									0x7f0200db,
									0x7f0200fa};
				BottomNavigationView = new int[] {
									0x7f0200ca,
									0x7f020111,
									0x7f020113,
									0x7f020115,
									0x7f020116,
									0x7f02011a,
									0x7f02011b,
									0x7f02011c,
									0x7f02011e,
									0x7f02014c};
				BottomSheetBehavior_Layout = new int[] {
									0x7f020039,
									0x7f02003a,
									0x7f02003c,
									0x7f02003d};
				ButtonBarLayout = new int[] {
									0x7f020026};
				CardView = new int[] {
									0x0101013f,
									0x01010140,
									0x7f020062,
									0x7f020063,
									0x7f020064,
									0x7f020065,
									0x7f020066,
									0x7f020067,
									0x7f0200a4,
									0x7f0200a5,
									0x7f0200a6,
									0x7f0200a7,
									0x7f0200a8};
				Chip = new int[] {
									0x01010034,
									0x010100ab,
									0x0101011f,
									0x0101014f,
									0x010101e5,
									0x7f02006b,
									0x7f02006c,
									0x7f02006d,
									0x7f02006f,
									0x7f020070,
									0x7f020071,
									0x7f020073,
									0x7f020074,
									0x7f020075,
									0x7f020076,
									0x7f020077,
									0x7f020078,
									0x7f02007d,
									0x7f02007e,
									0x7f02007f,
									0x7f020082,
									0x7f020083,
									0x7f020084,
									0x7f020085,
									0x7f020086,
									0x7f020087,
									0x7f020088,
									0x7f0200f8,
									0x7f020102,
									0x7f020106,
									0x7f02016f,
									0x7f02017c,
									0x7f0201d1,
									0x7f0201d4};
				ChipGroup = new int[] {
									0x7f02006a,
									0x7f020079,
									0x7f02007a,
									0x7f02007b,
									0x7f020180,
									0x7f020181};
				CollapsingToolbarLayout = new int[] {
									0x7f02008c,
									0x7f02008d,
									0x7f0200a9,
									0x7f0200d1,
									0x7f0200d2,
									0x7f0200d3,
									0x7f0200d4,
									0x7f0200d5,
									0x7f0200d6,
									0x7f0200d7,
									0x7f020171,
									0x7f020173,
									0x7f020191,
									0x7f0201df,
									0x7f0201e0,
									0x7f0201ea};
				CollapsingToolbarLayout_Layout = new int[] {
									0x7f020129,
									0x7f02012a};
				ColorStateListItem = new int[] {
									0x010101a5,
									0x0101031f,
									0x7f020027};
				CompoundButton = new int[] {
									0x01010107,
									0x7f020052,
									0x7f020059,
									0x7f02005a};
				CoordinatorLayout = new int[] {
									0x7f02011d,
									0x7f020190};
				CoordinatorLayout_Layout = new int[] {
									0x010100b3,
									0x7f020126,
									0x7f020127,
									0x7f020128,
									0x7f02012b,
									0x7f02012c,
									0x7f02012d};
				DesignTheme = new int[] {
									0x7f020042,
									0x7f020043};
				DrawerArrowToggle = new int[] {
									0x7f02002a,
									0x7f02002b,
									0x7f020037,
									0x7f02008f,
									0x7f0200bf,
									0x7f0200f1,
									0x7f020185,
									0x7f0201d6};
				FloatingActionButton = new int[] {
									0x7f020035,
									0x7f020036,
									0x7f02003e,
									0x7f0200ca,
									0x7f0200dc,
									0x7f0200dd,
									0x7f0200f8,
									0x7f020100,
									0x7f02014a,
									0x7f020164,
									0x7f02016f,
									0x7f02017c,
									0x7f0201fb};
				FloatingActionButton_Behavior_Layout = new int[] {
									0x7f020038};
				FlowLayout = new int[] {
									0x7f020118,
									0x7f020132};
				FontFamily = new int[] {
									0x7f0200e7,
									0x7f0200e8,
									0x7f0200e9,
									0x7f0200ea,
									0x7f0200eb,
									0x7f0200ec};
				FontFamilyFont = new int[] {
									0x01010532,
									0x01010533,
									0x0101053f,
									0x0101056f,
									0x01010570,
									0x7f0200e5,
									0x7f0200ed,
									0x7f0200ee,
									0x7f0200ef,
									0x7f0201f3};
				ForegroundLinearLayout = new int[] {
									0x01010109,
									0x01010200,
									0x7f0200f0};
				GradientColor = new int[] {
									0x0101019d,
									0x0101019e,
									0x010101a1,
									0x010101a2,
									0x010101a3,
									0x010101a4,
									0x01010201,
									0x0101020b,
									0x01010510,
									0x01010511,
									0x01010512,
									0x01010513};
				GradientColorItem = new int[] {
									0x010101a5,
									0x01010514};
				ItemsViewRendererTheme = new int[] {
									0x7f02008e};
				LinearLayoutCompat = new int[] {
									0x010100af,
									0x010100c4,
									0x01010126,
									0x01010127,
									0x01010128,
									0x7f0200b7,
									0x7f0200b9,
									0x7f02014b,
									0x7f02017b};
				LinearLayoutCompat_Layout = new int[] {
									0x010100b3,
									0x010100f4,
									0x010100f5,
									0x01010181};
				ListPopupWindow = new int[] {
									0x010102ac,
									0x010102ad};
				LoadingImageView = new int[] {
									0x7f020081,
									0x7f02010a,
									0x7f02010b};
				MapAttrs = new int[] {
									0x7f020029,
									0x7f02005b,
									0x7f02005c,
									0x7f02005d,
									0x7f02005e,
									0x7f02005f,
									0x7f020060,
									0x7f020061,
									0x7f020120,
									0x7f020121,
									0x7f020122,
									0x7f020123,
									0x7f020142,
									0x7f020145,
									0x7f0201f4,
									0x7f0201f5,
									0x7f0201f6,
									0x7f0201f7,
									0x7f0201f8,
									0x7f0201f9,
									0x7f0201fa,
									0x7f0201fc,
									0x7f020209};
				MaterialButton = new int[] {
									0x010101b7,
									0x010101b8,
									0x010101b9,
									0x010101ba,
									0x7f020035,
									0x7f020036,
									0x7f0200ac,
									0x7f020101,
									0x7f020103,
									0x7f020104,
									0x7f020105,
									0x7f020107,
									0x7f020108,
									0x7f02016f,
									0x7f020192,
									0x7f020193};
				MaterialCardView = new int[] {
									0x7f020192,
									0x7f020193};
				MaterialComponentsTheme = new int[] {
									0x7f020042,
									0x7f020043,
									0x7f020072,
									0x7f02007c,
									0x7f020080,
									0x7f020090,
									0x7f020091,
									0x7f020097,
									0x7f020098,
									0x7f02009a,
									0x7f0200c9,
									0x7f0200e4,
									0x7f020146,
									0x7f020147,
									0x7f020151,
									0x7f020172,
									0x7f020182,
									0x7f0201b5,
									0x7f0201ba,
									0x7f0201bb,
									0x7f0201bc,
									0x7f0201bd,
									0x7f0201be,
									0x7f0201bf,
									0x7f0201c0,
									0x7f0201c1,
									0x7f0201c2,
									0x7f0201c3,
									0x7f0201c8,
									0x7f0201cd,
									0x7f0201ce,
									0x7f0201d2};
				MenuGroup = new int[] {
									0x0101000e,
									0x010100d0,
									0x01010194,
									0x010101de,
									0x010101df,
									0x010101e0};
				MenuItem = new int[] {
									0x01010002,
									0x0101000e,
									0x010100d0,
									0x01010106,
									0x01010194,
									0x010101de,
									0x010101df,
									0x010101e1,
									0x010101e2,
									0x010101e3,
									0x010101e4,
									0x010101e5,
									0x0101026f,
									0x7f02000d,
									0x7f02001f,
									0x7f020020,
									0x7f020028,
									0x7f02009d,
									0x7f020107,
									0x7f020108,
									0x7f020152,
									0x7f02017a,
									0x7f0201ef};
				MenuView = new int[] {
									0x010100ae,
									0x0101012c,
									0x0101012d,
									0x0101012e,
									0x0101012f,
									0x01010130,
									0x01010131,
									0x7f020163,
									0x7f020194};
				NavigationView = new int[] {
									0x010100d4,
									0x010100dd,
									0x0101011f,
									0x7f0200ca,
									0x7f0200f3,
									0x7f020111,
									0x7f020112,
									0x7f020114,
									0x7f020116,
									0x7f020119,
									0x7f02011c,
									0x7f02014c};
				PopupWindow = new int[] {
									0x01010176,
									0x010102c9,
									0x7f020153};
				PopupWindowBackgroundState = new int[] {
									0x7f02018b};
				RecycleListView = new int[] {
									0x7f020154,
									0x7f020157};
				RecyclerView = new int[] {
									0x010100c4,
									0x010100eb,
									0x010100f1,
									0x7f0200de,
									0x7f0200df,
									0x7f0200e0,
									0x7f0200e1,
									0x7f0200e2,
									0x7f020125,
									0x7f02016e,
									0x7f020184,
									0x7f02018a};
				ScrimInsetsFrameLayout = new int[] {
									0x7f02010f};
				ScrollingViewBehavior_Layout = new int[] {
									0x7f02003b};
				SearchView = new int[] {
									0x010100da,
									0x0101011f,
									0x01010220,
									0x01010264,
									0x7f020082,
									0x7f02009c,
									0x7f0200b2,
									0x7f0200f2,
									0x7f020109,
									0x7f020124,
									0x7f020167,
									0x7f020168,
									0x7f020174,
									0x7f020175,
									0x7f020195,
									0x7f02019a,
									0x7f0201fe};
				SignInButton = new int[] {
									0x7f020056,
									0x7f020099,
									0x7f020170};
				Snackbar = new int[] {
									0x7f020182,
									0x7f020183};
				SnackbarLayout = new int[] {
									0x0101011f,
									0x7f0200ca,
									0x7f020148};
				Spinner = new int[] {
									0x010100b2,
									0x01010176,
									0x0101017b,
									0x01010262,
									0x7f020161};
				StateListDrawable = new int[] {
									0x0101011c,
									0x01010194,
									0x01010195,
									0x01010196,
									0x0101030c,
									0x0101030d};
				StateListDrawableItem = new int[] {
									0x01010199};
				SwitchCompat = new int[] {
									0x01010124,
									0x01010125,
									0x01010142,
									0x7f02017d,
									0x7f020188,
									0x7f02019b,
									0x7f02019c,
									0x7f02019e,
									0x7f0201d7,
									0x7f0201d8,
									0x7f0201d9,
									0x7f0201f0,
									0x7f0201f1,
									0x7f0201f2};
				TabItem = new int[] {
									0x01010002,
									0x010100f2,
									0x0101014f};
				TabLayout = new int[] {
									0x7f02019f,
									0x7f0201a0,
									0x7f0201a1,
									0x7f0201a2,
									0x7f0201a3,
									0x7f0201a4,
									0x7f0201a5,
									0x7f0201a6,
									0x7f0201a7,
									0x7f0201a8,
									0x7f0201a9,
									0x7f0201aa,
									0x7f0201ab,
									0x7f0201ac,
									0x7f0201ad,
									0x7f0201ae,
									0x7f0201af,
									0x7f0201b0,
									0x7f0201b1,
									0x7f0201b2,
									0x7f0201b3,
									0x7f0201b4,
									0x7f0201b6,
									0x7f0201b7,
									0x7f0201b8};
				TextAppearance = new int[] {
									0x01010095,
									0x01010096,
									0x01010097,
									0x01010098,
									0x0101009a,
									0x0101009b,
									0x01010161,
									0x01010162,
									0x01010163,
									0x01010164,
									0x010103ac,
									0x01010585,
									0x7f0200e6,
									0x7f0200ee,
									0x7f0201b9,
									0x7f0201d3};
				TextInputLayout = new int[] {
									0x0101009a,
									0x01010150,
									0x7f020044,
									0x7f020045,
									0x7f020046,
									0x7f020047,
									0x7f020048,
									0x7f020049,
									0x7f02004a,
									0x7f02004b,
									0x7f02004c,
									0x7f0200ad,
									0x7f0200ae,
									0x7f0200af,
									0x7f0200b0,
									0x7f0200cd,
									0x7f0200ce,
									0x7f0200f5,
									0x7f0200f6,
									0x7f0200f7,
									0x7f0200fb,
									0x7f0200fc,
									0x7f0200fd,
									0x7f02015b,
									0x7f02015c,
									0x7f02015d,
									0x7f02015e,
									0x7f02015f};
				ThemeEnforcement = new int[] {
									0x01010034,
									0x7f0200cb,
									0x7f0200cc};
				Toolbar = new int[] {
									0x010100af,
									0x01010140,
									0x7f020053,
									0x7f02008a,
									0x7f02008b,
									0x7f02009e,
									0x7f02009f,
									0x7f0200a0,
									0x7f0200a1,
									0x7f0200a2,
									0x7f0200a3,
									0x7f020143,
									0x7f020144,
									0x7f020149,
									0x7f02014c,
									0x7f02014e,
									0x7f02014f,
									0x7f020161,
									0x7f020196,
									0x7f020197,
									0x7f020198,
									0x7f0201df,
									0x7f0201e1,
									0x7f0201e2,
									0x7f0201e3,
									0x7f0201e4,
									0x7f0201e5,
									0x7f0201e6,
									0x7f0201e7,
									0x7f0201e8};
				View = new int[] {
									0x01010000,
									0x010100da,
									0x7f020155,
									0x7f020156,
									0x7f0201d5};
				ViewBackgroundHelper = new int[] {
									0x010100d4,
									0x7f020035,
									0x7f020036};
				ViewStubCompat = new int[] {
									0x010100d0,
									0x010100f2,
									0x010100f3};
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Styleable()
			{
			}
		}
		
		public class Xml
		{
			// aapt resource value: 0x7f0f0000
			public const int xamarin_essentials_fileprovider_file_paths = 2131689472;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
