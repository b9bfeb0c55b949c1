/*
 * Shows the signed-in user's notifications on a page that has both an English header and an Arabic
 * header. The constructor sizes the header for phones or tablets and wires the menu and back taps.
 * It then starts GetNotificationList, which loads entries into the shared NotificationScreen model
 * and calls CreatCustomListView to build one white card per entry in the current language.
 * ChangeLanguage swaps the header and rebuilds the cards from the entries already loaded, without
 * fetching them again.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using Xamarin.Forms;

namespace CyveVel
{
    public partial class NotificationPage : ContentPage
    {
        private int row;

        private StackLayout mainLayout;

        /// <summary>
        /// Holds the constructor's indicate value; 0 means the page is a root screen with no back
        /// arrow, and the hardware back button is then consumed.
        /// </summary>
        private int Isindicate;

        private bool scrollEnd = true;

        private string type = "1";

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPage"/> class.
        /// </summary>
        public NotificationPage(int indicate)
        {
            InitializeComponent();
            this.Isindicate = indicate;
            // With indicate 0 both back icons are hidden, so the user cannot pop a root page from
            // the header.
            if (indicate == 0)
            {
                this.backIconEn.IsVisible = false;
                this.backIconAr.IsVisible = false;
            }
            // Binds to the single NotificationScreen instance from the locator, the same object
            // whose list CreatCustomListView reads.
            BindingContext = App.Locator.NotificationScreen;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
            // The activity frame scales with the screen: a 400-unit-wide phone gives a 100 by 80
            // frame.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            // Tablets get larger header rows, icons and fonts, and a smaller frame ratio: a
            // 400-unit width gives 80 by 60.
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

            // Sets which header, English or Arabic, is visible. It runs after the sizing so both
            // headers are already sized when one is shown.
            ChangeDesign();
            if (Device.OS == TargetPlatform.iOS)
            {
                // On iOS, screens 812 or more units tall get a 35-unit white spacer above the
                // header; other iOS screens get 20.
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

            // Each recognizer is shared by the English and Arabic icons, so both headers act the
            // same. The menu tap opens the flyout of the app's master-detail page.
            var menuTap = new TapGestureRecognizer();
            menuTap.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuTap);
            menuIconEn.GestureRecognizers.Add(menuTap);
            backIconEn.GestureRecognizers.Add(backTap);
            backIconAr.GestureRecognizers.Add(backTap);
            // GetNotificationList is async void and is not awaited, so the constructor returns
            // before any cards exist.
            GetNotificationList();
        }
        /// <summary>
        /// Changes the language.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
            // The old cards are cleared before rebuilding; without this, each language change
            // would add a second set of cards.
            customListView.Children.Clear();
            CreatCustomListView();
        }
        /// <summary>
        /// Changes the design.
        /// </summary>
        public void ChangeDesign()
        {
            this.titleViewEn.IsVisible = ClsCommon.Language.Equals("en");
            this.titleViewAr.IsVisible = !ClsCommon.Language.Equals("en");
            headerLabelEn.Text = AppResources.Notifications;
            headerLabelAr.Text = AppResources.Notifications;
        }
        /// <summary>
        /// Raises the appearing event.
        /// </summary>
        protected async override void OnAppearing()
        {
            // Records this instance as the current page so other code in the app can reach it. It
            // also clears the badge count whenever the page is shown.
            ClsCommon.CurrentPage = "NotificationPage";
            ClsCommon.CurrentObject = this;
            Settings.BadgeNumber = 0;
            base.OnAppearing();
        }
        /// <summary>
        /// Gets the notification list.
        /// </summary>
        public async void GetNotificationList()
        {
            // The device id goes in the second argument on iOS and in the third on other
            // platforms, with null in the unused slot.
            if (Device.OS == TargetPlatform.iOS)
            {
                await App.Locator.NotificationScreen.LoadNotificationList(ClsCommon.LoginUser, App.CurrentDeviceId, null);
                CreatCustomListView();
            }
            else
            {
                await App.Locator.NotificationScreen.LoadNotificationList(ClsCommon.LoginUser, null, App.CurrentDeviceId);
                CreatCustomListView();
            }
        }
        /// <summary>
        /// Creats the custom list view.
        /// </summary>
        public void CreatCustomListView()
        {
            // On an empty list an alert is shown and the page is popped. Neither call is awaited
            // and the method does not return, so the loop below simply runs zero times.
            if (App.Locator.NotificationScreen.notificationEntityList.Count == 0)
            {
                DisplayAlert(AppResources.Notifications, AppResources.no_result_found, AppResources.OK);
                Navigation.PopAsync();
            }

            // One recognizer is shared by every card whose type id is "1"; tapping any of those
            // cards pushes an AccountsView.
            var accountsTap = new TapGestureRecognizer();
            accountsTap.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new AccountsView());
            };
            customListView.IsVisible = true;
            mainLayout = new StackLayout();

            for (int j = 0; j < App.Locator.NotificationScreen.notificationEntityList.Count; j++)
            {
                // Alignment mirrors with the language: English text starts at the left, and every
                // other language aligns to the end.
                var textLabel = new Label
                {
                    Text = App.Locator.NotificationScreen.notificationEntityList[j].NotificationText,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    FontSize = 14
                };
                var dateLabel = new Label
                {
                    Text = App.Locator.NotificationScreen.notificationEntityList[j].CreatedDate,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    FontSize = 12,
                    TextColor = Color.Accent
                };

                StackLayout typeLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 5, 5, 5),
                    Spacing = 10,
                    WidthRequest = App.screenWidth
                };
                var iconImage = new Image
                {
                    HeightRequest = 25,
                    WidthRequest = 25,
                    Source = "Notification.png"
                };
                var typeLabel = new Label
                {
                    Text = App.Locator.NotificationScreen.notificationEntityList[j].NotificationTypeName,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    FontSize = 16,
                    TextColor = Color.Accent
                };

                StackLayout detailLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 5, 5, 5),
                    Spacing = 6,
                    WidthRequest = App.screenWidth

                };

                // The icon comes before the type label in English and after it otherwise, which
                // keeps it on the reading-start side for Arabic.
                if (ClsCommon.Language.Equals("en"))
                {
                    typeLayout.Children.Add(iconImage);
                    typeLayout.Children.Add(typeLabel);
                }
                else
                {
                    typeLayout.Children.Add(typeLabel);
                    typeLayout.Children.Add(iconImage);
                }
                detailLayout.Children.Add(typeLayout);
                detailLayout.Children.Add(textLabel);
                detailLayout.Children.Add(dateLabel);
                
                // The id is trimmed before comparing, so " 1 " also counts as type 1. Trim is
                // called directly, so the id must not be null.
                if (App.Locator.NotificationScreen.notificationEntityList[j].NotificationTypeId.Trim().Equals("1"))
                {
                    detailLayout.GestureRecognizers.Add(accountsTap);

                }
                // A card is shown only when the entry's language code matches the app's language.
                // With app language "en", an entry marked "A" is built but never added. An app
                // language other than "en" or "ar" shows no cards at all.
                var lang = App.Locator.NotificationScreen.notificationEntityList[j].Language.Trim();
                if (ClsCommon.Language.Equals("en") && lang.Equals("E"))
                {
                    customListView.Children.Add(detailLayout);
                }
                if (ClsCommon.Language.Equals("ar") && lang.Equals("A"))
                {
                    customListView.Children.Add(detailLayout);
                }
            }
        }
        /// <summary>
        /// Raises the back button pressed event.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the press was handled. A root page (indicate 0)
            // therefore stays open, while any other value allows normal back navigation.
            if (Isindicate != 0) return false;
            return true;
        }
    }
}
