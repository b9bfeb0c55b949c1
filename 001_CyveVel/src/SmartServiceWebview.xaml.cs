/*
 * Shows one of a fixed set of web pages inside a WebView, picked by the service id passed to the
 * constructor. The constructor builds the header for the current language, then sizes the header,
 * loading frame and web view from App.screenWidth and App.screenHeight, with larger values on
 * tablets and a top spacer on iOS. It also wires the menu and back icons of both language
 * variants. Each time the page appears it records itself in ClsCommon, loads the web page for its
 * id and shows the loading indicator, which webOnEndNavigating hides once navigation ends.
 */
using System;
using Xamarin.Forms;
using CyveVel.Helpers;
using CyveVel.Resx;
using Syncfusion.SfChart.XForms;

namespace CyveVel
{
    public partial class SmartServiceWebview : ContentPage
    {
        string serviceId;
        public SmartServiceWebview(string id)
        {
            InitializeComponent();
            // ChangeDesign touches named controls, so it must run after InitializeComponent has
            // created them.
            ChangeDesign();
            serviceId = id;
            NavigationPage.SetHasNavigationBar(this, false);

            /***design device change*******/
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // With a screen width of 400 the title gets 400 / 2 - 25 = 175 units of width and 15
            // of height.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));


            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // The frame is kept 20 units shorter than it is wide, so a 400-wide screen gives a 100
            // by 80 frame.
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;


            // The tablet branch overwrites the phone values set above, so it has to stay after
            // them.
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



                // On tablets the frame is a fifth of the width instead, so an 800-wide screen
                // gives 160 by 140.
                ActivityFrame.WidthRequest = App.screenWidth / 5;
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;

            }


            myWebview.WidthRequest = App.screenWidth;

            if (Device.OS.Equals(TargetPlatform.iOS))
            {
                // Screens 812 or more high get a 35-unit white spacer, and shorter ones get a
                // 20-unit spacer.
                if (App.screenHeight >= 812.0)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }

                // Both platforms leave 100 units of the screen height for the header area.
                myWebview.HeightRequest = App.screenHeight - 100;
            }
            else
            {
                myWebview.HeightRequest = App.screenHeight - 100;
            }

            myWebview.VerticalOptions = LayoutOptions.FillAndExpand;
            myWebview.HorizontalOptions = LayoutOptions.FillAndExpand;
            /******************************/





            var menuGesture = new TapGestureRecognizer();
            // One recognizer serves both language menu icons, and tapping it opens the
            // master-detail menu.
            menuGesture.Tapped += (s, e) =>
                {
                    App.myMatserDetailPage.IsPresented = true;


                };



            var backGesture = new TapGestureRecognizer();
            // Back pops this page off the navigation stack, for either language's icon.
            backGesture.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };




            menuIconAr.GestureRecognizers.Add(menuGesture);
            menuIconEn.GestureRecognizers.Add(menuGesture);
            backIconEn.GestureRecognizers.Add(backGesture);
            backIconAr.GestureRecognizers.Add(backGesture);
        }

       

        /*****************language*************/

        public void ChangeDesign()
        {
            // Any language other than "en" shows the Arabic title view, so exactly one of the two
            // is visible.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            headerLabelEn.Text = AppResources.smart_services;
            headerLabelAr.Text = AppResources.smart_services;
        }

        protected override void OnAppearing()
        {
            // Writes the name "PaymentPage" and this instance into the shared ClsCommon state.
            ClsCommon.CurrentPage = "PaymentPage";
            ClsCommon.CurrentObject = this;

            // Loads on every appearance, so returning to this page reloads the service from its
            // start URL; the service id set in the constructor is the only input.
            CallWebView(serviceId);

            // The indicator is turned on after the source is set and stays on until
            // webOnEndNavigating runs.
            activityIndicator.IsVisible = true;
            activityIndicator.IsRunning = true;
        }

        /// <summary>
        /// Hides every loading element without checking e.Result, so a failed load also clears the
        /// spinner.
        /// </summary>
        void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
            activityIndicator.IsVisible = false;
            activityIndicator.IsRunning = false;
                        
        }



        /// <summary>
        /// Only the ids "3", "4", "6", "7" and "8" set a URL; any other id, null included, leaves
        /// Source unchanged.
        /// </summary>
        public void CallWebView(string id) {

            try
            {
                switch (id)
                {
                    case "3"://GasConnectionRequest
                        myWebview.Source = "https://eservices.utility-authority.example/sites/anon/en/Pages/GasConnectionRequest.aspx"; 
                        break;
                    case "6"://Job Applications
                        myWebview.Source = "https://www.utility-authority.example/Careers/english/CurrentVacancies.aspx"; 
                        break;
                    case "7"://Tariffs
                        myWebview.Source = "https://www.utility-authority.example/en/content.aspx?P=gzyzez7QxwumqjwReGz9Vg%3d%3d&mid=PVvYRbRemfVAFGdMRnH1bQ%3d%3d"; 
                        break;
                    case "8"://Fees & Charges
                        myWebview.Source = "https://www.utility-authority.example/en/content.aspx?P=l7FDrzzwKNZJDoLBtdB9ZA%3d%3d&mid=d%2bPDxrG%2fDTtmfcnswA0VRA%3d%3d";
                        break;
                    case "4"://Contact page
                        myWebview.Source = "https://www.utility-authority.example/en/complaints.aspx"; 
                        break;
                }
            }
            catch(Exception e)
            {
                // The alert is not awaited and shows the raw exception message with the localized
                // error title.
                DisplayAlert(AppResources.error, e.Message, AppResources.OK);
            }
        }
    }
}
