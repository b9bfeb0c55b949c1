/*
 * Builds a Xamarin.Forms page with two actions: open the fault reporting form, or view past fault
 * reports, which requires a stored person id and otherwise asks the user to log in first. The
 * constructor sizes the header, activity frame and buttons from the shared screen width, with
 * larger values on tablets and extra top spacing on iOS, and then wires the button and icon
 * handlers. ChangeDesign picks the English or Arabic header from ClsCommon.Language and sets the
 * localized texts. OnAppearing reruns ChangeDesign through ChangeLanguage, records this page in
 * ClsCommon and hides the activity overlay that the history button shows before it navigates.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyveVel.Resx;
using Xamarin.Essentials;
using CyveVel.CustomControls;
using CyveVel.Helpers;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaultReportView : ContentPage
    {
        /// <summary>
        /// Keeps the constructor's indicate value so OnBackButtonPressed can tell whether the
        /// hardware back press should be swallowed (0) or handled normally.
        /// </summary>
        int Isindicate;

        public FaultReportView(int indicate)
        {
			NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Isindicate = indicate;
            // With indicate 0 both back icons are hidden, so this page cannot be left by a back
            // icon, and OnBackButtonPressed also blocks the hardware back button.
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            // Only the size depends on the screen: on a 400-unit-wide screen the title is (400 /
            // 2) - 25 = 175 wide and 15 high.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, (App.screenWidth / 2) - 25, 15));
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // The frame keeps a width-minus-20 shape: on a 400-wide screen it is 100 by 80, and on
            // tablets it is 80 by 60.
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;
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
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;
            }
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens 812 or more units tall get a 35-high white spacer; shorter ones get
                // 20 with the background left unchanged.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
                reportButton.HeightRequest = 35;
                historyButton.HeightRequest = 35;
            }

            reportButton.WidthRequest = App.screenWidth - 100;
            historyButton.WidthRequest = App.screenWidth - 100;

            reportButton.Clicked += ((s, e) =>
            {
                Navigation.PushAsync(new FaultReportingFormPage());
            });

            historyButton.Clicked += (async (s, e) =>
            {
                // An empty or null person id counts as not logged in, and the history page is not
                // opened.
                if (string.IsNullOrEmpty(Settings.PersonId))
                {
                    bool answer = await DisplayAlert(AppResources.do_you_want_login, AppResources.this_option_only_applicable_for_login_user, AppResources.Yes, AppResources.No);

                    if (answer == true)
                    {
                        // The shared flag is set and the activity overlay is shown before the
                        // login page is pushed; OnAppearing hides the overlay again when this page
                        // returns.
                        ClsCommon.isReportPage = "2";
                        ActivityView.IsVisible = true;
                        await Navigation.PushAsync(new LoginPage(1));
                    }
                }
                else
                {
                    ActivityView.IsVisible = true;
                    await Navigation.PushAsync(new FaultReportHistoryPage());
                }
            });

            ChangeDesign();

            // One recognizer is shared by both menu icons; a tap opens the app's master-detail
            // menu.
            var MenuIconGesture = new TapGestureRecognizer();
            MenuIconGesture.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };

            var back = new TapGestureRecognizer();
            back.Tapped += async (s, e) =>
            {
                // Pops the whole stack back to the root page, not just one level.
                await Navigation.PopToRootAsync();
            };

            menuIconAr.GestureRecognizers.Add(MenuIconGesture);
            menuIconEn.GestureRecognizers.Add(MenuIconGesture);
            backIconEn.GestureRecognizers.Add(back);
            backIconAr.GestureRecognizers.Add(back);
        }

        public void ChangeDesign()
        {
            // Any language value other than "en" shows the Arabic header and hides the English
            // one.
            titleViewEn.IsVisible = (ClsCommon.Language.Equals("en")) ? true : false;
            titleViewAr.IsVisible = (ClsCommon.Language.Equals("en")) ? false : true;

            headerLabelEn.Text = " " + AppResources.fault_reporting;
            headerLabelAr.Text = " " + AppResources.fault_reporting;
            reportButton.Text = AppResources.fault_reporting;
            historyButton.Text = AppResources.view_fault_report_history;
        }

        protected override void OnAppearing()
        {
            ClsCommon.CurrentPage = "FaultReportMainPage";
            ClsCommon.CurrentObject = this;
            ChangeLanguage();
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
        }

        public void ChangeLanguage()
        {
            ChangeDesign();
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page stays open; false lets
            // the default navigation pop run.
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
