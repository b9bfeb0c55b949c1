/*
 * Drives a three-step gas request form. A search fills the person and account, a submit sends the
 * request with the picked date, and an SMS code confirms it before the page closes. The three
 * fields carry each step's result to the next handler, so SearchPerson, SubmitRequest and
 * PopupSubmitClicked must run in that order. Every call goes through the view model at
 * App.Locator.GasConnectionScreen, which is also the binding context. ChangeDesign sets all
 * localized text and text direction, and ChangeLanguage runs it again.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GasConversionRequestPage : ContentPage
    {
        // Kept from the steps: the person and account found, and the request that the SMS code
        // confirms.
        string personId;
        string accountId;
        /// <summary>
        /// Stays null until SubmitRequest gets a request back; PopupSubmitClicked sends whatever it
        /// holds.
        /// </summary>
        string requestId;

        /// <summary>
        /// Requests a gas conversion: the person by account number and Emirates ID, the request
        /// with its connection date, then the SMS code. The steps are GasConnectionViewModel's,
        /// whose IsLoading drives the busy overlay.
        /// </summary>
        public GasConversionRequestPage()
        {
            // Must run first, because ChangeDesign and the sizing below use the named controls it
            // creates.
            InitializeComponent();
            ChangeDesign();
            BindingContext = App.Locator.GasConnectionScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // The title's width is half the screen less 25, with a height of 15; for example, a
            // screen 360 wide gives 155.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));

            // One recognizer serves both menu icons and one serves both back icons, so taps act
            // the same in either language.
            var menuClicked = new TapGestureRecognizer();
            menuClicked.Tapped += (s, e) =>
            {
                // Opens the app's master-detail menu over this page.
                App.myMatserDetailPage.IsPresented = true;
            };
            var backClicked = new TapGestureRecognizer();
            backClicked.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuClicked);
            menuIconEn.GestureRecognizers.Add(menuClicked);
            backIconEn.GestureRecognizers.Add(backClicked);
            backIconAr.GestureRecognizers.Add(backClicked);
        }

        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        public void ChangeDesign()
        {
            // Exactly one title view shows, and the English one shows only when the language is
            // "en".
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = " " + AppResources.gas_connection_request;
            headerLabelAr.Text = " " + AppResources.gas_connection_request;
            accountNumberEntry.Placeholder = AppResources.enter_account_number_here;
            emiratesIdEntry.Placeholder = AppResources.identity_number;
            searchButton.Text = AppResources.search;
            nameLabel.Text = AppResources.customer_name + " :";
            connectionDateLabel.Text = AppResources.Date + " :";
            submitButton.Text = AppResources.Submit;
            mobileVerificationLabel.Text = AppResources.mobile_verification;
            smsEntry.Placeholder = AppResources.enter_sms_code;
            popupCancelButton.Text = AppResources.Cancel;
            popupSubmitButton.Text = AppResources.Submit;
            // Any language other than "en" reads from the right.
            accountNumberEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            emiratesIdEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            connectionDateLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileVerificationLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            smsEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
        }

        protected override void OnAppearing()
        {
            // Records this page and its name in ClsCommon each time it shows, so code reading
            // those values finds this page.
            ClsCommon.CurrentPage = "GasConversionRequestPage";
            ClsCommon.CurrentObject = this;
        }

        /// <summary>
        /// Shows the first matching person and opens the request part of the form.
        /// </summary>
        protected async void SearchPerson(object sender, EventArgs e)
        {
            // Both entry texts go as typed with no check here, and a null result leaves the form
            // unchanged.
            var persons = await App.Locator.GasConnectionScreen.GetPersonByEmiratesIdAndAccount(accountNumberEntry.Text, emiratesIdEntry.Text);
            if (persons != null)
            {
                // Only the first match is used; any further matches are ignored.
                personId = persons[0].PER_ID;
                accountId = persons[0].ACCT_ID;
                nameValueLabel.Text = persons[0].ENTITY_NAME;
                // The request part stays hidden until a search succeeds, so a submit normally has
                // personId and accountId set.
                requestLayout.IsVisible = true;
            }
        }

        /// <summary>
        /// The date goes as yyyy-MM-dd; a created request opens the SMS code popup.
        /// </summary>
        protected async void SubmitRequest(object sender, EventArgs e)
        {
            // InvariantCulture keeps the four-digit year and two-digit month and day fixed
            // whatever the device culture; the Emirates ID entry is sent again with the request.
            var request = await App.Locator.GasConnectionScreen.GasConnectionRequest(personId, accountId, connectionDatePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), emiratesIdEntry.Text);
            if (request != null)
            {
                requestId = request.RequestId;
                // Both layers show together here and PopupCancelClicked hides both together.
                layerLayout.IsVisible = true;
                smsLayout.IsVisible = true;
            }
        }

        protected void PopupCancelClicked(object sender, EventArgs e)
        {
            layerLayout.IsVisible = false;
            smsLayout.IsVisible = false;
        }

        /// <summary>
        /// Only a confirmed code closes the popup and leaves the page.
        /// </summary>
        protected async void PopupSubmitClicked(object sender, EventArgs e)
        {
            // A false result leaves the popup open so the code can be typed again.
            if (await App.Locator.GasConnectionScreen.SmsCodeVerification(requestId, smsEntry.Text))
            {
                // Passing nulls is harmless because the handler uses neither argument; it only
                // hides the popup.
                PopupCancelClicked(null, null);
                // Returns to the page that pushed this one.
                await Navigation.PopAsync();
            }
        }
    }
}
