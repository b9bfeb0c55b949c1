/*
 * Sets up the app shell as a MasterDetailPage, with MenuPage as the drawer and a NavigationPage as
 * the detail. The first construction configures every page key on a new NavigationService and
 * registers it and a DialogService in SimpleIoc; later constructions fetch those same instances
 * back. Both services are initialized against whichever NavigationPage is currently the Detail,
 * and this happens again each time a menu item replaces the Detail. Selecting a menu item creates
 * the target page, wraps it, swaps it in, then clears the selection and closes the drawer.
 */
using GalaSoft.MvvmLight.Ioc;
using CyveVel.Helpers;
using CyveVel.Pages;
using System;
using Xamarin.Forms;

namespace CyveVel
{
    public class RootPage : MasterDetailPage
    {
        MenuPage menuPage;
        NavigationService nav;
        DialogService dialog;


        public RootPage()
        {

            dialog = new DialogService();

            // Services are registered only on first construction; later RootPage instances reuse
            // the registered NavigationService and DialogService so page keys are not configured
            // twice.
            if (!SimpleIoc.Default.IsRegistered<GalaSoft.MvvmLight.Views.INavigationService>())
            {
                nav = new NavigationService();
                // Callers must navigate using these key strings. Some keys match the type name
                // (HomePage), but others do not ("NewsPage" maps to News, "FaqPage" to FaqView).
                nav.Configure(nameof(HomePage), typeof(HomePage));
                nav.Configure(nameof(LoginPage), typeof(LoginPage));
                nav.Configure("NewsPage", typeof(News));
                nav.Configure("NewsDetailPage", typeof(NewsDetails));
                nav.Configure("PaymentOutlet", typeof(PaymentOutlets));
                nav.Configure("PaymentOutletDetails", typeof(PaymentOutletDetailsPage));
                nav.Configure("BillEnquiryDetails", typeof(BillEnquiryView));
                nav.Configure("BillHistoryPage", typeof(BillHistory));
                nav.Configure(nameof(PaymentHistoryPage), typeof(PaymentHistoryPage));
                nav.Configure("FaultReportPage", typeof(FaultReportView));
                nav.Configure(nameof(FaultReportHistoryPage), typeof(FaultReportHistoryPage));
                nav.Configure(nameof(FaultReportDetailPage), typeof(FaultReportDetailPage));
                nav.Configure("PaymentOutletMiddleView", typeof(PaymentOutletMiddleView));
                nav.Configure(nameof(ContactUsPage), typeof(ContactUsPage));
                nav.Configure("ForgetPasswordPage", typeof(ForgotPassword));
                nav.Configure("MyprofilePage", typeof(MyPofilePage));
                nav.Configure("payBillPage", typeof(PayBillsPage));
                nav.Configure("editProfilePage", typeof(EditProfilePage));
                nav.Configure("changePasswordPage", typeof(ChangePasswordPage));
                nav.Configure("registrationPage", typeof(RegistrationPage));
                nav.Configure("AlertsAndNotificationPage", typeof(NotificationPage));
                nav.Configure("PaymentWebviewPage", typeof(PaymentWebView));
                nav.Configure("BillWebviewPage", typeof(BillWebview));
                nav.Configure("AccountsPage", typeof(AccountsView));
                nav.Configure("CarbonFootPrintPage", typeof(CarbonFootprint));
                nav.Configure("GasConnectionPage", typeof(GasConversionRequestPage));
                nav.Configure(nameof(ComplaintsToChairman), typeof(ComplaintsToChairman));
                nav.Configure("FaqPage", typeof(FaqView));
                nav.Configure("UAEPassWebview", typeof(UAEPassWebview));


                // The factories return the captured instances, so every resolve hands back the
                // same two objects configured above.
                SimpleIoc.Default.Register<GalaSoft.MvvmLight.Views.INavigationService>(() => nav);
                SimpleIoc.Default.Register<GalaSoft.MvvmLight.Views.IDialogService>(() => dialog);

            }
            else
            {
                // The casts expect the registered objects to be the concrete types that the first
                // branch registered.
                nav = (NavigationService)SimpleIoc.Default.GetInstance<GalaSoft.MvvmLight.Views.INavigationService>();
                dialog = (DialogService)SimpleIoc.Default.GetInstance<GalaSoft.MvvmLight.Views.IDialogService>();
            }


            var navigationPage = new NavigationPage(new HomePage(1));
            // Both services must be bound to the NavigationPage that becomes the Detail, so that
            // pushes and dialogs go through it. NavigateTo repeats this binding for each new
            // Detail.
            nav.Initialize(navigationPage);
            dialog.Initialize(navigationPage);
            
            menuPage = new MenuPage();
            // The cast gives null when the selection is cleared, and NavigateTo returns early on
            // null.
            menuPage.menuList.ItemSelected += (sender, e) => NavigateTo(e.SelectedItem as MenuItem);
            Master = menuPage;
            Detail = navigationPage;
            
            


        }
        public async void NavigateTo(MenuItem menu)
        {
            if (menu == null)
                return;
            var reportPageIndex = 0;
            // TargetType must have a public constructor that takes one int; it receives 0. This
            // call sits outside the try block.
            Page displayPage = (Page)Activator.CreateInstance(menu.TargetType, reportPageIndex);
            
            try
            {
                var navigationPage = new NavigationPage(displayPage);
                   
                // The services are re-bound here, because the previous NavigationPage is replaced
                // and later pushes must land on the new one.
                nav.Initialize(navigationPage);
                dialog.Initialize(navigationPage);
                Detail = navigationPage;
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("ERRO", "Erro " + ex.Message, "OK");
            }
            // Clearing the selection lets the same item be picked again. It raises ItemSelected
            // once more with a null item, which the null check absorbs.
            menuPage.menuList.SelectedItem = null;
            IsPresented = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Forces a full garbage collection each time the root page disappears.
            GC.Collect();
        }
    }
}
