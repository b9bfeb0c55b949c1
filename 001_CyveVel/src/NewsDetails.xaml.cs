/*
 * Shows one news item: the constructor sizes the header for phone or tablet and for iOS screen
 * heights and wires the taps, then OnAppearing and the previous/next arrows load the item through
 * ChangeLanguage. ChangeLanguage first calls ChangeDesign to show the header for the current
 * language and align the body, then fetches by itemId and fills the labels and image from the
 * first result. itemId, otherLangID and currentLanguage carry state between loads, so a reload
 * under a different language asks for the same item by its other-language id. The arrows read
 * their target ids from the view model's loaded list, so they need a prior successful load.
 */
using CyveVel.Helpers;
using CyveVel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetails : ContentPage
    {
        /// <summary>
        /// Id passed to the detail load; arrow taps and language switches replace it.
        /// </summary>
        string itemId;
        // The shown item's id in the other language, and the language it was shown in.
        string otherLangID, currentLanguage;
        public NewsDetails(string itemId)
        {
            this.itemId = itemId;
            InitializeComponent();
            // The same view model whose newsDetailsEntityList NextItemClicked reads for the
            // previous and next ids.
            BindingContext = App.Locator.NewsDetailScreen;

            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;


            // Width is half the screen less 25, so a 400-wide screen gives 175.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));

            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // Frame height is a quarter of the width less 20; a 400-wide screen gives 100 by 80,
            // and on tablets a fifth gives 80 by 60.
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;

            // Tablets get a taller header, larger icons and a larger title font, set the same way
            // for both language headers.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;

                headerWhiteBackground.HeightRequest = 70;

                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, App.screenWidth / 3, 20));

                //English Title
                backIconEn.HeightRequest = 33;
                menuIconEn.HeightRequest = 33;
                backIconEn.WidthRequest = 33;
                menuIconEn.WidthRequest = 33;
                headerLabelEn.HeightRequest = 40;
                headerLabelEn.FontSize = 20;

                titleViewEn.HeightRequest = 40;
                titleViewEn.Spacing = 5;


                //Arabic Title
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

                //iPhone x Series Devices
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

            // Runs before any load so the correct language header is already visible.
            ChangeDesign();

            TapGestureRecognizer tap_open_menu = new TapGestureRecognizer();
            tap_open_menu.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer tap_back = new TapGestureRecognizer();
            tap_back.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };


            // Both arrows share one recognizer; the tapped image's ClassId picks the direction.
            TapGestureRecognizer tap_next_prev = new TapGestureRecognizer();
            tap_next_prev.Tapped += (s, e) =>
            {
                NextItemClicked(s,e);
            };

            menuIconAr.GestureRecognizers.Add(tap_open_menu);
            menuIconEn.GestureRecognizers.Add(tap_open_menu);
            backIconEn.GestureRecognizers.Add(tap_back);
            backIconAr.GestureRecognizers.Add(tap_back);
            leftArrow.GestureRecognizers.Add(tap_next_prev);
            rightArrow.GestureRecognizers.Add(tap_next_prev);

            TapGestureRecognizer tap_facebook = new TapGestureRecognizer();
            tap_facebook.Tapped += (s, e) =>
            {
                Device.OpenUri(new System.Uri("https://www.facebook.com/example-utility-authority/"));
            };

            facebookImage.GestureRecognizers.Add(tap_facebook);

            TapGestureRecognizer tap_twitter = new TapGestureRecognizer();
            tap_twitter.Tapped += (s, e) =>
            {
                Device.OpenUri(new System.Uri("https://twitter.com/example_utility/"));
            };

            twitterImage.GestureRecognizers.Add(tap_twitter);
        }

        public void NextItemClicked(object sender, EventArgs e)
        {

            // Sender must be an Image. ClassId "0" goes to the previous item and any other value
            // to the next; either way entry 0 of the list must exist.
            if (((Image)sender).ClassId.Equals("0"))
            {
                itemId = App.Locator.NewsDetailScreen.newsDetailsEntityList[0].PreviousID;
            }
            else
            {
                itemId = App.Locator.NewsDetailScreen.newsDetailsEntityList[0].NextID;
            }

            // Reloads the page with the new itemId.
            ChangeLanguage();
        }

        public void ChangeDesign()
        {
            // Only "en" shows the English header; every other language shows the Arabic one.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            // Non-English text is aligned to the end edge.
            bodyLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
        }


        public async void ChangeLanguage()
        {
            ChangeDesign();

            // Only a switch of language since the item was shown asks for it by its id in the
            // other language; any other call loads it again by its own id.
            if (currentLanguage != null && !currentLanguage.Equals(ClsCommon.Language))
            {
                itemId = otherLangID;
            }

            // This method is async void: callers cannot await it, and an exception thrown after
            // the first await is not caught by the try in OnAppearing, so nothing after it may
            // throw on an empty list.
            var newsDetails = await App.Locator.NewsDetailScreen.ExecuteLoadNewsDetailsCommand(itemId);

            // A null or empty result leaves the old content, otherLangID and currentLanguage as
            // they were.
            if (newsDetails != null && newsDetails.Count > 0)
            {
                bodyLabel.Text = newsDetails[0].Detail;
                otherLangID = newsDetails[0].OtherLangID;
                // Recording the language of this load lets the next call detect a language switch.
                currentLanguage = ClsCommon.Language;
                headerLabelAr.Text = newsDetails[0].Title;
                headerLabelEn.Text = newsDetails[0].Title;
                // An empty image path falls back to the bundled image.
                newsImage.Source = newsDetails[0].ImageFullPath.Equals("") ? "Ixrinex.png" : newsDetails[0].ImageFullPath;
            }
        }

        protected override async void OnAppearing()
        {
            ClsCommon.CurrentPage = "NewsDetailsPage";
            // Stores this page's name and instance in shared ClsCommon state.
            ClsCommon.CurrentObject = this;
            try
            {
                ChangeLanguage();
                base.OnAppearing();
            }
            catch (Exception ex )
            {
                // Shows the full exception text, stack trace included, in an alert.
                await DisplayAlert("Application", ex.ToString(), "Ok");
            }
        }

    }
}
