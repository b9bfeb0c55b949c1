/*
 * A Xamarin.Forms page with two forms: one recovers a password from a username and email, the
 * other recovers a username from a customer id and email. Each form's entry texts go to the
 * ForgetPasswordPage object from App.Locator. The constructor sizes the custom header from
 * App.screenWidth, enlarges it on tablets, adjusts spacing on iOS and wires the header icons.
 * ChangeDesign applies the language-dependent layout and texts at construction and again through
 * ChangeLanguage. OnAppearing registers the page in ClsCommon.
 */
using CyveVel.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassword : ContentPage
    {
        public ForgotPassword()
        {
            InitializeComponent();
            // ChangeDesign reads named XAML elements, so it must run after InitializeComponent has
            // created them.
            this.ChangeDesign();
            // The binding context is the same Locator object that the two submit handlers call.
            this.BindingContext = App.Locator.ForgetPasswordPage;
            // The native bar is hidden because the page draws its own header with back and menu
            // icons in both language variants.
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // The title width is half the screen less 25, so a 360 wide screen gives 155.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.3, .78, App.screenWidth / 2 - 25, 15));
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // The loading frame is a quarter of the screen wide and 20 less in height, so a 360
            // wide screen gives 90 by 70.
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
           

            // This block overrides the phone sizes set just above, so it must stay after them.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.10, .78, App.screenWidth / 3, 20));
                // setting the width and height of backarrow
                backIconEn.HeightRequest = 33;
                menuIconEn.HeightRequest = 33;
                backIconEn.WidthRequest = 33;
                menuIconEn.WidthRequest = 33;
                // setting the width and height of headerlabel
                headerLabelEn.HeightRequest = 40;
                headerLabelEn.FontSize = 20;
                // setting the width and height of titleview
                titleViewEn.HeightRequest = 40;
                titleViewEn.Spacing = 5;
                // setting the width and height of backarrow
                backIconAr.HeightRequest = 33;
                menuIconAr.HeightRequest = 33;
                backIconAr.WidthRequest = 33;
                menuIconAr.WidthRequest = 33;
                // setting the width and height of headerlabel
                headerLabelAr.HeightRequest = 40;
                headerLabelAr.FontSize = 20;
                // setting the width and height of titleview
                titleViewAr.HeightRequest = 40;
                titleViewAr.Spacing = 5;
                // setting the width and height of activityview
                ActivityFrame.WidthRequest = App.screenWidth / 5;
                ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;
            }
            // On iOS a top spacer is added; screens at least 812 high get a taller, white spacer,
            // and all iOS entries and buttons are fixed at 30 high.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
                submitForgotUserNameButton.HeightRequest = 30;
                submitForgotPasswordButton.HeightRequest = 30;
                userNameEntry.HeightRequest = 30;
                emailEntry.HeightRequest = 30;
                customerEntry.HeightRequest = 30;
                userEmailEntry.HeightRequest = 30;
            }
            //label click events
            var menuClicked = new TapGestureRecognizer();
            // Tapping a menu icon opens the master-detail menu.
            menuClicked.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;

            };
            var backClicked = new TapGestureRecognizer();
            // The back icon pops this page from the navigation stack.
            backClicked.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            // Each recognizer is shared by the English and the Ar icon, so whichever header is
            // visible behaves the same.
            menuIconAr.GestureRecognizers.Add(menuClicked);
            menuIconEn.GestureRecognizers.Add(menuClicked);
            backIconEn.GestureRecognizers.Add(backClicked);
            backIconAr.GestureRecognizers.Add(backClicked);

        }

        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        //method for change language 
        public void ChangeDesign()
        {
            // Only the exact string "en" selects the English title view; any other value shows the
            // Ar one.
            titleViewEn.IsVisible = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? false : true;
            // Both header labels get the same resource text with a leading space; only visibility
            // differs by language.
            headerLabelEn.Text = " " + CyveVel.Resx.AppResources.forgot_password_username;
            headerLabelAr.Text = " " + CyveVel.Resx.AppResources.forgot_password_username;
            submitForgotUserNameButton.Text = CyveVel.Resx.AppResources.Submit;
            submitForgotPasswordButton.Text = CyveVel.Resx.AppResources.Submit;
            //Lang Bases Alignment Elements
            userNameEntry.HorizontalTextAlignment = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            customerEntry.HorizontalTextAlignment = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            emailEntry.HorizontalTextAlignment = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            userEmailEntry.HorizontalTextAlignment = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            forgotPasswordLabel.HorizontalTextAlignment = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            forgotUserNameLabel.HorizontalTextAlignment = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            submitForgotUserNameButton.HorizontalOptions = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            submitForgotPasswordButton.HorizontalOptions = CyveVel.Helpers.ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            // Texts are reread from AppResources on each call, so a later ChangeLanguage picks up
            // the current resource strings.
            forgotUserNameLabel.Text= " " + CyveVel.Resx.AppResources.forgot_username;
            forgotPasswordLabel.Text= " " + CyveVel.Resx.AppResources.forgot_password;
            userNameEntry.Placeholder= CyveVel.Resx.AppResources.Username;
            emailEntry.Placeholder= CyveVel.Resx.AppResources.email_id;
            customerEntry.Placeholder= CyveVel.Resx.AppResources.customer_id;
            userEmailEntry.Placeholder= CyveVel.Resx.AppResources.email_id;
        }
        //OnAppearing override method for back button and current page assigning
        protected override void OnAppearing()
        {
            //Assigning current page and object
            CyveVel.Helpers.ClsCommon.CurrentPage = "ForgotPasswordPage";
            // The page name and instance replace whatever page was stored before in these shared
            // ClsCommon fields.
            CyveVel.Helpers.ClsCommon.CurrentObject = this;

        }

        //Button click event
         protected async void SubmitForgotPassword(object sender, System.EventArgs e)
        {
            // The entry texts are passed as they are, null if an entry was never edited.
            await App.Locator.ForgetPasswordPage.ForgotPasswordCommand(userNameEntry.Text, emailEntry.Text);
        }
        //Button click event
        protected async void SubmitForgotUserName(object sender, System.EventArgs e)
        {
            // Username recovery sends the customer id and the second email entry, not the fields
            // of the password form.
            await App.Locator.ForgetPasswordPage.ForgotUsernameCommand(customerEntry.Text, userEmailEntry.Text);
        }
    }
}
