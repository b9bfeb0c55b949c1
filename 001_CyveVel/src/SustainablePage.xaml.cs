/*
 * Shows a sustainability information page with English and Arabic copies of its header controls,
 * of which only one is visible at a time. The constructor sizes the header and loading frame from
 * the app-wide screen dimensions, adjusts them for iOS and desktop, and attaches tap handlers for
 * the menu, back and report-download icons. ChangeDesign reads the shared language setting to pick
 * the visible variant and set text alignment, and ChangeLanguage simply reruns it. Each time the
 * page appears, it records itself in shared ClsCommon state.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using CyveVel.CustomControls;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.Services;

namespace CyveVel
{
    public partial class SustainablePage : ContentPage
    {
        public List<GraphEntity> GraphData { get; set; }

        public SustainablePage(int indicate)
        {
            InitializeComponent();
            // ChangeDesign writes to named XAML controls, so it has to run after
            // InitializeComponent has created them.
            ChangeDesign();
            if (Device.OS == TargetPlatform.iOS)
            {
                // Taller iOS screens get a 35-unit white spacer at the top, and shorter ones a
                // 20-unit spacer.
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
            // The page binds to the same locator-provided view model as the bill history screen.
            BindingContext = App.Locator.BillHistoryScreen;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            mainLayout.HeightRequest = App.screenHeight;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // The title width is half the screen minus 25, so a 400-wide screen gives 175.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.30, .78, App.screenWidth / 2 - 25, 15));
            titleViewAr.WidthRequest = App.screenWidth;
            // The activity frame is a quarter of the screen width and 20 units shorter, so a
            // 400-wide screen gives 100 by 80.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;

            // On desktop, the header and the icons of both language variants are enlarged, and the
            // activity frame shrinks to a fifth of the screen width.
            if (Device.Idiom == TargetIdiom.Desktop)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.10, .78, App.screenWidth / 3, 20));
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

            TapGestureRecognizer tapMenu = new TapGestureRecognizer();
            tapMenu.Tapped += (s, e) =>
            {
                // Opens the flyout menu through the app-wide master-detail page reference.
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += async (s, e) =>
            {
                // Pops this page off the navigation stack.
                await Navigation.PopAsync();
            };

            TapGestureRecognizer enPdfLinkTap = new TapGestureRecognizer();

            // Each language's download image opens its own report PDF through Device.OpenUri,
            // outside the app.
            enPdfLinkTap.Tapped += (s, e) =>
            {
                Device.OpenUri(new Uri("https://reports.example/uploads/pdfs/SustainabilityReport2016En.PDF"));
            };

            TapGestureRecognizer arPdfLinkTap = new TapGestureRecognizer();

            arPdfLinkTap.Tapped += (s, e) =>
            {
                Device.OpenUri(new Uri("https://reports.example/uploads/pdfs/SustainabilityReport2016Ar.pdf"));
            };

            downloadImageEn.GestureRecognizers.Add(enPdfLinkTap);
            downloadImageAr.GestureRecognizers.Add(arPdfLinkTap);
            // Both menu icons share one recognizer, and only the icon in the visible variant can
            // actually be tapped.
            menuIconAr.GestureRecognizers.Add(tapMenu);
            menuIconEn.GestureRecognizers.Add(tapMenu);
            backIconEn.GestureRecognizers.Add(tapBack);
            backIconAr.GestureRecognizers.Add(tapBack);
        }

        public async void GoButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only text, visibility and alignment are refreshed here, while the sizes set in the
        /// constructor stay as they are.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        public void ChangeDesign()
        {
            // Any language other than exactly "en" gets the Arabic layout, with the Arabic header
            // and download image shown and the text aligned to the end.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = " " + AppResources.sustainability;
            headerLabelAr.Text = " " + AppResources.sustainability;

            headerLabel.Text = AppResources.sustainability_header;
            bodyLabel.Text = AppResources.sustainability_body;
            downloadLabel.Text = AppResources.sustainability_download;

            bodyLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            downloadLabel.HorizontalTextAlignment= ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            headerLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            downloadImageEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            downloadImageAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            // The download label is pushed to the start or the end of its row to match the text
            // alignment above.
            downloadLabel.HorizontalOptions =  ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
        }

        protected override async void OnAppearing()
        {
            // Publishes this instance as the current page in shared static state, replacing any
            // earlier value on every appearance.
            ClsCommon.CurrentPage = "SustainablePage";
            ClsCommon.CurrentObject = this;
            base.OnAppearing();
        }
    }
}
