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
        public static ViewModels.MainViewModel Locator;
        public static Current CurrentDetail = new Current();
        public static MasterDetailView myMatserDetailPage;

        public static Boolean IsLogShowed = false;
		public static double screenHeight, screenWidth;
		public static DateTime CompanyFilterModifiedDate,CompanyModifiedDate;
		public static VerifyUserModel userReponseData;
        public static Boolean Islandingpush = false;
		public static bool SearchOpen = false;
        public App()
        {
            InitializeComponent();
            CreateSideMenu();
			bool is_user_loogedin = Settings.IsLoggedIn;
			if (is_user_loogedin)
			{
				string jsonResponse = Settings.UserResponse;
				if (jsonResponse != null)
				{
					userReponseData = JsonConvert.DeserializeObject<VerifyUserModel>(jsonResponse);
				}
			}
		}

        public void CreateSideMenu()
        {
            string path = "HomeView";
            GotoPageMethod(path);
        }

        public App SelectLanguage(string userCulture)
        {
            Locator = new ViewModels.MainViewModel();
            ClsCommon.CurrentLanguage = userCulture;
            ClsCommon.MenuEventValue = "Home";
            ClsCommon.CurrentPage = "HomeView";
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
