/*
 * Builds the side-menu page: a header, a MenuListView, a login/logout row and a two-cell
 * English/Arabic switch, stacked under a status-bar spacer that only gets height on iOS. Tapping
 * the login row either confirms and clears the signed-in person or runs the home screen's login
 * command, depending on whether ClsCommon.PersonId is empty. Both language cells share one tap
 * handler, which sets the resource culture, saves the choice, swaps the cells' highlight colors,
 * closes the drawer and rebuilds the list. Changalanguage refreshes the two labels whose text is
 * set in code, and both handlers call it after changing the state it reads.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyveVel.Resx;


using CyveVel.Helpers;
namespace CyveVel.Pages
{
    public class MenuPage : ContentPage
    {
        /// <summary>
        /// Public so the owning page can subscribe to its ItemSelected event and clear its
        /// selection.
        /// </summary>
        public MenuListView menuList { get; set; }

        /// <summary>
        /// Only loginLabel has an initializer, and it refers to the Label object held in ClsCommon,
        /// so text set through either reference changes the same label. menuLabel stays null until
        /// the constructor assigns it, so Changalanguage must not run before then.
        /// </summary>
        Label menuLabel, loginLabel = ClsCommon.loginLabel;
        public MenuPage()
        {
            Title = AppResources.Menu;
            Icon = "hamburger.png";

            // A null or empty PersonId counts as signed out and shows the Login text; any other
            // value shows the logout text.
            loginLabel.Text = String.IsNullOrEmpty(ClsCommon.PersonId) ? AppResources.Login : AppResources.logout;

            BackgroundColor = Color.Transparent;

            menuList = new MenuListView
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = App.screenHeight,
            };

            // The spacer starts at height 0 so it takes no space off iOS; on iOS a screen height
            // of 700 gives a 20-unit grey bar, and 812 or more gives a 40-unit white bar.
            var statusBarLayout = new StackLayout { HeightRequest = 0 };

            if (Device.OS == TargetPlatform.iOS)
            {
                statusBarLayout.BackgroundColor = Color.FromHex("#E4E4E4");
                statusBarLayout.HeightRequest = 20;
                if (App.screenHeight >= 812)
                {
                    statusBarLayout.HeightRequest = 40;
                    statusBarLayout.BackgroundColor = Color.White;
                }


            }

            menuLabel = new Label
            {
                Text = AppResources.Menu,
                TextColor = Color.FromHex("#F5874A"),
                FontSize = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            var menuIcon = new Image
            {
                Source = "MenuIcon.png",
                WidthRequest = 35,
                HeightRequest = 35,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
                      
            var headerLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = 55,
                Padding = new Thickness(10, 5, 5, 5),
                Spacing = 10,
                Orientation = StackOrientation.Horizontal
            };

            headerLayout.Children.Add(menuIcon);
            headerLayout.Children.Add(menuLabel);

            // The gray background with a 1-unit Spacing and Padding shows through the gaps between
            // the white children as thin separator lines.
            var innerLayout = new StackLayout
            {
                WidthRequest = 150,
                Spacing = 1,
                Padding = 1,
                BackgroundColor = Color.Gray,
                HeightRequest = App.screenHeight - 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            if (Device.OS == TargetPlatform.iOS)
            {
                innerLayout.HeightRequest = App.screenHeight - 10;
            }

            // EndAndExpand on this row, the spacer and the language row pushes them to the bottom
            // of innerLayout, below the list.
            var loginLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand,
            };

            var innerloginLayout = new StackLayout
            {
                HeightRequest = 50,
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0
            };
            loginLayout.Children.Add(innerloginLayout);


            // A 5-unit white spacer that separates the login row from the language row.
            var blankLayout = new StackLayout
            {
                HeightRequest = 5,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand,
            };

            var loginicon = new Image
            {
                HeightRequest = 35,
                WidthRequest= 35,
                Source = "LoginIcon.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            innerloginLayout.Children.Add(loginicon);
            innerloginLayout.Children.Add(loginLabel);

            var gestureRecognizerLogin = new TapGestureRecognizer();            

            // When someone is signed in, the handler asks for confirmation, and answering No
            // leaves everything unchanged. When no one is signed in, it runs the home screen's
            // login command and closes the drawer; only that branch closes it.
            gestureRecognizerLogin.Tapped += async (sender, e) =>
            {
                if (!String.IsNullOrEmpty(ClsCommon.PersonId))
                {
                    bool answer = await DisplayAlert(AppResources.do_you_want_logout, " ", AppResources.Yes, AppResources.No);

                    if (answer)
                    {
                        // The person id is cleared in both the persisted settings and ClsCommon,
                        // so the empty-id checks elsewhere in this page read the user as signed
                        // out.
                        Settings.PersonId = null;
                        ClsCommon.PersonId = null;
                        ClsCommon.isReportPage = "0";
                        ClsCommon.IsLoginWithUaepass = false;

                        // This has to run after PersonId is cleared, so that the login label
                        // switches back to the Login text.
                        Changalanguage();
                        ClsCommon.ChangeLanguage();
                        App.Locator.LoginScreen.LogoutUAEPass();
                    }
                }
                else
                {

                    App.Locator.HomeScreen.LoginCommand.Execute(null);
                    App.myMatserDetailPage.IsPresented = false;



                }

            };

            innerloginLayout.GestureRecognizers.Add(gestureRecognizerLogin);
            
            var languageLayout = new StackLayout
            {                
                BackgroundColor = Color.Gray,
                Spacing = 1,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.EndAndExpand,
            };

            #region English label
            // ClassId holds the culture name that the shared tap handler reads back: "en" here and
            // "ar" for the Arabic cell. English starts highlighted when the page is built.
            var englishLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F5874A"),
                ClassId = "en",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var enLable = new Label
            {
                Text = "English",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,

            };

            englishLayout.Children.Add(enLable);
            #endregion
            #region Arabic label
            var arabicLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                ClassId = "ar",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };


            var arLable = new Label
            {
                Text = AppResources.arabic,
                TextColor = Color.FromHex("#F5874A"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            

            arabicLayout.Children.Add(arLable);
            #endregion

            var gestureRecognizer = new TapGestureRecognizer();

            // One handler serves both cells, and the sender tells which cell was tapped. Tapping
            // the cell that is already selected still runs every step again.
            gestureRecognizer.Tapped += (sender, e) => {
                // handle the tap
                var stkLayout = ((StackLayout)sender);

                // The culture is set before AddData and Changalanguage run, so any AppResources
                // lookups they make return the newly chosen language. The same code is also saved
                // to Settings and ClsCommon.
                Resx.AppResources.Culture = new System.Globalization.CultureInfo(stkLayout.ClassId.ToString());
                Helpers.Settings.DefaultLanguage = stkLayout.ClassId.ToString();
                ClsCommon.Language = stkLayout.ClassId.ToString();
                ClsCommon.ChangeLanguage();

                // The tapped cell gets the #F5874A background with white text, and the other cell
                // gets the reverse. Any ClassId other than "en" takes the Arabic branch.
                if (stkLayout.ClassId.Equals("en"))
                {
                    enLable.TextColor = Color.White;
                    englishLayout.BackgroundColor = Color.FromHex("#F5874A");
                    arLable.TextColor = Color.FromHex("#F5874A");
                    arabicLayout.BackgroundColor = Color.White;
                }
                else
                {
                    arLable.TextColor = Color.White;
                    arabicLayout.BackgroundColor = Color.FromHex("#F5874A");
                    enLable.TextColor = Color.FromHex("#F5874A");
                    englishLayout.BackgroundColor = Color.White;
                }
                App.myMatserDetailPage.IsPresented = false;
                

                // This rebuilds the menu entries after the culture change, because list items keep
                // whatever text they were created with.
                menuList.AddData();

                Changalanguage();
            };

            arabicLayout.GestureRecognizers.Add(gestureRecognizer);
            englishLayout.GestureRecognizers.Add(gestureRecognizer);

            languageLayout.Children.Add(englishLayout);
            languageLayout.Children.Add(arabicLayout);

            // The menu column is half the screen width: a 750-unit screen gives 375.
            StackLayout masterPageLayout = new StackLayout()
            {
                Spacing = 0,
                Padding = 0,
                Orientation = StackOrientation.Vertical,
                WidthRequest = App.screenWidth / 2,
                HeightRequest = App.screenHeight,
                BackgroundColor = Color.White,
            };

            // Tall iOS screens (812 or more) get 30 units of bottom padding, which lifts the
            // language row above the bottom edge.
            if (Device.OS == TargetPlatform.iOS && App.screenHeight >= 812)
            {
                masterPageLayout.Padding = new Thickness(0, 0, 0, 30);
            }

            // The status spacer sits on top. Inside the gray column the order, top to bottom, is
            // header, list, login row, spacer and language row.
            masterPageLayout.Children.Add(statusBarLayout);
            innerLayout.Children.Add(headerLayout);
            innerLayout.Children.Add(menuList);
            innerLayout.Children.Add(loginLayout);
            innerLayout.Children.Add(blankLayout);
            innerLayout.Children.Add(languageLayout);
            masterPageLayout.Children.Add(innerLayout);

            Content = masterPageLayout;

        }
        /// <summary>
        /// Refreshes the two texts that were set directly in code, since changing the culture does
        /// not update them. The login label reads PersonId at the time of the call, so callers
        /// change PersonId first.
        /// </summary>
        public void Changalanguage()
        {
            loginLabel.Text = String.IsNullOrEmpty(ClsCommon.PersonId) ? AppResources.Login : AppResources.logout;

            menuLabel.Text = AppResources.Menu;
        }
    }
}
