/*
 * Builds a change-password screen: the constructor sizes the header, entries and activity frame
 * from App's stored screen size, the platform and the device idiom, and wires the menu and back
 * icons to tap handlers. ChangeDesign picks the English or Arabic header and sets alignment and
 * localized texts from ClsCommon.Language, and ChangeLanguage simply reruns it.
 * SubmitButtonClicked runs its checks in a fixed order, stops at the first failure with an alert,
 * and only after all pass calls ChangePassword on the MyProfilePage view model, which is also the
 * page's binding context. OnAppearing stores the page's name and instance in ClsCommon.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CyveVel.Resx;


using CyveVel.Services;
using CyveVel.Helpers;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            InitializeComponent();
            // ChangeDesign touches the named XAML controls, so it must run after
            // InitializeComponent has created them.
            ChangeDesign();

            // The binding context is the same App.Locator.MyProfilePage object whose
            // ChangePassword the submit handler awaits.
            this.BindingContext = App.Locator.MyProfilePage;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // Width is half the screen minus 25, so a 375-wide screen gives 162.5 with a height of
            // 15; tablets replace these bounds below.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.30, 0.78, App.screenWidth / 2.0 - 25, 15));

            if(Device.OS == TargetPlatform.iOS)
            {
                // Screens 812 or taller get a 35-high white spacer; shorter iOS screens get 20.
                if(App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }

                submitButton.HeightRequest = 35;
                oldPasswordEntry.HeightRequest = 30;
                newPasswordEntry.HeightRequest = 30;
                confirmPasswordEntry.HeightRequest = 30;
            }

            // The frame is a quarter of the screen width and 20 less in height, so 400 wide gives
            // 100 by 80.
            ActivityFrame.WidthRequest = App.screenWidth / 4.0;
            ActivityFrame.HeightRequest = App.screenWidth / 4.0 - 20;

            //Code to deal with different screen sizes

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // This block runs after the phone sizing, so its values win on tablets; English
                // and Arabic header controls get identical sizes, and either set may be the
                // visible one.
                absoluteLayout.HeightRequest = 80;

                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.10, 0.78, App.screenWidth / 3.0, 20));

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

                // On tablets the frame shrinks to a fifth of the width, so 800 wide gives 160 by
                // 140.
                ActivityFrame.WidthRequest = App.screenWidth / 5.0;
                ActivityFrame.HeightRequest = App.screenWidth / 5.0 - 20;
            }


            // One recognizer instance is shared by both menu icons, and one back recognizer by
            // both back icons.
            TapGestureRecognizer openMenu = new TapGestureRecognizer();
            openMenu.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer backButton = new TapGestureRecognizer();
            backButton.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };


            menuIconAr.GestureRecognizers.Add(openMenu);
            menuIconEn.GestureRecognizers.Add(openMenu);
            backIconEn.GestureRecognizers.Add(backButton);
            backIconAr.GestureRecognizers.Add(backButton);

        }

        public async void SubmitButtonClicked(object sender, System.EventArgs e)
        {
            // Checks stop at the first failure, so at most one alert appears per tap, and later
            // checks can rely on all three entries being non-empty.
            if (string.IsNullOrEmpty(oldPasswordEntry.Text))
            {
                await DisplayAlert(AppResources.old_password_field_empty, AppResources.please_enter_old_password, AppResources.OK);
                return;
            }
            if (string.IsNullOrEmpty(newPasswordEntry.Text))
            {
                await DisplayAlert(AppResources.new_password_field_empty, AppResources.please_enter_new_password, AppResources.OK);
                return;
            }
            if (string.IsNullOrEmpty(confirmPasswordEntry.Text))
            {
                await DisplayAlert(AppResources.retype_password_field_empty, AppResources.please_enter_retype_password, AppResources.OK);
                return;
            }
            // Equals here is an exact, case-sensitive string comparison, and the null checks above
            // keep Text non-null.
            if (!confirmPasswordEntry.Text.Equals(newPasswordEntry.Text))
            {
                await DisplayAlert(AppResources.error,AppResources.confirm_password_not_matched, AppResources.OK);
                return;
            }
            // The old password is checked locally against ClsCommon.LoginUserPassword before
            // anything is sent.
            if (!oldPasswordEntry.Text.Equals(ClsCommon.LoginUserPassword))
            {
                await DisplayAlert(AppResources.error, AppResources.old_password_not_matched, AppResources.OK);
                return;
            }
            // Strength rules live in ClsCommon.IsValidPassword; this check runs only after the
            // match checks pass.
            if (!ClsCommon.IsValidPassword(newPasswordEntry.Text))
            {
                await DisplayAlert("", AppResources.password_validation, AppResources.OK);
                return;
            }

            // This page neither reads the result nor clears the entries after this call.
            await App.Locator.MyProfilePage.ChangePassword(oldPasswordEntry.Text, newPasswordEntry.Text);

        }


        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        public void ChangeDesign()
        {
            // Only the exact value "en" gives the English header and start alignment; any other
            // language shows the Arabic header and end-aligned text.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            // Both header labels get the same text with a leading space, so switching language
            // needs only the visibility change above.
            headerLabelEn.Text = " " + AppResources.change_password;
            headerLabelAr.Text = " " + AppResources.change_password;

            oldPasswordLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start: TextAlignment.End;
            oldPasswordEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            newPasswordLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            newPasswordEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            reEnterPasswordLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            confirmPasswordEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            buttonLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;

            oldPasswordLabel.Text = AppResources.old_password;
            oldPasswordEntry.Placeholder = AppResources.please_enter_old_password;
            newPasswordLabel.Text = AppResources.new_password;
            newPasswordEntry.Placeholder = AppResources.please_enter_new_password;
            reEnterPasswordLabel.Text = AppResources.retype_new_password;
            confirmPasswordEntry.Placeholder = AppResources.please_enter_retype_password;
            submitButton.Text = AppResources.Submit;
        }

        protected override void OnAppearing()
        {
            // These are set every time the page appears, not only on its first display.
            ClsCommon.CurrentPage = "ChangePasswordPage";
            ClsCommon.CurrentObject = this;
        }
    }
}
