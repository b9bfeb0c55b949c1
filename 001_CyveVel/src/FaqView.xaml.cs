/*
 * Builds a Xamarin.Forms page that lists FAQ headings in English or Arabic, creating the rows in
 * code. The constructor sizes the header and the activity frame for phone, tablet and iOS screen
 * heights, and attaches the menu and back taps. OnAppearing marks the page as current in
 * ClsCommon, applies the language layout and starts an async load through App.Locator.FaqScreen.
 * The list is rebuilt only after that load returns. ChangeLanguage redraws the header and rows
 * without reloading, and tapping a row opens FaqDeatilsPage with that row's index.
 */
using System;
using System.Collections.Generic;
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.Services;
using Xamarin.Forms;

namespace CyveVel
{
    public partial class FaqView : ContentPage
    {
        /// <summary>
        /// Holds the constructor argument; 0 hides both back icons and makes OnBackButtonPressed
        /// block the hardware back button.
        /// </summary>
        int Isindicate;

        public List<Person> Data { get; set; }
        public FaqView(int indicate)
        {
            InitializeComponent();
            BindingContext = App.Locator.FaqScreen;
            Isindicate = indicate;

            // Only a value of exactly 0 hides the back icons; any other value keeps them and
            // allows normal back navigation.
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }

            NavigationPage.SetHasNavigationBar(this, false);

            mainLayout.WidthRequest = App.screenWidth;
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            titleViewAr.WidthRequest = App.screenWidth;
            // The title gets half the screen width less 25; the tablet branch below replaces these
            // bounds.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, (App.screenWidth / 2) - 25, 15)); 

            // The loading frame is a quarter of the screen width wide and 20 less tall, so a width
            // of 400 gives 100 by 80.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;

            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;

            /// Check is Device platform
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens 812 or more tall get a 35-high white spacer, and shorter ones get
                // 20.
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

            // Tablets get a taller header, larger icons and labels, and a loading frame of a fifth
            // of the width, so 400 gives 80 by 60.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;

                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, (App.screenWidth / 3), 20));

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


            // One recognizer is shared by the English and Arabic menu icons, so either icon opens
            // the master-detail menu.
            var tapGestureMenu = new TapGestureRecognizer();
            tapGestureMenu.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };

            var tapGestureBack = new TapGestureRecognizer();
            // Back returns to the navigation root rather than to the previous page.
            tapGestureBack.Tapped += async (s, e) =>
            {
                await Navigation.PopToRootAsync();
            };

            menuIconAr.GestureRecognizers.Add(tapGestureMenu);
            menuIconEn.GestureRecognizers.Add(tapGestureMenu);

            backIconEn.GestureRecognizers.Add(tapGestureBack);
            backIconAr.GestureRecognizers.Add(tapGestureBack);
        }
        public void ChangeLanguage()
        {
            ChangeDesign();
            CreatListview();
        }
        public void ChangeDesign()
        {
            // Any language other than "en" shows the Arabic title view.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;


            headerLabelEn.Text = " " + AppResources.faq;
            headerLabelAr.Text = " " + AppResources.faq;
        }
        /// <summary>
        /// Because the method is async void, callers cannot await it. The spinner stays visible
        /// until ExecuteLoadFaqDeatils completes, and only then are the rows rebuilt from the
        /// loaded lists.
        /// </summary>
        public async void LoadListData()
        {
            ActivityView.IsVisible = true;
            ActivityFrame.IsVisible = true;

            await App.Locator.FaqScreen.ExecuteLoadFaqDeatils();

            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;

            CreatListview();
        }
        protected override void OnAppearing()
        {
            // Records this instance and its name in ClsCommon as the current page.
            ClsCommon.CurrentPage = "FaqView";
            ClsCommon.CurrentObject = this;

            ActivityView.IsVisible = false;

            ChangeDesign();
            // The data reloads every time the page appears, including when the user returns from a
            // details page.
            LoadListData();

        }

        public void CreatListview()
        {
            // Removes the earlier rows so a rebuild after a reload or a language change does not
            // add them twice.
            if (mainLayout.Children.Count > 0)
            {
                mainLayout.Children.Clear();
            }
            var tapGesture = new TapGestureRecognizer();
            // The sender is the row StackLayout, and its ClassId holds the row index as a string,
            // which is passed to the details page.
            tapGesture.Tapped += async (sender, e) =>
             {
                 StackLayout row = (StackLayout)sender;
                 await Navigation.PushAsync(new FaqDeatilsPage(row.ClassId));
             };

            // Makes one row for each pair in faqList, using integer division, and reads headers
            // from faqEnglishList or faqArabicList at the same index. A count of 10 gives rows 0
            // to 4, and 7 gives rows 0 to 2.
            for (int i = 0; i < App.Locator.FaqScreen.faqList.Count / 2; i++)
            {

                StackLayout itemstack = new StackLayout { WidthRequest = App.screenWidth, Padding = 5, ClassId = i.ToString(), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 60, BackgroundColor = Color.White };
                itemstack.GestureRecognizers.Add(tapGesture);

                Label label = new Label
                {
                    Text = ClsCommon.Language.Equals("en") ? App.Locator.FaqScreen.faqEnglishList[i].headerContent : App.Locator.FaqScreen.faqArabicList[i].headerContent,
                    FontSize = 15,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    WidthRequest = App.screenWidth - 120
                };

                Image imageArrow = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                    Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png"
                };

                // Arabic rows add the arrow first, so it sits on the left, and the label is
                // right-aligned.
                if (ClsCommon.Language.Equals("en"))
                {
                    itemstack.Children.Add(label);
                    itemstack.Children.Add(imageArrow);
                }
                else
                {
                    itemstack.Children.Add(imageArrow);
                    itemstack.Children.Add(label);
                }

                mainLayout.Children.Add(itemstack);
            }
        }
        /// <summary>
        /// Returning true consumes the back press when Isindicate is 0; false lets the default back
        /// navigation run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Isindicate == 0)
            {
                return true;
            }
            else

            {
                return false;
            }
        }
    }
}
