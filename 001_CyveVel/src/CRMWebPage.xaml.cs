/*
 * Shows a CRM web form for a given form id inside a web view, with a custom header in English or
 * Arabic. The constructor stores the form id, then calls ChangeDesign to pick the web view and
 * header and to point both web views at the form URL. It then sizes the header and loading overlay
 * for the screen, platform and tablet idiom, and wires the menu and back taps. The overlay stays
 * visible until WebView_Navigated hides it. ChangeLanguage calls ChangeDesign again to switch the
 * header and reload the URL, and OnAppearing registers the page in ClsCommon.
 */
using CustomRenderer;
using CyveVel.Helpers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System.Net.Http;

namespace CyveVel
{
    public partial class CRMWebPage : ContentPage
    {
        /// <summary>
        /// Decides the hardware back result in OnBackButtonPressed; it starts at 0, which blocks
        /// back.
        /// </summary>
        int Isindicate = 0;
        private string formId;
        public CRMWebPage(string formId)
        {
            InitializeComponent();
            // This sets the window to resize for the on-screen keyboard on Android. The setting is
            // on the whole Application, not only this page.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            // This must be set before ChangeDesign, which builds the form URL from formId.
            this.formId = formId;
            ChangeDesign();
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            titleViewAr.WidthRequest = App.screenWidth;
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // For example, a screen width of 400 gives a 100 by 80 loading frame; the tablet
            // branch uses a fifth instead, so 800 gives 160 by 140.
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            ActivityView.IsVisible = true;
            ActivityFrame.IsVisible = true;
            activityIndicator.IsVisible = true;
            activityIndicator.IsRunning = true;
            ActivityView.IsVisible = true;
            ActivityFrame.IsVisible = true;
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens at least 812 tall get a 35-unit white spacer, shorter ones a 20-unit
                // spacer. Other platforms keep the spacer as declared in markup.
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
                ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;
            }
            var menuTapGestureRecognizer = new TapGestureRecognizer();
            // One recognizer instance serves both language variants of each icon, so the English
            // and Arabic headers behave the same.
            menuTapGestureRecognizer.Tapped += (s, e) => { App.myMatserDetailPage.IsPresented = true; };
            var backTapGestureRecognizer = new TapGestureRecognizer();
            backTapGestureRecognizer.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuTapGestureRecognizer);
            menuIconEn.GestureRecognizers.Add(menuTapGestureRecognizer);
            backIconEn.GestureRecognizers.Add(backTapGestureRecognizer);
            backIconAr.GestureRecognizers.Add(backTapGestureRecognizer);
        }

        public List<Person> Data { get; set; }

        /// <summary>
        /// Hides the loading overlay that the constructor showed, once a web view reports that its
        /// navigation is done.
        /// </summary>
        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
            activityIndicator.IsVisible = false;
            activityIndicator.IsRunning = false;
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
        }

        /// <summary>
        /// Rebuilding through ChangeDesign resets both Source values, so the form reloads in the
        /// new language.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        public void ChangeDesign()
        {
            // Both web views get the same URL, but only one is visible: the plain WebView on iOS
            // and the hybrid view elsewhere.
            if (Device.OS == TargetPlatform.iOS)
            {
                myWebview.IsVisible = true;
                myHybridWebview.IsVisible = false;
            }
            else
            {
                myWebview.IsVisible = false;
                myHybridWebview.IsVisible = true;
            }
            // Any language other than "en" shows the Arabic header.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = Resx.AppResources.at_your_service;
            headerLabelAr.Text = " " + Resx.AppResources.at_your_service;
            String languageCode = ClsCommon.Language.Equals("en") ? "en" : "ar";
            String languageNumber = ClsCommon.Language.Equals("en") ? "0" : "1";
            // For example, Language "en" with formId "7" gives
            // .../en/CRMV1/CRM/CRMCommenPage?Lan=0&FormID=7&Path=/en/crm.aspx. Any other language
            // maps to "ar" and Lan=1. formId is appended as is, without URL encoding.
            myHybridWebview.Source = "https://www.utility-portal.example/" + languageCode + "/CRMV1/CRM/CRMCommenPage?Lan=" + languageNumber + "&FormID=" + formId + "&Path=/" + (languageCode) + "/crm.aspx";
            myWebview.Source = "https://www.utility-portal.example/" + languageCode + "/CRMV1/CRM/CRMCommenPage?Lan=" + languageNumber + "&FormID=" + formId + "&Path=/" + (languageCode) + "/crm.aspx";
        }


        protected override void OnAppearing()
        {
            // Stores this page's name and instance in shared ClsCommon state each time it appears.
            // Only the indicator is restarted; the overlay containers keep the visibility they
            // last had.
            ClsCommon.CurrentPage = "CRMWebPage";
            ClsCommon.CurrentObject = this;
            activityIndicator.IsVisible = true;
            activityIndicator.IsRunning = true;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays open while Isindicate
            // is 0. Any other value returns false, and the default back navigation runs.
            if (Isindicate != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
