/*
 * Shows the carbon footprint of one of the user's accounts on a Xamarin.Forms page with English
 * and Arabic header and alignment variants. The constructor sizes the views from App.screenWidth
 * and App.screenHeight and wires the tap gestures. On its first appearance the page fetches the
 * account list and loads the figure for the first account. A tap on the dropdown opens an action
 * sheet, and the chosen account is stored in accountNumber before the figure is reloaded through
 * LoadCarbonFootprint. ChangeDesign reapplies text and alignment from ClsCommon.Language and reads
 * the shared accountNumber and footprintValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CyveVel.Helpers;
using CyveVel.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarbonFootprint : ContentPage
    {
        /// <summary>
        /// Null or empty until an account is picked, and ChangeDesign shows placeholder text in
        /// that state.
        /// </summary>
        private string accountNumber;
        /// <summary>
        /// Holds the quote-stripped service reply, including a reply that did not parse as a
        /// number.
        /// </summary>
        private string footprintValue;
        /// <summary>
        /// Account objects from BillHistoryScreen, shown in the action sheet by their ToString
        /// text.
        /// </summary>
        private Array accountList;
        public List<GraphEntity> GraphData { get; set; }
        private bool isFirstAppearance = true;

        public CarbonFootprint()
        {
            // ChangeDesign touches named XAML views, so it must run after InitializeComponent;
            // accountNumber is still null here, so the placeholders are shown.
            InitializeComponent();
            ChangeDesign();
            // Only iOS changes the spacer: a screen height of 812 or more gives a 35-unit white
            // spacer and a smaller one gives 20, while other platforms keep the XAML value.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else {
                    spaceLayout.HeightRequest = 20;
                }
            }
            BindingContext = App.Locator.BillHistoryScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            sustainabilityView.WidthRequest = App.screenWidth;
            // For example, a screenWidth of 360 gives a 180-high sustainability view, a 40 by 40
            // icon and a 90 by 70 activity frame.
            sustainabilityView.HeightRequest = App.screenWidth / 2;
            sustainabilityIcon.HeightRequest = App.screenWidth / 3 / 3;
            sustainabilityIcon.WidthRequest = App.screenWidth / 3 / 3;
            mainLayout.HeightRequest =  App.screenHeight;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // Layout bounds set here replace whatever bounds the XAML gave the title label.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
            titleViewAr.WidthRequest = App.screenWidth;
            sustainabilityResultLable.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            sustainabilityResultLable.WidthRequest = App.screenWidth / 2;
            ActivityFrame.WidthRequest = App.screenWidth/4;
            ActivityFrame.HeightRequest = App.screenWidth / 4- 20;

            // Tablets override the phone sizes set above, so any new phone value that should also
            // apply to tablets has to be mirrored here.
            if (Device.Idiom == TargetIdiom.Tablet) {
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

                sustainabilityResultLable.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                sustainabilityLable.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }

            // The command passes nulls because SelectAccount ignores its sender and arguments.
            dropDownLayout.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => SelectAccount(null, null)),
            });

            // One recognizer is shared by both menu icons, so the English and Arabic headers
            // behave the same.
            TapGestureRecognizer sideMenuTapGesture = new TapGestureRecognizer();
            sideMenuTapGesture.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };

            TapGestureRecognizer backButtonTapGesture = new TapGestureRecognizer();
            // Removes this page from the navigation stack and returns to the previous page.
            backButtonTapGesture.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };

            menuIconAr.GestureRecognizers.Add(sideMenuTapGesture);
            menuIconEn.GestureRecognizers.Add(sideMenuTapGesture);
            backIconEn.GestureRecognizers.Add(backButtonTapGesture);
            backIconAr.GestureRecognizers.Add(backButtonTapGesture);
        }

        protected void SelectAccount(object sender, EventArgs e)
        {
            // accountList stays null until OnAppearing has loaded it, so a tap before then does
            // nothing.
            if (accountList != null)
            {
                OpenAccounts(accountList);
            }
        }

        /// <summary>
        /// Takes the item texts as action sheet buttons, with no title, cancel or destruction
        /// button; a null or empty choice changes nothing.
        /// </summary>
        protected async void OpenAccounts(Array list)
        {
            var options = list.OfType<object>().Select(o => o.ToString()).ToArray();
            var result = await DisplayActionSheet(null, null, null, options);
            if (!string.IsNullOrEmpty(result))
            {
                accountNumber = result;
                accountNumberLabel.Text = result;
                // Not awaited, so the rest of this handler does not wait for the reply.
                LoadCarbonFootprint();         
            }
        }

        /// <summary>
        /// Shows ActivityView for the duration of the fetch and hides it again whether or not the
        /// reply parses.
        /// </summary>
        public async void LoadCarbonFootprint()
        {
            ActivityView.IsVisible = true;
            string result = await App.Locator.MyProfilePage.GetCarbonFootprint(accountNumber);
            // The service reply is stripped of double quotes so a JSON-quoted number such as
            // "\"12.5\"" can be parsed, with the invariant culture in which the service writes it;
            // a failed call (null) or a reply that is not a number leaves the figure as it was.
            footprintValue = Regex.Replace(result ?? "", @"""", "");
            double footprintTonnes;
            if (double.TryParse(footprintValue, NumberStyles.Float, CultureInfo.InvariantCulture, out footprintTonnes))
            {
                // For example, a reply of 12.345 gives "12.35" followed by the localized unit; the
                // formatting uses the current culture, so the decimal separator can differ from
                // the service's.
                sustainabilityResultLable.Text = string.Format("{0:0.00}", footprintTonnes) + " " + AppResources.tonnes;
            }
            ActivityView.IsVisible = false;
        }

        public void ChangeLanguage() {
            ChangeDesign();
        }

        /// <summary>
        /// Any language value other than "en" gets the Arabic variants, end alignment and the
        /// dropdown image for the right side.
        /// </summary>
        public void ChangeDesign() {

            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = " " + AppResources.your_carbon_footprint;
            headerLabelAr.Text = " " + AppResources.your_carbon_footprint;
            dropdownImage_En.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            dropdownImage_Ar.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            accountNumberLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;

            if (string.IsNullOrEmpty(accountNumber))
            {
                accountNumberLabel.Text = AppResources.account_number;
                // With no account chosen, the result label shows only the unit word.
                sustainabilityResultLable.Text = AppResources.tonnes;
            }
            else {
                accountNumberLabel.Text = accountNumber;
                // Shows footprintValue as the raw quote-stripped string rather than the two-decimal
                // form set after loading, so a language switch can change how the figure looks.
                sustainabilityResultLable.Text = footprintValue + " " + AppResources.tonnes;
            }
            accountNumberLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            sustainabilityIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            sustainabilityLable.Text = " ( " + AppResources.approximately_generated_by_your_electricity_consumption + " )" ;
            sustainabilityLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            sustainabilityLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            sustainabilityResultLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            sustainabilityResultLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
        }
            
        protected override async void OnAppearing()
        {
            
            // Set on every appearance, not only the first, so ClsCommon points at this page again
            // after returning to it.
            ClsCommon.CurrentPage = "CarbonFootPrintPage";
            ClsCommon.CurrentObject = this;
            // isFirstAppearance limits the account-list load and first fetch to the first appearance;
            // returning from the side menu or another page keeps the chosen account and value.
            if (isFirstAppearance)
            {
                accountList = await App.Locator.BillHistoryScreen.ExecuteAccountListCommand();
                // A null account list becomes an empty array, which skips the default selection
                // below.
                string[] options = accountList == null ? new string[0] : accountList.OfType<object>().Select(o => o.ToString()).ToArray();
                // Takes the first account as the default; an empty or failed account list leaves
                // the page without one.
                if (options.Length > 0)
                {
                    accountNumberLabel.Text = options[0];
                    accountNumber = options[0];
                    LoadCarbonFootprint();
                }
                // Cleared even when the list was empty or failed, so the load is not retried on
                // later appearances and the dropdown stays inert if accountList is null.
                isFirstAppearance = false;
            }
            // Runs only after the account list has been awaited.
            base.OnAppearing();
        }
    }
}
