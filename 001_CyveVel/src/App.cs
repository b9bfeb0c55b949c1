/*
 * Starts the application by building the menu shell with the home page at its root, then restores
 * the saved user data from JSON when Settings says a user is logged in. Page setup runs through
 * GotoPageMethod. On its first call it creates the locator through SelectLanguage, and on every
 * call it copies language and login fields from Settings into ClsCommon, the shared static state
 * the pages read. On start the notification badge is refreshed, and on iOS the notification count
 * is also cleared.
 */
using System;
using Xamarin.Forms;
using CyveVel.Views;
using CyveVel.Helpers;
using CyveVel.Resx;
using Xamarin.Essentials;
using Newtonsoft.Json;

namespace CyveVel
{
    public partial class App : Application
    {
        /// <summary>
        /// Created by SelectLanguage during the first GotoPageMethod call; pages take their view
        /// models from it, so it must exist before any page is built.
        /// </summary>
        public static CyveVel.Locator Locator;
        public static Current CurrentDetail = new Current();
        /// <summary>
        /// Holds the RootPage that GotoPageMethod installs as MainPage; pages open the side menu by
        /// setting its IsPresented.
        /// </summary>
        public static RootPage myMatserDetailPage;

        public static Boolean IsLogShowed = false;
		public static double screenHeight, screenWidth;
		public static DateTime CompanyFilterModifiedDate,CompanyModifiedDate;
		public static VerifyUserModel userReponseData;
        public static Boolean Islandingpush = false;
		public static bool SearchOpen = false;
		public static string current_latitude, current_longitude;
		public static string CurrentDeviceId;
		public static bool IsOpenUaePassWebPage = false;
        public App()
        {
            InitializeComponent();
            CreateSideMenu();
			if (Settings.IsLoggedIn)
			{
				string jsonResponse = Settings.UserResponse;
				if (jsonResponse != null)
				{
					// This runs after CreateSideMenu, so pages built by that call are constructed
					// before userReponseData is restored here.
					userReponseData = JsonConvert.DeserializeObject<VerifyUserModel>(jsonResponse);
				}
			}
		}

        public void CreateSideMenu()
        {
            GotoPageMethod("HomeView");
        }

        /// <summary>
        /// Prepares what the pages read (the locator, the saved language and login, the menu's
        /// login label), then shows the menu with the page at its root.
        /// </summary>
        public void GotoPageMethod(string path)
        {
            // A null Locator marks the first call; later calls keep the existing locator and its
            // view models.
            if (Locator == null)
            {
                SelectLanguage(Settings.DefaultLanguage);
            }
            // Always read from Settings, so this replaces any value SelectLanguage just set; the
            // culture makes AppResources return strings in that language.
            ClsCommon.Language = Settings.DefaultLanguage;
            AppResources.Culture = new System.Globalization.CultureInfo(ClsCommon.Language);
            ClsCommon.CurrentPage = path;

            ClsCommon.PersonId = Settings.PersonId;
            ClsCommon.LoginUser = Settings.LoginUser;
            ClsCommon.LoginUserPassword = Settings.LoginUserPassword;
            ClsCommon.isReportPage = "0";
            ClsCommon.loginLabel = new Label
            {
                TextColor = Color.FromHex("#F5874A"),
                FontSize = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            // A new root page replaces MainPage on every call, so the previous page tree and its
            // navigation stack are dropped.
            myMatserDetailPage = new RootPage();
            MainPage = myMatserDetailPage;
        }

        public App SelectLanguage(string userCulture)
        {
            Locator = new CyveVel.Locator();
            ClsCommon.CurrentLanguage = userCulture;
            ClsCommon.MenuEventValue = "Home";
            ClsCommon.CurrentPage = "HomeView";
            // Language and CountryCode are filled only when empty or null, so values already held
            // are kept.
            if (ClsCommon.Language == "" || ClsCommon.Language == null)
            {
                 ClsCommon.Language = userCulture;
            }
            if (ClsCommon.CountryCode == "" || ClsCommon.CountryCode == null)
            {
                ClsCommon.CountryCode = "973";
            }

            return this;
        }
        protected override void OnStart()
        {
			NotificationCls.SetBadgeValue();

			if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
			{
				NotificationCls.ClearNotiCount();
			}
	    }
        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
