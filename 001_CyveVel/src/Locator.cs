/*
 * Builds an app-wide view model registry on the MvvmLight SimpleIoc container and pairs each
 * screen with a string page key. The constructor points the common ServiceLocator at
 * SimpleIoc.Default and registers every view model type. The properties then resolve through
 * ServiceLocator.Current, so they only work once a Locator has been constructed. GetInstance
 * without a key returns the container's cached default instance, so each read of a property yields
 * the same object, and properties of the same type share one object. The string constants hold no
 * logic of their own; they are keys kept next to the screens they name.
 */
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;
using CyveVel.ViewModels;
using CyveVel.Views;
using Xamarin.Forms;

namespace CyveVel
{
    /// <summary>
    /// Locator class
    /// </summary>
    public class Locator
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Locator()
        {
            // This must run before any property is read, because every getter goes through
            // ServiceLocator.Current, which only reaches SimpleIoc.Default once this provider is
            // set.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            // Each type is registered by its concrete class, and no instance is built yet.
            // SimpleIoc creates each view model on its first GetInstance call and keeps it, so
            // constructor cost and side effects happen on the first property read, not here.
            SimpleIoc.Default.Register<LoginPageViewModel>();
            SimpleIoc.Default.Register<HomePageViewModel>();
            SimpleIoc.Default.Register<NewsPageViewModel>();
            SimpleIoc.Default.Register<PaymentOutletViewModel>();
            SimpleIoc.Default.Register<BillEnquiryViewModel>();
            SimpleIoc.Default.Register<BillHistoryViewModel>();
            SimpleIoc.Default.Register<FaultReportViewModel>();
            SimpleIoc.Default.Register<FaultReportDetailViewModel>();
            SimpleIoc.Default.Register<ContactUsViewModel>();
            SimpleIoc.Default.Register<MyProfilePageViewModel>();
            SimpleIoc.Default.Register<PayBillsPageViewModel>();
            SimpleIoc.Default.Register<RegistrationViewModel>();
			SimpleIoc.Default.Register<ForgotPasswordViewModel>();
			SimpleIoc.Default.Register<UpdateProfilePageViewModel>();
			SimpleIoc.Default.Register<NotificationViewModel>();
			SimpleIoc.Default.Register<GasConnectionViewModel>();
            SimpleIoc.Default.Register<ComplaintToChairmanViewModel>();
            SimpleIoc.Default.Register<FaqViewModel>();

        }

        #region Login Properties

        /// <summary>
        /// Returns the cached LoginPageViewModel. Because repeated reads give the same object,
        /// state left on it persists when the screen is shown again.
        /// </summary>
        public LoginPageViewModel LoginScreen
        {
            get { return ServiceLocator.Current.GetInstance<LoginPageViewModel>(); }
        }

        #endregion

        #region Home Properties

        public HomePageViewModel HomeScreen
        {
            get { return ServiceLocator.Current.GetInstance<HomePageViewModel>(); }
        }

        /// <summary>
        /// Page keys are plain string constants. The stored text is the value, not the member name.
        /// </summary>
        public const string loginPage = "LoginPage";

        public const string homePage = "HomePage";


        #endregion

        #region News Properties

        public NewsPageViewModel NewsScreen
        {
            get { return ServiceLocator.Current.GetInstance<NewsPageViewModel>(); }
        }

        public const string newsPage = "NewsPage";

        #endregion

        #region NewsDetail Properties

        /// <summary>
        /// Resolves the same NewsPageViewModel as NewsScreen, so whatever the news list sets on it
        /// is visible to the detail screen.
        /// </summary>
        public NewsPageViewModel NewsDetailScreen
        {
            get { return ServiceLocator.Current.GetInstance<NewsPageViewModel>(); }
        }

        public const string newsDetailPage = "NewsDetailPage";

        #endregion

        #region PaymentOutlet Properties

        public PaymentOutletViewModel PaymentOutletScreen
        {
            get { return ServiceLocator.Current.GetInstance<PaymentOutletViewModel>(); }
        }

        public const string paymentOutletPage = "PaymentOutlet";


        #endregion

        #region PaymentOutletDetails Properties

        /// <summary>
        /// This is one of three properties backed by the single PaymentOutletViewModel instance,
        /// along with PaymentOutletScreen and PaymentOutletMiddleViewScreen. A change made through
        /// any of them shows in all three.
        /// </summary>
        public PaymentOutletViewModel PaymentOutletDeatilsScreen
        {
            get { return ServiceLocator.Current.GetInstance<PaymentOutletViewModel>(); }
        }

        public const string paymentOutletDeatilPage = "PaymentOutletDetails";

        #endregion
		
		#region PaymentOutletMiddleView Properties

        /// <summary>
        /// Same instance as the two PaymentOutlet properties above.
        /// </summary>
        public PaymentOutletViewModel PaymentOutletMiddleViewScreen
        {
			get { return ServiceLocator.Current.GetInstance<PaymentOutletViewModel>(); }
        }

        public const string paymentOutletMiddleView = "PaymentOutletMiddleView";

        #endregion

        #region BillEnquiryDeatils Properties

        public BillEnquiryViewModel BillEnquiryDeatilsScreen
        {
            get { return ServiceLocator.Current.GetInstance<BillEnquiryViewModel>(); }
        }

        public const string billEnquiryDeatilPage = "BillEnquiryDetails";

        #endregion

        #region BillHistory Properties

        public BillHistoryViewModel BillHistoryScreen
        {
            get { return ServiceLocator.Current.GetInstance<BillHistoryViewModel>(); }
        }

        public const string billHistoryPage = "BillHistoryPage";

        #endregion

        #region PaymentHistory Properties

        /// <summary>
        /// Shares the BillHistoryViewModel instance with BillHistoryScreen, so the bill history and
        /// payment history screens work on one object.
        /// </summary>
        public BillHistoryViewModel PaymentHistoryScreen
        {
            get { return ServiceLocator.Current.GetInstance<BillHistoryViewModel>(); }
        }

        public const string paymentHistoryPage = "PaymentHistoryPage";

        #endregion

        #region FaultReportHistory Properties

        /// <summary>
        /// The fault report history screen uses FaultReportViewModel, not
        /// FaultReportDetailViewModel. FaultReportDetailScreen below resolves a separate object.
        /// </summary>
        public FaultReportViewModel FaultReportHistoryScreen
        {
            get { return ServiceLocator.Current.GetInstance<FaultReportViewModel>(); }
        }

        public const string faultReportPage = "FaultReportPage";
        #endregion

        #region FaultReportStatus Properties

        /// <summary>
        /// This region declares only a key, with no view model property of its own.
        /// </summary>
        public const string faultReportHistoryPage = "FaultReportHistoryPage";

        #endregion

        #region FaultReportDetail Properties
        public FaultReportDetailViewModel FaultReportDetailScreen
        {
            get { return ServiceLocator.Current.GetInstance<FaultReportDetailViewModel>(); }
        }

        public const string faultReportDetailPage = "FaultReportDetailPage";
        #endregion

        #region ContactUs Properties
        public ContactUsViewModel ContactUsScreen
        {
            get { return ServiceLocator.Current.GetInstance<ContactUsViewModel>(); }
        }

        public const string contactUsPage = "ContactUsPage";
        #endregion

        #region ForgetPassword Properties
        /// <summary>
        /// The property returns a view model despite its name. It differs from the constant
        /// forgetPasswordPage only by letter case, which C# allows because member names are
        /// case-sensitive.
        /// </summary>
        public ForgotPasswordViewModel ForgetPasswordPage
        {
            get { return ServiceLocator.Current.GetInstance<ForgotPasswordViewModel>(); }
        }

        public const string forgetPasswordPage = "ForgetPasswordPage";
        #endregion

        #region MyProfilePage Properties
        public MyProfilePageViewModel MyProfilePage
        {
            get { return ServiceLocator.Current.GetInstance<MyProfilePageViewModel>(); }
        }

        /// <summary>
        /// The value is "MyprofilePage", which is not spelled the same as the member name, so
        /// anything matching on the key must use this exact text.
        /// </summary>
        public const string myProfilePage = "MyprofilePage";
        #endregion

        #region PayBillPage Properties
        /// <summary>
        /// Like ForgetPasswordPage, this pairs a view model property with a constant named the same
        /// apart from letter case.
        /// </summary>
        public PayBillsPageViewModel PayBillPage
        {
            get { return ServiceLocator.Current.GetInstance<PayBillsPageViewModel>(); }
        }

        public const string payBillPage = "payBillPage";
        #endregion

        #region RegistrationPage Properties
        public RegistrationViewModel RegistrationPage
        {
            get { return ServiceLocator.Current.GetInstance<RegistrationViewModel>(); }
        }

        /// <summary>
        /// The change password and edit profile keys sit in the registration region but have no
        /// view model property here.
        /// </summary>
        public const string changePasswordPage = "changePasswordPage";

        public const string editProfilePage = "editProfilePage";

        public const string registrationPage = "registrationPage";

        #endregion

        #region UpdateProfilePage Properties

        public const string updateProfilePage = "UpdateProfilePage";

        /// <summary>
        /// Returns the cached UpdateProfilePageViewModel, which is a separate registration from
        /// MyProfilePageViewModel.
        /// </summary>
        public UpdateProfilePageViewModel UpdateProfilePageScreen
        {
            get { return ServiceLocator.Current.GetInstance<UpdateProfilePageViewModel>(); }
        }
        #endregion

        #region UpdateEmiratesIdProfilePage Properties

        /// <summary>
        /// Key only, with no matching view model property.
        /// </summary>
        public const string updateEmiratesIdProfilePage = "UpdateEmiratesIdProfilePage";

        #endregion
		
        #region AlertsAndNotification Properties

        public const string alertsAndNotificationPage = "AlertsAndNotificationPage";

        /// <summary>
        /// Resolves the single NotificationViewModel for the alerts and notification screen.
        /// </summary>
        public NotificationViewModel NotificationScreen
        {
            get { return ServiceLocator.Current.GetInstance<NotificationViewModel>(); }
        }
        #endregion


        #region PaymentWebView Properties

        /// <summary>
        /// Key only. No payment view model is tied to it here.
        /// </summary>
        public const string paymentWebviewPage = "PaymentWebviewPage";

        #endregion

        /// <summary>
        /// This key sits outside any region and has no view model property.
        /// </summary>
        public const string billWebviewPage = "BillWebviewPage";


        #region Account Page Properties
        /// <summary>
        /// Key only, like the other web view and account keys.
        /// </summary>
        public const string accountsPage = "AccountsPage";
        #endregion


        #region Carbon Footprint Properties

        /// <summary>
        /// Key only, with no view model registered for it in the constructor.
        /// </summary>
        public const string carbonFootPrintPage = "CarbonFootPrintPage";

        #endregion


        #region Gas connection Properties

        /// <summary>
        /// Returns the cached GasConnectionViewModel.
        /// </summary>
        public GasConnectionViewModel GasConnectionScreen
        {
            get { return ServiceLocator.Current.GetInstance<GasConnectionViewModel>(); }
        }

        public const string gasConnectionPage = "GasConnectionPage";



        #endregion

        #region Compliant to chairman
        /// <summary>
        /// The property and key are spelled "Complaints", while the registered type is
        /// ComplaintToChairmanViewModel.
        /// </summary>
        public ComplaintToChairmanViewModel ComplaintsToChairmanScreen
        {
            get { return ServiceLocator.Current.GetInstance<ComplaintToChairmanViewModel>(); }
        }

        public const string complaintsToChairman = "ComplaintsToChairman";


        #endregion

        #region Faq Properties
        public FaqViewModel FaqScreen
        {
            get
            {
                // Written in block form, but it behaves like the other getters and returns the one
                // cached FaqViewModel.
                return ServiceLocator.Current.GetInstance<FaqViewModel>();
            }
        }

        public const string faqPage = "FaqPage";
        #endregion
        #region UAE Pass Properties

        /// <summary>
        /// Key only, with no view model property.
        /// </summary>
        public const string uaepassWebPage = "UAEPassWebview";

        #endregion
    }
}
