/*
 * Builds a bilingual profile dashboard page. It shows English and Arabic copies of the header,
 * profile panel and bill-history tile, and one set of bill, carbon-footprint and payment tiles.
 * The constructor sizes every element from App.screenWidth and App.screenHeight, with overrides
 * for tablets and for iOS screens at least 812 tall. It then attaches tap handlers that either
 * push a page or call a command on the shared App.Locator.MyProfilePage view model, which is also
 * the binding context. ChangeDesign swaps layouts and texts to match ClsCommon.Language, and
 * ChangeLanguage reruns it while a person is logged in or returns to the root otherwise.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using CyveVel.Helpers;
using CyveVel.Resx;
using Xamarin.Essentials;

namespace CyveVel
{
    public partial class MyPofilePage : ContentPage
    {

        /// <summary>
        /// Starts true and is set true again when the edit-profile row is tapped; nothing in this
        /// file reads it.
        /// </summary>
        bool IsModified = true;
        /// <summary>
        /// Copy of the constructor argument; the constructor itself tests the argument, not this
        /// field.
        /// </summary>
        int Isindicate;
        // This month's bill split, loaded in OnAppearing; null until it has loaded.
        AccountEntity billDetails;

        /// <summary>
        /// An indicate of 0 hides both back icons, so the page can only be left through the menu or
        /// logout icons; any other value keeps the back icons, which pop to the root page.
        /// </summary>
        public MyPofilePage(int indicate)
        {
            InitializeComponent();
            // Must follow InitializeComponent because ChangeDesign writes to the named XAML
            // elements it creates.
            ChangeDesign();
            Isindicate = indicate;
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            BindingContext = App.Locator.MyProfilePage;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            titleViewAr.WidthRequest = App.screenWidth;

            // Places the title label with a 15-unit-high box half the screen wide minus 25, for
            // example 155 wide on a 360-wide screen; tablets replace this box further down.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.30, 0.78, (App.screenWidth / 2) - 25, 15));


            // Spinner frame is a quarter of the width and 20 less tall, for example 90 by 70 on a
            // 360-wide screen, and a fifth on tablets.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;

            // Circle area height mixes both screen sides, for example 640 / 4 + 360 / 3.7 ≈ 160 +
            // 97.3 = 257.3 on a 360 by 640 screen.
            CircleLayout.HeightRequest = App.screenHeight / 4 + (App.screenWidth / 3.7);


            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;

                headerWhiteBackground.HeightRequest = 70;

                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.10, 0.78, (App.screenWidth / 3), 20));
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
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;
            }


            myProfileViewAr.WidthRequest = (App.screenWidth / 2) + 50;
            myProfileViewAr.HeightRequest = App.screenWidth / 2;

            // Both language copies of the profile panel get the same box, half the width plus 50
            // and a third of the height, for example 230 by 240 on a 360 by 720 screen.
            myProfileViewEn.WidthRequest = (App.screenWidth / 2) + 50;
            myProfileViewEn.HeightRequest = App.screenHeight / 3;

            myProfileViewAr.WidthRequest = (App.screenWidth / 2) + 50;
            myProfileViewAr.HeightRequest = App.screenHeight / 3;

            totalAmountPaybillLayout.HeightRequest = App.screenHeight / 3;

            // On iOS screens 812 or more tall, the top spacer grows to 35 and turns white, and the
            // circle, profile panel and bill tiles shrink. For example, at 375 by 812 the circle
            // drops from 812 / 4 + 375 / 3.7 ≈ 304.4 to 812 / 4.7 + 101.4 ≈ 274.1.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                    CircleLayout.HeightRequest = App.screenHeight / 4.7 + (App.screenWidth / 3.7);
                    myProfileViewAr.HeightRequest = App.screenHeight / 3.5;
                    myProfileViewEn.HeightRequest = App.screenHeight / 3.5;
                    totalAmountPaybillLayout.HeightRequest = App.screenHeight / 3.5;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
            }


            // The two bill tiles split the third-of-height column beside the profile panel. At 360
            // by 720 both are 130 wide; the total tile is 240 / 2 − 10 = 110 tall and the pay tile
            // 95.
            totalAmountLayout.WidthRequest = (App.screenWidth / 2) - 50;
            totalAmountLayout.HeightRequest = App.screenHeight / 3 / 2 - 10;


            payBillLayout.WidthRequest = (App.screenWidth / 2) - 50;
            payBillLayout.HeightRequest = App.screenHeight / 3 / 2 - 25;

            carbonFootprintLayout.HeightRequest = App.screenWidth / 3;
            carbonFootprintLayout.WidthRequest = App.screenWidth;

            billAndPaymentHistoryLayout.HeightRequest = App.screenWidth / 3;
            billAndPaymentHistoryLayout.WidthRequest = App.screenWidth;

            // Each of the six profile rows (header, name, email, mobile, edit profile, change
            // password) gets a sixth of the panel's third of the screen, for example 720 / 3 / 6 =
            // 40, so together they fill the 240-high panel.
            profileHeaderLayout.HeightRequest = App.screenHeight / 3 / 6;
            profileHeaderLayoutAr.HeightRequest = App.screenHeight / 3 / 6;

            nameLayout.HeightRequest = App.screenHeight / 3 / 6;
            nameLayoutAr.HeightRequest = App.screenHeight / 3 / 6;

            emailLayout.HeightRequest = App.screenHeight / 3 / 6;
            emailLayoutAr.HeightRequest = App.screenHeight / 3 / 6;

            mobileLayout.HeightRequest = App.screenHeight / 3 / 6;
            mobileLayoutAr.HeightRequest = App.screenHeight / 3 / 6;

            editProfileLayout.HeightRequest = App.screenHeight / 3 / 6;
            editProfileLayoutAr.HeightRequest = App.screenHeight / 3 / 6;

            changePasswordLayout.HeightRequest = App.screenHeight / 3 / 6;
            changePasswordLayoutAr.HeightRequest = App.screenHeight / 3 / 6;

            // Icon sizes come from a third of the width, split into quarters or thirds, for
            // example 30 or 40 on a 360-wide screen.
            payBillImage.HeightRequest = App.screenWidth / 3 / 4;
            payBillImage.WidthRequest = App.screenWidth / 3 / 4;

            totalAmountImage.WidthRequest = App.screenWidth / 3 / 3;
            totalAmountImage.HeightRequest = App.screenWidth / 3 / 3;

            profileIconEn.WidthRequest = App.screenWidth / 3 / 4;
            profileIconEn.HeightRequest = App.screenWidth / 3 / 4;

            profileIconAr.WidthRequest = App.screenWidth / 3 / 4;
            profileIconAr.HeightRequest = App.screenWidth / 3 / 4;

            sustainabilityIcon.HeightRequest = App.screenWidth / 3 / 3;
            sustainabilityIcon.WidthRequest = App.screenWidth / 3 / 3;


            // With PositionProportional, the first two values are fractions of the free space in
            // the circle area and the size is in device units. So gas sits near the top left, area
            // at the bottom left, water at the top right, electricity at the bottom right, and the
            // amount bubble near the center.
            AbsoluteLayout.SetLayoutFlags(gasLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(gasLayout, new Rectangle(0.2, 0.19, App.screenWidth / 5.5, App.screenWidth / 5.5));

            AbsoluteLayout.SetLayoutFlags(areaLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(areaLayout, new Rectangle(0.23, 0.90, App.screenWidth / 5, App.screenWidth / 5));

            AbsoluteLayout.SetLayoutFlags(waterLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(waterLayout, new Rectangle(0.74, 0.06, App.screenWidth / 4, App.screenWidth / 4));

            AbsoluteLayout.SetLayoutFlags(electricityLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(electricityLayout, new Rectangle(0.8, 0.97, App.screenWidth / 3.4, App.screenWidth / 3.4));

            AbsoluteLayout.SetLayoutFlags(amountLayout, AbsoluteLayoutFlags.PositionProportional);
            // On a 360-wide screen the center bubble is 360 / 2.6 ≈ 138.5 square, the largest of
            // the five; the electricity bubble is 360 / 3.4 ≈ 105.9.
            AbsoluteLayout.SetLayoutBounds(amountLayout, new Rectangle(0.45, 0.50, App.screenWidth / 2.6, App.screenWidth / 2.6));


            // Each recognizer is added to both the English and Arabic copy of a row. ChangeDesign
            // keeps only one copy visible, so a tap comes from whichever language is showing.
            TapGestureRecognizer profieTgr = new TapGestureRecognizer();
            profieTgr.Tapped += async (s, e) =>
            {
                // The spinner is shown before the push and is not hidden by this handler.
                ActivityView.IsVisible = true;
                IsModified = true;
                await Navigation.PushAsync(new EditProfilePage());
            };

            editProfileLayout.GestureRecognizers.Add(profieTgr);
            editProfileLayoutAr.GestureRecognizers.Add(profieTgr);

            TapGestureRecognizer changePasswordTgr = new TapGestureRecognizer();
            changePasswordTgr.Tapped += async (s, e) =>
            {
                ActivityView.IsVisible = true;
                // Users who logged in through UAE Pass get an alert instead of the password page,
                // and the spinner is hidden again because nothing is pushed.
                if (ClsCommon.IsLoginWithUaepass)
                {
                    await DisplayAlert("Sorry..!", "This option not available for the UAE Pass login users", "Ok");
                    ActivityView.IsVisible = false;
                }
                else
                {
                    await Navigation.PushAsync(new ChangePasswordPage());
                }
            };

            changePasswordLayout.GestureRecognizers.Add(changePasswordTgr);
            changePasswordLayoutAr.GestureRecognizers.Add(changePasswordTgr);

            //Bill details

            TapGestureRecognizer paybillTgr = new TapGestureRecognizer();
            // The bill, account, history, carbon-footprint and payment tiles do not navigate here;
            // they show the spinner and leave the work to the matching view-model method.
            paybillTgr.Tapped += (s, e) =>
            {
                ActivityView.IsVisible = true;
                App.Locator.MyProfilePage.ExecutPayBillPageCommand();
            };

            payBillLayout.GestureRecognizers.Add(paybillTgr);

            TapGestureRecognizer totalBillTgr = new TapGestureRecognizer();
            totalBillTgr.Tapped += (s, e) =>
            {
                ActivityView.IsVisible = true;
                App.Locator.MyProfilePage.ExecutAccountsViewPageCommand();
            };

            totalAmountLayout.GestureRecognizers.Add(totalBillTgr);


            TapGestureRecognizer billHistoryTgr = new TapGestureRecognizer();
            billHistoryTgr.Tapped += (s, e) =>
            {
                ActivityView.IsVisible = true;
                App.Locator.MyProfilePage.ExecutBillHistoryPageCommand();
            };

            // Bill history has separate English and Arabic views, while the payment-history view
            // and the bill tiles exist only once.
            billHistoryViewEn.GestureRecognizers.Add(billHistoryTgr);
            billHistoryViewAr.GestureRecognizers.Add(billHistoryTgr);


            TapGestureRecognizer carbonfootprintTgr = new TapGestureRecognizer();
            carbonfootprintTgr.Tapped += (s, e) =>
            {
                ActivityView.IsVisible = true;
                App.Locator.MyProfilePage.CarbonfootprintPageCommand();
            };

            carbonFootprintLayout.GestureRecognizers.Add(carbonfootprintTgr);

            TapGestureRecognizer paymentHistoryTgr = new TapGestureRecognizer();
            paymentHistoryTgr.Tapped += (s, e) =>
            {
                ActivityView.IsVisible = true;

                App.Locator.MyProfilePage.ExecutPaymentHistoryPageCommand();
            };

            paymentHistoryView.GestureRecognizers.Add(paymentHistoryTgr);


            TapGestureRecognizer menuTgr = new TapGestureRecognizer();
            menuTgr.Tapped += (s, e) =>
            {
                // Sets IsPresented on App.myMatserDetailPage, the page that owns the side menu, to
                // show it.
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer backTgr = new TapGestureRecognizer();
            backTgr.Tapped += async (s, e) =>
            {
                // The back icon goes straight to the root page rather than one step back.
                await Navigation.PopToRootAsync();
            };

            TapGestureRecognizer logoutTkr = new TapGestureRecognizer();
            logoutTkr.Tapped += async (s, e) =>
            {
                // Logout happens only if the user answers Yes. It clears the person id in both
                // Settings and ClsCommon, switches the shared login label back to the login text,
                // resets isReportPage to "0", and then returns to the root.
                if (await DisplayAlert(AppResources.do_you_want_logout, " ", AppResources.Yes, AppResources.No))
                {
                    Settings.PersonId = null;
                    ClsCommon.PersonId = null;
                    ClsCommon.loginLabel.Text = AppResources.Login;
                    ClsCommon.isReportPage = "0";
                    await Navigation.PopToRootAsync();
                }
            };

            menuIconAr.GestureRecognizers.Add(menuTgr);
            menuIconEn.GestureRecognizers.Add(menuTgr);

            backIconEn.GestureRecognizers.Add(backTgr);
            backIconAr.GestureRecognizers.Add(backTgr);

            logoutIconEn.GestureRecognizers.Add(logoutTkr);
            logoutIconAr.GestureRecognizers.Add(logoutTkr);

            // Tablets get larger named font sizes. Value labels are one step smaller than their
            // captions, except the area pair, which is set the other way round.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                sustainabilityLable.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                profileInformationLabel_En.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                profileInformationLabel_Ar.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                nameLabel_En.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                nameLabel_Ar.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                personNameValueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                personNameValueLabelAr.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                emailLable_En.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                emailLable_Ar.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                emailValueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                emailValueLabelAr.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                mobileLabel_En.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                mobileLabel_Ar.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                mobileValueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                mobileValueLabelAr.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                editProfileLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                editProfileLabelAr.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                changePasswordLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                changePasswordLabelAr.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                totalAmountLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                totalAmountValueLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                payBillLable.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                billHistoryLabelEn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                billHistoryLabelAr.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                paymentHistoryLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));

                // Tablet tiles for carbon footprint and history drop from a third to a quarter of
                // the width in height, for example 256 instead of about 341 on a 1024-wide tablet.
                carbonFootprintLayout.HeightRequest = App.screenWidth / 4;
                billAndPaymentHistoryLayout.HeightRequest = App.screenWidth / 4;

                billLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                billValueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

                areaValueLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                areaLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

                waterBillValueLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                waterBillLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

                gasBillValueLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                gasBillLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

                electricityValueLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                electricityLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }

        }


        //Change Language of MyProfile
        public void ChangeLanguage()
        {
            // A non-empty ClsCommon.PersonId means someone is still logged in, so the page is
            // redrawn in the new language instead of being left.
            if (!string.IsNullOrEmpty(ClsCommon.PersonId))
            {
                ChangeDesign();

                // billDetails stays null until the bill split loads, so bill amounts are rewritten
                // only once there is data to show.
                if (billDetails != null)
                {
                    AddBillAmount();
                }
            }
            else
            {
                // With no logged-in person, the page is not redrawn and the stack returns to its
                // root; the returned task is not awaited.
                Navigation.PopToRootAsync();
            }

        }

        /// <summary>
        /// Uses only named elements and AppResources strings, so it can run from the constructor as
        /// well as on a language change. ClsCommon.Language must not be null, because Equals is
        /// called on it, and any value other than "en" selects the Arabic layout.
        /// </summary>
        public void ChangeDesign()
        {
            // Each English/Arabic pair gets opposite visibility, so exactly one copy of the title
            // bar, profile panel and bill-history tile is shown.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            // The header gets a leading space in both languages.
            headerLabelEn.Text = " " + AppResources.Profile;
            headerLabelAr.Text = " " + AppResources.Profile;

            myProfileViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            myProfileViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;


            // For the carbon-footprint tile, English puts the text at the start and the icon at
            // the end, and Arabic mirrors both the layout options and the text alignment.
            sustainabilityIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            sustainabilityLable.Text = AppResources.calculate_your_Carbon_Footprint;
            sustainabilityLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            sustainabilityLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;




            billHistoryViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            billHistoryViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            // The shared bill tiles have no Arabic copy, so they are mirrored only by swapping
            // HorizontalOptions between StartAndExpand and EndAndExpand.
            totalAmountImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            totalAmountLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            totalAmountValueLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;

            payBillImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            payBillLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;


            // Both copies of each label get the same AppResources value, which the resource
            // manager resolves for the current UI culture; the name, email and mobile captions
            // also get a trailing " :".
            profileInformationLabel_Ar.Text = AppResources.profile_information;

            profileInformationLabel_En.Text = AppResources.profile_information;

            nameLabel_Ar.Text = AppResources.name + " :";

            nameLabel_En.Text = AppResources.name + " :";

            emailLable_Ar.Text = AppResources.email_address + " :";

            emailLable_En.Text = AppResources.email_address + " :";

            mobileLabel_Ar.Text = AppResources.mobile_number + " :";

            mobileLabel_En.Text = AppResources.mobile_number + " :";

            editProfileLabel.Text = AppResources.edit_profile;

            editProfileLabelAr.Text = AppResources.edit_profile;

            changePasswordLabel.Text = AppResources.change_password;

            changePasswordLabelAr.Text = AppResources.change_password;

            // The total, pay-bill and payment-history captions exist once and are only re-texted
            // here, with no alignment change.
            totalAmountLabel.Text = AppResources.total_amount_due;

            payBillLable.Text = AppResources.pay_bills;

            billHistoryLabelEn.Text = AppResources.bill_history;

            billHistoryLabelAr.Text = AppResources.bill_history;

            paymentHistoryLabel.Text = AppResources.payment_history;

        }

    }
}
