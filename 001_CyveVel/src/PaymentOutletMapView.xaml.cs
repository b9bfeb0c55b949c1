/*
 * Shows the route from the device's current position to one payment outlet in an embedded Google
 * Maps iframe, and works in one of two modes chosen by the constructor argument. When an outlet id
 * is given, OnAppearing fetches that outlet by id and displays it. When the id is null or empty, a
 * search layout lets the user enter an account number, and GoButtonClicked fetches the matching
 * office. Both paths show the activity overlay during the fetch and alert on any exception. Each
 * path passes only the first result to ShowMapView or ShowMapViewToAccount, which fill the labels
 * and build the map HTML.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using CyveVel.Helpers;
using System.Net.Http;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using CyveVel.Resx;
namespace CyveVel
{
    public partial class PaymentOutletMapView : ContentPage
    {
        string latitude = "0";
        string longtitude = "0";
        /// <summary>
        /// Set once in the constructor and read by OnAppearing to choose between loading by id and
        /// leaving the search form for the user.
        /// </summary>
        string OutletId;

        public PaymentOutletMapView(string id)
        {
            InitializeComponent();
            OutletId = id;
            // Runs right after InitializeComponent so that the language-dependent visibility and
            // texts are set before any sizing.
            ChangeDesign();
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // The title gets half the screen width minus 25, so a 400-wide screen gives a label
            // 175 wide and 15 high.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.30, 0.78, App.screenWidth / 2 - 25, 15));
            // The overlay frame is a quarter of the screen width, so 400 gives 100 by 80; on
            // tablets it is a fifth, so 400 gives 80 by 60.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            // Tablets get larger header values for both the English and the Arabic header, because
            // either one may be the visible one.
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
            myWebview.WidthRequest = App.screenWidth;
            // Leaves 120 units for the header, so an 800-high screen gives a 680-high web view;
            // the iframe inside is sized separately in the Show methods.
            myWebview.HeightRequest = App.screenHeight - 120;

            // An empty id means search mode, so the detail section stays hidden until a search
            // result arrives.
            if (string.IsNullOrEmpty(id))
            {
                detailLayout.IsVisible = false;
                searchLayout.IsVisible = true;
            }
            else
            {
                detailLayout.IsVisible = true;
                searchLayout.IsVisible = false;
            }
            if (Device.OS == TargetPlatform.iOS)
            {

                 // Screens 812 or more high get a 35-high white spacer; all other iOS screens get
                 // a 20-high spacer.
                 if (App.screenHeight >= 812)
            {
                spaceLayout.HeightRequest = 35;
                spaceLayout.BackgroundColor = Color.White;

             }
                else
            {
                spaceLayout.HeightRequest = 20;
            }             

                goButtonAr.HeightRequest = 30;
                accountNumberEntry.HeightRequest = 30;
            }
            // One recognizer is shared by both menu icons, and tapping either one opens the
            // master-detail flyout.
            TapGestureRecognizer menuTapGestureRecognizer = new TapGestureRecognizer();
            menuTapGestureRecognizer.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer backTapGestureRecognizer = new TapGestureRecognizer();
            backTapGestureRecognizer.Tapped += async (s, e) => {
                await Navigation.PopAsync();
            };

            menuIconAr.GestureRecognizers.Add(menuTapGestureRecognizer);
            menuIconEn.GestureRecognizers.Add(menuTapGestureRecognizer);
            backIconEn.GestureRecognizers.Add(backTapGestureRecognizer);
            backIconAr.GestureRecognizers.Add(backTapGestureRecognizer);

        }

        public void ChangeDesign()
        {
            // Any language value other than "en" shows the Arabic title view, and exactly one of
            // the two views is visible.
            titleViewEn.IsVisible = Helpers.ClsCommon.Language.Equals("en") == true ? true : false;
            titleViewAr.IsVisible = Helpers.ClsCommon.Language.Equals("en") == true ? false : true;

            headerLabelEn.Text = AppResources.payment_outlets;
            headerLabelAr.Text = AppResources.payment_outlets;

            // The search button sits at the start in English and at the end otherwise, mirroring
            // the entry's text alignment set on the next line.
            goButtonAr.HorizontalOptions = (Helpers.ClsCommon.Language.Equals("en") == true) ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;

            accountNumberEntry.HorizontalTextAlignment = (Helpers.ClsCommon.Language.Equals("en") == true) ? TextAlignment.Start : TextAlignment.End;
            goButtonAr.Text = AppResources.search;
            accountNumberEntry.Placeholder = AppResources.enter_account_number_here;

        }

        /// <summary>
        /// This is an async void event handler, so every failure of the fetch must be caught here.
        /// The overlay is hidden on both the failure path and the success path before any alert is
        /// shown.
        /// </summary>
        public async void GoButtonClicked(object sender,EventArgs e)
        {
            ActivityView.IsVisible = true;
            ActivityFrame.IsVisible = true;
            ObservableCollection<PaymentOutletMapViewEntity> offices;
            try
            {
                offices = await App.Locator.PaymentOutletScreen.GetConcernedSiteOffice(accountNumberEntry.Text);
            }
            catch (Exception)
            {
                ActivityView.IsVisible = false;
                ActivityFrame.IsVisible = false;
                await DisplayAlert(AppResources.connection_failure, AppResources.please_try_later, AppResources.OK);
                return;
            }
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;

            // A null or empty result is read as a wrong account number; only the first office is
            // shown.
            if (offices != null && offices.Count > 0)
            { 
                    ShowMapViewToAccount(offices[0]);
            }
            else
            {
                await DisplayAlert("", AppResources.wrong_account_number, AppResources.OK);
            }
        }

        /// <summary>
        /// Runs on every appearance, so the outlet is fetched again each time the page reappears.
        /// The page also records itself in ClsCommon's shared state each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            ClsCommon.CurrentPage = "PaymentOutletMapViewPage";
            ClsCommon.CurrentObject = this;
            if (!string.IsNullOrEmpty(OutletId))
            {
                ActivityFrame.IsVisible = true;
                ActivityView.IsVisible = true;
                ObservableCollection<PaymentOutletMapViewEntity> outlets;
                try
                {
                    outlets = await App.Locator.PaymentOutletScreen.GetLocationByPaymentId(OutletId);
                }
                catch (Exception)
                {
                    ActivityFrame.IsVisible = false;
                    ActivityView.IsVisible = false;
                    await DisplayAlert(AppResources.connection_failure, AppResources.please_try_later, AppResources.OK);
                    return;
                }
                ActivityFrame.IsVisible = false;
                ActivityView.IsVisible = false;
                if (outlets != null && outlets.Count > 0)
                    ShowMapView(outlets[0]);
                else
                    await DisplayAlert(AppResources.no_result_found, "", AppResources.OK);
            }
            // This call comes after the awaited fetch and any alert, so the base handler runs only
            // once loading has finished.
            base.OnAppearing();
        }
        public void ShowMapView(PaymentOutletMapViewEntity entity)
        {
            NameLabel.Text = ClsCommon.Language.Equals("en") == true ? entity.OUTLET_NAME : entity.OUTLET_NAME_ARABIC;
            // The distance is shown as it arrives with " km" appended, so 2.5 becomes "2.5 km".
            Distancelabel.Text = entity.Distance + " km";
            PhoneLabel.Text = "Ph: " + entity.PHONE;
            HtmlWebViewSource html = new HtmlWebViewSource();                       
            string width = (App.screenWidth - 30).ToString();
            string height = (App.screenHeight - 220).ToString();
            // The source is the current app position and the destination is the outlet's
            // coordinates, with the map set to embed at zoom 12. For a 400 by 800 screen the frame
            // is 370 wide and 580 high.
            html.Html = "<html><body><iframe src='https://maps.google.com/?saddr=" + App.current_latitude + "," + App.current_longitude + "&daddr=" + entity.LATITUDE + "," + entity.LONGITUDE + "&output=embed&t=m&z=12' height=" + height + " width=" + width + "></iframe></body></html>";
            myWebview.Source = html;
            detailLayout.IsVisible = true;
        }

        public void ShowMapViewToAccount(PaymentOutletMapViewEntity entity)
        {
            // Mirrors ShowMapView but reads the account-search fields: the address stands in for
            // the name, Tel for the phone, and the Fld_ coordinates for the destination.
            NameLabel.Text = ClsCommon.Language.Equals("en") == true ? entity.Fld_Address : entity.Fld_AddressInArabic;
            Distancelabel.Text = entity.Distance + " km";
            PhoneLabel.Text = "Ph: " + entity.Tel;
            HtmlWebViewSource html = new HtmlWebViewSource();
            string width = (App.screenWidth - 30).ToString();
            string height = (App.screenHeight - 220).ToString();
            html.Html = "<html><body><iframe src='https://maps.google.com/?saddr=" + App.current_latitude + "," + App.current_longitude + "&daddr=" + entity.Fld_Latitude + "," + entity.Fld_Longitude + "&output=embed&t=m&z=12' height=" + height + " width=" + width + "></iframe></body></html>";
            myWebview.Source = html;
            detailLayout.IsVisible = true;
        }
    }
}
