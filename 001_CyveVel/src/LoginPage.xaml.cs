/*
 * Builds a login screen that sizes its header, buttons and entries for phone or tablet and iOS,
 * and lays text out left-to-right or right-to-left by the current language. It wires taps for
 * forgot-password, the side menu and UAE PASS sign-in. UAEPASSLogin picks a flow, stores a fresh
 * state value and opens the authorize address in UAEPassWebview. A MessagingCenter subscription
 * then receives the app callback string and either opens the success page or shows a failure
 * alert.
 */
using Plugin.Connectivity;
using CyveVel.CustomControls;
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage(int indicate)
        {
            InitializeComponent();
            // The view model comes from the shared locator, so every LoginPage instance binds to
            // the same LoginScreen object.
            BindingContext = App.Locator.LoginScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            // Clearing both entries means a newly built page never shows previously typed
            // credentials.
            userNameEntry.Text = "";
            passwordEntry.Text = "";
            // Must follow InitializeComponent, because ChangeDesign writes to the named controls
            // it creates.
            ChangeDesign();
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // On a phone with screenWidth 400, the title box is 175 wide and 15 high, anchored at
            // proportional position 0.3, 0.78.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));

            // For screenWidth 400 the frame is 100 wide and 80 high; the tablet branch below
            // narrows it to a fifth of the width.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, App.screenWidth / 3, 20));
                menuIconEn.WidthRequest = 33;
                ActivityFrame.WidthRequest = App.screenWidth / 5;
                ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;
            }
            if (Device.OS == TargetPlatform.iOS)
            {
                // Screens at least 812 high get a taller white spacer of 35; all others get 20
                // with the default background.
                if(App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
                loginButtonEn.HeightRequest = 35;
                registerButtonEn.HeightRequest = 35;
                loginButtonAr.HeightRequest = 35;
                registerButtonAr.HeightRequest = 35;
                userNameEntry.HeightRequest = 35;
                passwordEntry.HeightRequest = 35;
            }
            var forgotTap = new TapGestureRecognizer();
            forgotTap.Tapped += async (s, e) =>
            {
                await Navigation.PushAsync(new ForgotPassword());
            };
            forgotLayout.GestureRecognizers.Add(forgotTap);

            var menuIconTap = new TapGestureRecognizer();
            menuIconTap.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            menuIconEn.GestureRecognizers.Add(menuIconTap);

            // Only arguments containing the success or fail callback prefix are acted on; any
            // other string is ignored. Both branches set IsOpenUaePassWebPage to true.
            MessagingCenter.Subscribe<object, string>(this, "UAEPASS_Callback", (sender, arg) =>
            {
                if (arg.Contains("uaepassdemoapp://uaePassSuccess"))
                {
                    // The success page loads the URL already held in ClsCommon.UAEPASS_SuceessUrl,
                    // not the callback argument.
                    Navigation.PushAsync(new UAEPassWebview(ClsCommon.UAEPASS_SuceessUrl));
                    App.IsOpenUaePassWebPage = true;
                }
                else if (arg.Contains("uaepassdemoapp://uaePassFail"))
                {
                    DisplayAlert(AppResources.login_failed, AppResources.user_cancelled_login, AppResources.OK);
                    App.IsOpenUaePassWebPage = true;
                }
            });
            var uaePassTap = new TapGestureRecognizer();
            uaePassTap.Tapped += (s, e) =>
            {
                UAEPASSLogin();
            };
            uaepassLogin.GestureRecognizers.Add(uaePassTap);
        }

        public async void BackButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Re-applies text and direction, so it can be called after the language changes while the
        /// page is open.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
        }
        public void ChangeDesign()
        {
            loginLabel.Text = AppResources.Login;
            userNameEntry.Placeholder = AppResources.Username;
            passwordEntry.Placeholder = AppResources.Password;
            loginButtonEn.Text = AppResources.Login;
            loginButtonAr.Text = AppResources.Login;
            registerButtonEn.Text = AppResources.Register;
            registerButtonAr.Text = AppResources.Register;
            forgetLabel.Text = AppResources.forget_username_or_password_clickhere;
            // Only the exact value "en" counts as English; any other language value, including an
            // empty one, gets the right-aligned Arabic layout.
            uaepassLogin.Source = ClsCommon.Language.Equals("en") ? "UaepassLogin.png" : "UaepassLogin_Ar.png";
            // The unused button row is both hidden and given height 0, so it takes no space in the
            // layout.
            loginRegisterLayoutEn.HeightRequest = ClsCommon.Language.Equals("en") ? 45 : 0;
            loginRegisterLayoutAr.HeightRequest = ClsCommon.Language.Equals("en") ? 0 : 45;
            loginRegisterLayoutEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            loginRegisterLayoutAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            titleView.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            userNameEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            passwordEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            loginLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            forgotLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
        }
        protected override void OnAppearing()
        {
            // Records this instance as the current page in shared ClsCommon state each time it
            // appears.
            ClsCommon.CurrentPage = "LoginPage";
            ClsCommon.CurrentObject = this;
            base.OnAppearing();
        }
        public async void UAEPASSLogin()
        {
            string acrValues,client_id;
            // When CheckAppInfo returns true, the on-device mobile flow and mobile client id are
            // used; otherwise the web flow and web client id are. Uaepass_Mode records which was
            // chosen.
            if (DependencyService.Get<IClearCookies>().CheckAppInfo())
            {
                acrValues = "urn:digitalid:authentication:flow:mobileondevice";
                client_id = "YOUR_MOBILE_CLIENT_ID";
                ClsCommon.Uaepass_Mode = "Mobile";
            }
            else
            {
                acrValues = "urn:safelayer:tws:policies:authentication:level:low";
                client_id = "YOUR_WEB_CLIENT_ID";
                ClsCommon.Uaepass_Mode = "Website";
            }
            // A new 32-hex-digit state without hyphens replaces the previous one on every attempt
            // and is kept in ClsCommon so later code can read it.
            ClsCommon.UAEPASS_State = Guid.NewGuid().ToString("N");
            // The query carries the chosen client id, acr value, new state and the current
            // language as ui_locales.
            string login_url = "https://id.uaepass.ae/idshub/authorize?redirect_uri=https://eservices.example/sites/anon/en/pages/LoginUAEPass.aspx&client_id=" + client_id + "&response_type=code&state=" + ClsCommon.UAEPASS_State + "&scope=urn:uae:digitalid:profile:general&acr_values=" + acrValues + "&ui_locales=" + ClsCommon.Language + "";
            await Navigation.PushAsync(new UAEPassWebview(login_url));
        }

        #region Back button
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the platform's default back
            // behaviour proceeds.
            return false;
        }
        #endregion
    }
}
