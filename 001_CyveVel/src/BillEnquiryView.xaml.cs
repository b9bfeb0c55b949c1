/*
 * A Xamarin.Forms page takes an account number, asks the shared bill enquiry view model for that
 * account, and shows the returned figures in labels along with a download link. The constructor
 * loads the XAML and sizes the controls from App.screenWidth. It then adjusts sizes for tablets
 * and iOS, chooses English or Arabic controls through ChangeLanguage, and wires the menu, back and
 * download taps. The constructor's indicate argument decides whether the back icons show and
 * whether the hardware back button is swallowed. OnAppearing records the page in static ClsCommon
 * fields each time the page comes to the front.
 */
using System;

using CyveVel.Helpers;
using CyveVel.Services;
using CyveVel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;




namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillEnquiryView : ContentPage
    {
        /// <summary>
        /// Holds the constructor's indicate value for OnBackButtonPressed; 0 means the page has no
        /// back icons and blocks hardware back.
        /// </summary>
        int Isindicate;

        #region Constructor

        public BillEnquiryView(int indicate)
        {
            Isindicate = indicate;
            // Must run before ChangeDesign and every other line touching named controls, since
            // those fields are only created when the XAML loads.
            InitializeComponent();
            ChangeDesign();
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            ChangeLanguage();
            // The same view model instance is called directly in GoButtonClicked, so bindings and
            // the search share one state.
            BindingContext = App.Locator.BillEnquiryDeatilsScreen;

            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // Width is half the screen less 25; tablets replace these bounds below with a third of
            // the screen width.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.30, 0.78, App.screenWidth / 2 - 25, 15));
            // The activity frame is a quarter of the screen wide and 20 less tall, e.g. a 400-wide
            // screen gives 100 by 80.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;

            // Tablets enlarge header elements and shrink the activity frame to a fifth of the
            // width, e.g. 400 gives 80 by 60.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.10, 0.78, App.screenWidth / 3, 20));
                backIconEn.HeightRequest = 33;
                menuIconEn.HeightRequest = 33;
                backIconEn.WidthRequest = 33;
                menuIconEn.WidthRequest = 33;
                headerLabelEn.HeightRequest = 40;
                headerLabelEn.FontSize = 20;
                titleViewEn.HeightRequest = 40;
                titleViewEn.Spacing = 5;
                backIconAr.HeightRequest = 33;
                menuIconAr.HeightRequest = 33;
                backIconAr.WidthRequest = 33;
                menuIconAr.WidthRequest = 33;
                headerLabelAr.HeightRequest = 40;
                headerLabelAr.FontSize = 20;
                titleViewAr.HeightRequest = 40;
                titleViewAr.Spacing = 5;
                ActivityFrame.WidthRequest = App.screenWidth / 5;
                ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;
            }

            if (Device.OS == TargetPlatform.iOS)
            {
                goButtonAr.HeightRequest = 30;
                accountNumberEntry.HeightRequest = 30;
                // Screens with height 812 or more get a 35-high white spacer; shorter iOS screens
                // get a 20-high spacer with no colour set.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
            }

            // One recognizer instance serves both menu icons, so English and Arabic headers behave
            // the same; it opens the master-detail menu.
            TapGestureRecognizer myMenutTapGestureRecognizer1 = new TapGestureRecognizer();
            myMenutTapGestureRecognizer1.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer myBackTapGestureRecognizer1 = new TapGestureRecognizer();
            // Pops all the way to the navigation root rather than one page back.
            myBackTapGestureRecognizer1.Tapped += async (s, e) => {
                await Navigation.PopToRootAsync();
            };

            menuIconAr.GestureRecognizers.Add(myMenutTapGestureRecognizer1);
            menuIconEn.GestureRecognizers.Add(myMenutTapGestureRecognizer1);

            backIconEn.GestureRecognizers.Add(myBackTapGestureRecognizer1);
            backIconAr.GestureRecognizers.Add(myBackTapGestureRecognizer1);

            // The account ID comes from accountIdValueLabel, which is filled only after a
            // successful search, the same point at which the download button becomes visible.
            TapGestureRecognizer myDownloadTapGestureRecognizer = new TapGestureRecognizer();
            myDownloadTapGestureRecognizer.Tapped += (object sender, EventArgs e) =>
            {
                // The label text is appended to the query string as is and the page opens outside
                // the app.
                Device.OpenUri(
             new Uri("https://eservices.utility.example/_layouts/15/eService-Portal/Pages/BillForAccount.aspx?ACCT_ID=" + accountIdValueLabel.Text));
            };

            downloadButton.GestureRecognizers.Add(myDownloadTapGestureRecognizer);
        }
        #endregion

        #region  Override Methods
        /// <summary>
        /// Runs on every appearance, not just the first, so ClsCommon always points at this page
        /// while it is showing.
        /// </summary>
        protected override void OnAppearing()
        {
            ClsCommon.CurrentPage = "BillEnquiryPage";
            ClsCommon.CurrentObject = this;

        }
        #endregion

        #region Events
        /// <summary>
        /// Passes the raw entry text to the view model; a null result leaves the labels, download
        /// button and details panel as they were.
        /// </summary>
        public async void GoButtonClicked(object sender, EventArgs e)
        {
            BillEnquiryEntity result = await App.Locator.BillEnquiryDeatilsScreen.ExecuteBillDetailCommand(accountNumberEntry.Text);
            if (result != null)
            {
                accountIdValueLabel.Text = result.AccountID;
                balanceValueLabel.Text = result.Balance;
                currentMonthValueLabel.Text = result.CurrentMonthPaidAmount;
                lastReceiptValueLabel.Text = result.LastReceiptDate;
                downloadButton.IsVisible = true;
                detailsScreen.IsVisible = true;
            }
        }
        #endregion

        #region  Methods

        /// <summary>
        /// Each field has an English and an Arabic control; exactly one of each pair is visible,
        /// and any language other than "en" gets the Arabic controls with end-aligned values.
        /// </summary>
        public void ChangeLanguage()
        {
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            accountIdLabelEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            accountIdLabelAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            balanceLabelEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            balanceLabelAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            currentMonthLabelEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            currentMonthLabelAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            lastReceiptLabelEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            lastReceiptLabelAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            detailLabelEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            detailLabelAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;


            accountIdValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            lastReceiptValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            currentMonthValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            balanceValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            accountNumberEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            accountIdValueLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            lastReceiptValueLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            currentMonthValueLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            balanceValueLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            downloadButton.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            goButtonAr.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;

            // Both variants receive the same resource string, so the pairs differ only in layout;
            // the leading space pads the header text away from the icon.
            headerLabelEn.Text = " " + Resx.AppResources.bill_enquiry;
            headerLabelAr.Text = " " + Resx.AppResources.bill_enquiry;
            accountIdLabelEn.Text = Resx.AppResources.account_number;
            accountIdLabelAr.Text = Resx.AppResources.account_number;
            balanceLabelEn.Text = Resx.AppResources.current_balance;
            balanceLabelAr.Text = Resx.AppResources.current_balance;
            currentMonthLabelEn.Text = Resx.AppResources.current_month_paid_ammount;
            currentMonthLabelAr.Text = Resx.AppResources.current_month_paid_ammount;
            lastReceiptLabelEn.Text = Resx.AppResources.last_receipt_date;
            lastReceiptLabelAr.Text = Resx.AppResources.last_receipt_date;
            detailLabelAr.Text = Resx.AppResources.detailed_bill;
            detailLabelEn.Text = Resx.AppResources.detailed_bill;
            downloadLabel.Text = Resx.AppResources.download;
            accountNumberEntry.Placeholder = Resx.AppResources.enter_account_number_here;
            goButtonAr.Text = Resx.AppResources.search;
            
        }

        /// <summary>
        /// Each label and value gets half the screen width less 30 so a caption and its value fit
        /// side by side, e.g. a 400-wide screen gives 170 each.
        /// </summary>
        public void ChangeDesign()
        {
            accountIdValueLabel.WidthRequest = App.screenWidth / 2 - 30;
            accountIdLabelEn.WidthRequest = App.screenWidth / 2 - 30;
            accountIdLabelAr.WidthRequest = App.screenWidth / 2 - 30;

            balanceValueLabel.WidthRequest = App.screenWidth / 2 - 30;
            balanceLabelEn.WidthRequest = App.screenWidth / 2 - 30;
            balanceLabelAr.WidthRequest = App.screenWidth / 2 - 30;

            currentMonthValueLabel.WidthRequest = App.screenWidth / 2 - 30;
            currentMonthLabelAr.WidthRequest = App.screenWidth / 2 - 30;
            currentMonthLabelEn.WidthRequest = App.screenWidth / 2 - 30;

            lastReceiptValueLabel.WidthRequest = App.screenWidth / 2 - 30;
            lastReceiptLabelAr.WidthRequest = App.screenWidth / 2 - 30;
            lastReceiptLabelEn.WidthRequest = App.screenWidth / 2 - 30;

            downloadLayout.WidthRequest = App.screenWidth / 2 - 30;

            detailLabelAr.WidthRequest = App.screenWidth / 2 - 30;
            detailLabelEn.WidthRequest = App.screenWidth / 2 - 30;
        }
        #endregion
        /// <summary>
        /// Returning true marks the press as handled, so when Isindicate is 0 the hardware back
        /// does nothing; any other value returns false and lets the default navigation pop the
        /// page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Isindicate!= 0)
            {
                return false;
            }
            return true;
        }
    }
}
