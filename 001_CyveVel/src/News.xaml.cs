/*
 * Shows a paged news list whose rows are built in code from the items loaded by
 * App.Locator.NewsScreen. The constructor sizes the header for phones, tablets and tall iOS
 * screens, and wires a scroll handler that asks for another page when the user nears the bottom.
 * LoadListData resets the row counter and the container, then fetches the first page.
 * CreatCustomListView then adds one tappable row per loaded item to mainLayout and advances row,
 * which is passed to the next fetch. scrollEnd gates loading: it is cleared before each fetch and
 * set again only when a row is added, so a failed or empty fetch turns scroll loading off.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    public partial class News : ContentPage
    {
        /// <summary>
        /// Set to 1 by LoadListData and increased once per row added, so after a first page of 10
        /// items it is 11 and that value goes to the next ExecuteLoadNewsCommand call.
        /// </summary>
        int row;
        bool scrollEnd = true;
        /// <summary>
        /// Together with currentLanguage, this makes OnAppearing rebuild the list only on the first
        /// showing or after the language has changed.
        /// </summary>
        bool isFirstAppearance = true;
        string currentLanguage;
        /// <summary>
        /// Replaced by LoadListData on every reload, and CreatCustomListView adds rows to it, so
        /// LoadListData must run before any rows are built.
        /// </summary>
        StackLayout mainLayout;
        public News(int indicate)
        {
            InitializeComponent();
            // A value of 0 hides the back icon in both headers; any other value leaves them as
            // they are.
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            currentLanguage = ClsCommon.Language;
            ChangeDesign();
            BindingContext = App.Locator.NewsScreen;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            // With a 360-wide screen the title gets a width of 360 / 2 - 25 = 155.
            AbsoluteLayout.SetLayoutBounds(titleLable,
                new Rectangle(0.3, (0.78), (App.screenWidth / 2) - 25, 15));

            // For a 360-wide screen the frame becomes 90 wide and 70 high.
            ActivityFrame.WidthRequest = App.screenWidth / 4;


            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;



            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;

                headerWhiteBackground.HeightRequest = 70;

                AbsoluteLayout.SetLayoutBounds(titleLable,
                new Rectangle(0.1, (0.78), (App.screenWidth / 3), 20));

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


                // Tablets use a fifth instead, so an 800-wide screen gives 160 by 140.
                ActivityFrame.WidthRequest = App.screenWidth / 5;


                ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;
            }

            if (Device.OS == TargetPlatform.iOS)
            {
                // Screens at least 812 high get a taller white spacer above the header, and
                // shorter ones get 20.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;

                }
                else
                    spaceLayout.HeightRequest = 20;
                
            }

            scrollView.Scrolled += async (object sender, ScrolledEventArgs e) =>
            {
                // Fires within 50 units of the bottom. With content 2000 high, a view 800 high and
                // ScrollY 1150, the check is 1200 <= 1200, so a load starts.
                if (((scrollView.ContentSize.Height - scrollView.Height) <= e.ScrollY + 50) && scrollEnd)
                {
                    // Cleared before the await so the many Scrolled events raised during one fetch
                    // cannot start more loads.
                    scrollEnd = false;
                    // A failed load returns null and leaves no new list to add.
                    if (await App.Locator.NewsScreen.ExecuteLoadNewsCommand(row) != null)
                    {
                        CreatCustomListView();
                    }
                }

            };

            var menuTap = new TapGestureRecognizer();

            menuTap.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };


            var backTap = new TapGestureRecognizer();

            backTap.Tapped += async (s, e) =>
            {
                // Returns to the navigation root rather than one page back.
                await Navigation.PopToRootAsync();

            };


            // One recognizer is shared by both language variants of each icon.
            menuIconAr.GestureRecognizers.Add(menuTap);
            menuIconEn.GestureRecognizers.Add(menuTap);

            backIconEn.GestureRecognizers.Add(backTap);
            backIconAr.GestureRecognizers.Add(backTap);
        }


        /// <summary>
        /// Reapplies the header for the new language and rebuilds the list from the first page, so
        /// rows built in the old language are dropped.
        /// </summary>
        public void ChangeLanguage()
        {
            currentLanguage = ClsCommon.Language;
            ChangeDesign();
            LoadListData();
        }

        public void ChangeDesign()
        {
            // Any language other than "en" shows the Arabic header.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = AppResources.News;
            headerLabelAr.Text = AppResources.News;
        }

        public async void LoadListData()
        {
            row = 1;
            currentLanguage = ClsCommon.Language;
            if (customListView.Children.Count != 0)
            {
                customListView.Children.Clear();
            }

            mainLayout = new StackLayout();

            customListView.Children.Add(mainLayout);

            // Cleared before the await, as the scroll handler does, so a Scrolled event during
            // this fetch can't load the same first page a second time.
            scrollEnd = false;
            if (await App.Locator.NewsScreen.ExecuteLoadNewsCommand(row) != null)
            {
                CreatCustomListView();
            }
        }

        protected override void OnAppearing()
        {
            // Hides the indicator that a row tap turns on before opening a detail page, so it is
            // gone on return.
            ActivityView.IsVisible = false;
            ClsCommon.CurrentPage = "NewsPage";
            ClsCommon.CurrentObject = this;

            // Coming back from a detail page in the same language keeps the built list; a language
            // change since the last build forces a full reload.
            if (isFirstAppearance || !currentLanguage.Equals(ClsCommon.Language))
            {
                ChangeDesign();
                isFirstAppearance = false;
                LoadListData();
            }

            base.OnAppearing();
        }

        public void CreatCustomListView()
        {
            // A single recognizer serves every row in this batch, and the tapped row is found
            // through sender.
            var newsTap = new TapGestureRecognizer();

            newsTap.Tapped += (object sender, EventArgs e) =>
            {
                ActivityView.IsVisible = true;
                // The row's ClassId holds the item's ItemId, and int.Parse throws if that text is
                // not an integer.
                int Id = int.Parse(((StackLayout)sender).ClassId);
                App.Locator.NewsScreen.NewsDetailCommand.Execute(Id);
            };

            // Adds a row for each item currently in newsEntityList, after the rows already in
            // mainLayout.
            for (int i = 0; i < App.Locator.NewsScreen.newsEntityList.Count; i++)
            {
                row++;
                // Loading is re-enabled only when at least one row is added, so a page with no
                // items stops further scroll loads.
                scrollEnd = true;
                // An empty smallimage falls back to a bundled image file.
                var image = new Image
                {
                    Source = App.Locator.NewsScreen.newsEntityList[i].smallimage.Equals("") ? "Ixrinex.png" : App.Locator.NewsScreen.newsEntityList[i].smallimage,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var titleLabel = new Label
                {
                    Text = App.Locator.NewsScreen.newsEntityList[i].Title,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold
                };

                var overviewLabel = new Label
                {
                    Text = App.Locator.NewsScreen.newsEntityList[i].Overview,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.WordWrap,
                    HeightRequest = 100
                };

                var newsDetailLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 5,
                    WidthRequest = App.screenWidth - 100
                };

                newsDetailLayout.Children.Add(titleLabel);
                newsDetailLayout.Children.Add(overviewLabel);

                var arrow = new Image
                {
                    Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png",
                    HeightRequest = 25,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var newsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.White,
                    Padding = 5,
                    Spacing = 10,
                    ClassId = App.Locator.NewsScreen.newsEntityList[i].ItemId,
                };

                // English rows run image, text, arrow. Other languages reverse the order and use a
                // left arrow for right-to-left reading.
                if (ClsCommon.Language.Equals("en"))
                {
                    newsLayout.Children.Add(image);
                    newsLayout.Children.Add(newsDetailLayout);
                    newsLayout.Children.Add(arrow);
                }
                else
                {
                    newsLayout.Children.Add(arrow);
                    newsLayout.Children.Add(newsDetailLayout);
                    newsLayout.Children.Add(image);
                }


                newsLayout.GestureRecognizers.Add(newsTap);

                mainLayout.Children.Add(newsLayout);


            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so only the back icon leaves this
            // page.
            return true;
        }
    }
}
