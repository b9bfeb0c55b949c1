/*
 * Shows a menu of customer service request types and opens a web page for the tapped one. The
 * constructor sizes the header and activity views from App.screenWidth, with separate settings for
 * iOS and tablets. ChangeDesign rebuilds the whole list from localized titles and ids. It runs
 * once from the constructor and again from OnAppearing through ChangeLanguage, so the rows follow
 * ClsCommon.Language each time the page is shown. Each row carries its id in ClassId, and the
 * shared tap handler passes that id to CRMWebPage.
 */
using System;
using Xamarin.Forms;
using CyveVel.Helpers;
using CyveVel.Resx;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using System.Collections.Generic;
using CyveVel.CustomControls;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CRMPage : ContentPage
    {
		/// <summary>
		/// Read only by OnBackButtonPressed: while it is 0 the hardware back press is swallowed,
		/// and any nonzero value lets it through.
		/// </summary>
		int Isindicate = 0;

        public List<Person> Data { get; set; }
        public CRMPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent because ChangeDesign uses the named XAML elements;
            // OnAppearing rebuilds the list again on first display.
            ChangeDesign();
            NavigationPage.SetHasNavigationBar(this, false);

            mainLayout.WidthRequest = App.screenWidth;
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            titleViewAr.WidthRequest = App.screenWidth;
            // The title width is half the screen minus 25, so a 375-wide screen gives 162.5.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
          

            // A quarter of the screen width, e.g. 93.75 by 73.75 on a 375-wide screen; both the
            // frame and the indicator start hidden.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;

            #region #if iOS Settings
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens 812 or more tall get a 35-high white top spacer; shorter iOS screens
                // get 20.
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
            #endregion

            #region Table Settings
            // Tablets get a taller header, larger icons and text for both language variants, and
            // an activity frame of a fifth of the width instead of a quarter.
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
            #endregion

            #region Tap Gesture Settings
            // One recognizer is shared by both menu icons; it opens the side menu by setting
            // IsPresented on the app's master-detail page.
            TapGestureRecognizer tapGestureRecognizerMenu = new TapGestureRecognizer();
            tapGestureRecognizerMenu.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true             ;
            };
            menuIconAr.GestureRecognizers.Add(tapGestureRecognizerMenu);
            menuIconEn.GestureRecognizers.Add(tapGestureRecognizerMenu);

            // Both back icons pop this page off the navigation stack.
            TapGestureRecognizer tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += async (s, e) => {
                await Navigation.PopAsync();
            };
            backIconEn.GestureRecognizers.Add(tapGestureRecognizerBack);
            backIconAr.GestureRecognizers.Add(tapGestureRecognizerBack);

            #endregion
        }

        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        public void ChangeDesign()
        {
            // Any language other than "en" shows the Arabic title view.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            headerLabelEn.Text = AppResources.at_your_service;
            headerLabelAr.Text = " " + AppResources.at_your_service;

            // Clearing first keeps rows from piling up, because this runs on every appearance.
            if (mainLayout.Children.Count > 0)
            {
                mainLayout.Children.Clear();
            }

            // Ids pair with titles by index, and the array order is the display order, so "6"
            // (general inquiry) comes last. CreatListview indexes idArray by the title position,
            // so both arrays must stay the same length and in step; a shorter id array would throw
            // IndexOutOfRangeException.
            string[] arrayId = new string[] { "1","2","3","4","7","8","9", "6" };
            string[] arrayTitleName = new string[] {
                AppResources.change_customer_type,
                AppResources.grievance,
                AppResources.adjustment_review,
                AppResources.high_bill_complaint,
                AppResources.installment_request,
                AppResources.move_in_crm,
                AppResources.move_out_crm,
                AppResources.general_inquiry
            };
            CreatListview(arrayTitleName, arrayId);
        }
        protected override void OnAppearing()
        {
            // Records this page in the shared ClsCommon state before the list is rebuilt.
            ClsCommon.CurrentPage = "CRMPage";
            ClsCommon.CurrentObject = this;

            ActivityView.IsVisible = false;
            // Rebuilds the rows so a language change made elsewhere shows on return.
            ChangeLanguage();
        }

        public void CreatListview(string[] namesArray, string[] idArray)
        {
            // One recognizer serves every row; the cast is valid because it is only attached to
            // row StackLayouts, whose ClassId holds the request id.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (object sender, EventArgs e) => {

                StackLayout row = (StackLayout)sender;
                await Navigation.PushAsync(new CRMWebPage(row.ClassId));
            };

            for (int i = 0; i < namesArray.Length; i++)
            {
                StackLayout stackLayout = new StackLayout
                {
                    WidthRequest = App.screenWidth,
                    Padding = 5,
                    ClassId = idArray[i],
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 60,
                    BackgroundColor = Color.White
                };
                stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

                StackLayout stackLayoutName = new StackLayout
                {
                    WidthRequest = 80,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

                Label labelText = new Label { Text = namesArray[i],FontSize=15 };
                labelText.VerticalOptions = LayoutOptions.CenterAndExpand;
                labelText.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
                labelText.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
                // Leaves 120 units for the arrow and padding, e.g. 255 on a 375-wide screen.
                labelText.WidthRequest = App.screenWidth - 120;
                

                Image iconUnreadImage = new Image
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                Image arrowIcon = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                    Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png"
                };
                // For non-English the children are added in reverse order, so the left arrow sits
                // at the start and the text at the end, mirroring the English row.
                if (ClsCommon.Language.Equals("en"))
                {
                    stackLayout.Children.Add(labelText);
                    stackLayout.Children.Add(arrowIcon);
                }
                else
                {
                    stackLayout.Children.Add(arrowIcon);
                    stackLayout.Children.Add(labelText);

                }
                mainLayout.Children.Add(stackLayout);
            }
        }

        /// <summary>
        /// Returning true marks the press as handled, which keeps the page; returning false lets
        /// the default back navigation happen.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
			if (Isindicate != 0)
			{
				return false;
			}

			return true;
		}

        


    }
}
