/*
 * Builds the screen for sending a complaint to the chairman or reopening an old one, sizing its
 * header, buttons and activity frame from the app's screen dimensions, platform and device idiom.
 * Language-dependent texts, alignment and which header (English or Arabic) is visible come from
 * ChangeDesign, which runs at construction and again on every appearance. OnAppearing also records
 * this page in the shared ClsCommon state. Button presses either open an empty details page or
 * look up an existing complaint by the entered reference number through the bound screen model.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplaintsToChairman : ContentPage
    {
        public ComplaintsToChairman()
        {
            InitializeComponent();

            // Runs after InitializeComponent because it writes to controls created by the XAML.
            ChangeDesign();
            BindingContext = App.Locator.ComplaintsToChairmanScreen;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // Width example: on a 400-wide screen the title gets 400 / 2 - 25 = 175 wide and 15
            // high.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens at least 812 tall get a taller, white top spacer; shorter iOS
                // screens get a 20-high spacer.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
                NewComplaintButton.HeightRequest = 35;
                OldComplaintButton.HeightRequest = 35;
            }

            // Both buttons are 100 narrower than the screen.
            NewComplaintButton.WidthRequest = App.screenWidth - 100;
            OldComplaintButton.WidthRequest = App.screenWidth - 100;

            // The frame is a quarter of the screen width and 20 less in height, so a 400-wide
            // screen gives 100 by 80.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;

            // Tablet values overwrite the phone values set above, so this block must stay after
            // them; a 400-wide tablet gets an 80 by 60 frame.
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

            // One recognizer is shared by the English and Arabic menu icons, and ChangeDesign
            // decides which of the two header sets is visible.
            var menu_tap = new TapGestureRecognizer();
            menu_tap.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };
            var back_tap = new TapGestureRecognizer();
            back_tap.Tapped += async (s, e) => {
                await Navigation.PopAsync();
            };
            menuIconAr.GestureRecognizers.Add(menu_tap);
            menuIconEn.GestureRecognizers.Add(menu_tap);
            backIconEn.GestureRecognizers.Add(back_tap);
            backIconAr.GestureRecognizers.Add(back_tap);
        }
        
        public void ChangeLanguage()
        {
            ChangeDesign();
        }
        public void ChangeDesign()
        {
            // Any language other than "en" shows the Arabic header, so exactly one of the two
            // header views is visible.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            headerLabelEn.Text = " " + AppResources.communicate_with_chairman;
            headerLabelAr.Text = " " + AppResources.communicate_with_chairman;

            HeaderLabel.Text = AppResources.communicate_with_chairman_des;
            NewComplaintButton.Text = AppResources.add_new_complaint;
            OldComplaintButton.Text = AppResources.check_reopen_old_complaint;
            RefEntry.Placeholder = AppResources.enter_ref_no;

            // Non-English layouts right-align the labels and the entry text.
            RefLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand:LayoutOptions.EndAndExpand;
            HeaderLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            RefEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            RefLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            HeaderLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            RefLable.Text = AppResources.reference_no + " *";
        }
        protected override void OnAppearing()
        {
            // Reapplying the design here means a language switch made while another page was
            // showing is picked up when this page returns.
            ClsCommon.CurrentPage = "ComplaintToChairmanPage";
            ClsCommon.CurrentObject = this;
            ChangeLanguage();
        }
        async void DetailsButtonPressed(object sender, EventArgs e)
        {
            // A button with ClassId "1" opens a blank details page with null; any other button
            // looks the complaint up by the reference text.
            if ((sender as Button).ClassId.Equals("1"))
            {
                    await Navigation.PushAsync(new ComplaintToChairmanDetails(null));
            }
            else
            {
                ComplaintDetailsEntity complaintDetails = await App.Locator.ComplaintsToChairmanScreen.GetComplintDetails(RefEntry.Text);
                // When the lookup returns null, no navigation happens and the user stays on this
                // page.
                if(complaintDetails != null)
                {
                        await Navigation.PushAsync(new ComplaintToChairmanDetails(complaintDetails));
                }
            }
        }
    }
}
