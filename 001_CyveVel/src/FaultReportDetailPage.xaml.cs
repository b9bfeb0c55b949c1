/*
 * Shows the details of one fault report whose id is passed to the constructor. The constructor
 * sizes the header and loading frame from App.screenWidth, enlarges them on tablets, adds top
 * padding on iOS, and wires the menu and back icons. ChangeDesign sets the localized captions,
 * shows the En or Ar header, and sets the text alignment; ChangeLanguage simply reruns it.
 * OnAppearing marks this page as current in ClsCommon, asks the shared view model to load the
 * report for the stored id, and then fills the value labels from the first result or shows an
 * alert.
 */
using System;
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaultReportDetailPage : ContentPage
    {
        /// <summary>
        /// Holds the fault id from the constructor so that OnAppearing can request the details each
        /// time the page appears.
        /// </summary>
        string itemId = string.Empty;
        public FaultReportDetailPage(string faultId)
        {
            this.itemId = faultId;

            // Must run before ChangeDesign and the sizing code, because both of them use the named
            // elements that the XAML creates.
            InitializeComponent();
            ChangeDesign();

            // The view model comes from App.Locator, and OnAppearing reads its results from that
            // same shared instance.
            BindingContext = App.Locator.FaultReportDetailScreen;
            NavigationPage.SetHasNavigationBar(this, false);

            // These are the phone sizes; the tablet branch below overwrites several of them.
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            // On a phone the title width is half the screen minus 25, so a 400-wide screen gives
            // 175.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));

            // The frame is a quarter of the screen wide and 20 less in height, so a 400-wide
            // screen gives 100 by 80; on a tablet it is a fifth, giving 80 by 60.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;

            // Both the En and Ar header variants are resized because ChangeDesign decides which
            // one is visible.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;

                headerWhiteBackground.HeightRequest = 70;

                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, App.screenWidth / 3, 20));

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
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;
            }

            // Only iOS gets this padding: 35 with a white background when screenHeight is at least
            // 812, otherwise 20. Other platforms keep the height set in the XAML.
            if (Device.OS == TargetPlatform.iOS)
            {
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

            // One recognizer is shared by both menu icons, so whichever variant is visible opens
            // the master menu through IsPresented.
            TapGestureRecognizer menuTap = new TapGestureRecognizer();

            menuTap.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer backTap = new TapGestureRecognizer();

            // Back navigation is handled here by popping this page, because the page's navigation
            // bar is hidden above.
            backTap.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };

            menuIconAr.GestureRecognizers.Add(menuTap);
            menuIconEn.GestureRecognizers.Add(menuTap);
            backIconEn.GestureRecognizers.Add(backTap);
            backIconAr.GestureRecognizers.Add(backTap);
        }

        /// <summary>
        /// Lets the localized texts and alignment be applied again after ClsCommon.Language
        /// changes.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        /// <summary>
        /// The test is an exact match on "en"; any other language value shows the Ar header and
        /// aligns text to End. Captions are read from AppResources on each call, so a repeated call
        /// picks up new strings, and each caption gets " :" appended.
        /// </summary>
        public void ChangeDesign()
        {
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            headerLabelEn.Text = AppResources.fault_report_history;
            headerLabelAr.Text = AppResources.fault_report_history;

            nameLable.Text = AppResources.name + " :";
            emailLabel.Text = AppResources.email_id + " :";
            mobileLable.Text = AppResources.mobile_number + " :";
            accountNumberLabel.Text = AppResources.account_number + " :";
            faultLocationLable.Text = AppResources.fault_location + " :";
            areaLabel.Text = AppResources.area + " :";
            departmentLabel.Text = AppResources.department + " :";
            statusLabel.Text = AppResources.status + " :";
            complaintLabel.Text = AppResources.complaint + " :";

            // Each caption and its value label get the same alignment, so the rows line up in
            // either direction.
            nameLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            emailLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            emailValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            mobileLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileValuelabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            accountNumberLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            accountValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            faultLocationLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            locationValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            areaLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            areaValuelabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            departmentLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            departmentValuelable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            statusLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            statusValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            complaintLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            complaintValueLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
        }

        /// <summary>
        /// Because this is async void, errors are caught inside the method. ClsCommon.CurrentPage
        /// and CurrentObject are set first so that other code can see which page is showing.
        /// </summary>
        protected override async void OnAppearing()
        {
            ClsCommon.CurrentPage = "FaultReportDetailPage";
            ClsCommon.CurrentObject = this;

            try
            {
                // The value labels below depend on this load having finished, because they read
                // faultReportEntityList only after it completes.
                await App.Locator.FaultReportDetailScreen.ExecuteFaultReportDetailsCommand(this.itemId);

                // A null or empty list is treated as no result; if the list has several entries,
                // only the first is shown.
                if (App.Locator.FaultReportDetailScreen.faultReportEntityList != null && App.Locator.FaultReportDetailScreen.faultReportEntityList.Count > 0)
                {
                    var faultReportEntity = App.Locator.FaultReportDetailScreen.faultReportEntityList[0];

                    nameValueLabel.Text = faultReportEntity.NAME;
                    emailValueLabel.Text = faultReportEntity.EMAIL;
                    mobileValuelabel.Text = faultReportEntity.PHONE;
                    accountValueLabel.Text = faultReportEntity.CONSUMER_NUMBER;
                    locationValueLabel.Text = faultReportEntity.FAULT_LOCATION_DESC;
                    areaValuelabel.Text = faultReportEntity.FAULT_AREA_DESC;
                    departmentValuelable.Text = faultReportEntity.DEPARTMENT_NAME;
                    // The status row shows the entity's DESCRIPTION field.
                    statusValueLabel.Text = faultReportEntity.DESCRIPTION;
                    complaintValueLable.Text = faultReportEntity.COMPLAINT_DESCRIPTION;

                    base.OnAppearing();
                }
                else
                {
                    // The alert has an empty message, and the method returns without changing the
                    // value labels.
                    await DisplayAlert(AppResources.no_result_found, "", AppResources.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the load or from filling the labels is shown with its full
                // text.
                await DisplayAlert("Application", ex.ToString(), "Ok");
            }
        }
    }
}
