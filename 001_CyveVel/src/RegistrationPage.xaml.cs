/*
 * Runs a registration screen: the user picks an identity type, searches by identity number to fill
 * in the person's details, enters login details and accepts the terms, then registers. The
 * constructor sizes the header and popups from App.screenWidth and App.screenHeight, with changes
 * for tablets and iOS, and wires the tap gestures. OnAppearing marks the page as current in
 * ClsCommon, reloads the disclaimer and terms text and reapplies the language layout. The type
 * chosen in SelectIdentityType and the personId found by SearchIdentityInformation are kept in
 * fields, so both steps must run first; otherwise the registration and SMS calls receive null for
 * them. myGrid is disabled while each view-model call is awaited.
 */
using System;
using System.Net;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;
using CyveVel.Resx;
using CyveVel.Helpers;

namespace CyveVel
{
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// IdValue of the identity type picked in SelectIdentityType; null until a type is chosen,
        /// and it is sent with the identity search.
        /// </summary>
        string identityTypeValue;
        /// <summary>
        /// PersonID from the last search that returned a result; passed to both registration paths
        /// and to the SMS verification.
        /// </summary>
        string personId;
        /// <summary>
        /// Changed only by the popup checkbox in SelectPopupTermsAndCoditions; tapping the checkbox
        /// on the main form just opens the popup.
        /// </summary>
        bool IsSelectedTermsAndConditions;
        /// <summary>
        /// Constructor argument; 0 selects the SMS verification path in RegisterButtonClicked, and
        /// any other value registers without SMS.
        /// </summary>
        int indexvalue;

        /// <summary>
        /// The binding context is the shared view model App.Locator.RegistrationPage, which the
        /// handlers below also call directly.
        /// </summary>
        public RegistrationPage(int index)
        {
			InitializeComponent();
            indexvalue = index;
            this.BindingContext = App.Locator.RegistrationPage;
            // Sets the localized texts and the alignment before the first appearance; OnAppearing
            // runs it again after fetching the disclaimer.
            ChangeDesign();
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
			absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            AbsoluteLayout.SetLayoutBounds(titleLable,new Rectangle(0.3, 0.78, App.screenWidth/2 - 25, 15));
            // The activity frame is a quarter of the screen width and 20 shorter, so a width of
            // 400 gives 100 by 80; the tablet branch uses a fifth instead.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            // Tablets get a taller header and larger icons and title; the English and Arabic
            // header sets are both sized because ChangeDesign shows only one of them.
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
            // The SMS popup takes two thirds of the screen width, so 360 becomes 240.
            smsLayout.WidthRequest = App.screenWidth - App.screenWidth/3;
            layerLayout.HeightRequest = App.screenHeight;
            layerLayout.WidthRequest = App.screenWidth;
            // The terms popup leaves a margin of 120 vertically and 80 horizontally.
            termsAndConditionFrame.HeightRequest = App.screenHeight - 120;
            termsAndConditionFrame.WidthRequest = App.screenWidth - 80;
            if (Device.OS == TargetPlatform.iOS)
			{
				// iOS screens 812 or taller get a 35-high white spacer; shorter ones get 20.
				if (App.screenHeight >= 812)
				{
					spaceLayout.HeightRequest = 35;
					spaceLayout.BackgroundColor = Color.White;
				}
				else {
					spaceLayout.HeightRequest = 20;
				}
                popupCancelButton.HeightRequest = 35;
                popupSubmitButton.HeightRequest = 35;
                searchButton.HeightRequest = 35;
                registerButton.HeightRequest = 35;
                smsLayout.HeightRequest = 140;
                userNameEntry.HeightRequest = 30;
                passwordEntry.HeightRequest = 30;
                confirmPasswordEntry.HeightRequest = 30;
                identityNuberEntry.HeightRequest = 30;
                smsEntry.HeightRequest = 30;
            }
			// Tapping the drop-down area runs the identity-type picker with null arguments, which
			// the handler ignores.
			dropDownLayout.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>{
					SelectIdentityType(null, null);
				})
			});
            var menuTap = new TapGestureRecognizer();
            menuTap.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var backTap = new TapGestureRecognizer();
			// Back returns to the navigation root, not just one page.
			backTap.Tapped += async (s, e) =>
			{
				await Navigation.PopToRootAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuTap);
            menuIconEn.GestureRecognizers.Add(menuTap);
            backIconEn.GestureRecognizers.Add(backTap);
            backIconAr.GestureRecognizers.Add(backTap);
            // The checkbox images on the main form open the terms popup instead of toggling
            // acceptance.
            var termsTap = new TapGestureRecognizer();
            termsTap.Tapped += (s, e) =>
            {
                SelectTermsAndCoditions(null, null);
            };
            var popupTermsTap = new TapGestureRecognizer();
            popupTermsTap.Tapped += (s, e) =>
            {
                SelectPopupTermsAndCoditions(null, null);
            };
            checkBoxImg_En.GestureRecognizers.Add(termsTap);
            checkBoxImg_Ar.GestureRecognizers.Add(termsTap);
            popupCheckBoxImg_Ar.GestureRecognizers.Add(popupTermsTap);
            popupCheckBoxImg_En.GestureRecognizers.Add(popupTermsTap);
            // The popup close button reuses the cancel handler, which hides every overlay.
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += (s, e) =>
            {
                PopupCancelClicked(null, null);
            };
            popupcloseButton.GestureRecognizers.Add(closeTap);
        }
        /// <summary>
        /// If the view model rejects the user name, the entry is cleared; a valid name stays as
        /// typed.
        /// </summary>
        public async void UserNameValidation(object sender, EventArgs e)
        {
            if (!await App.Locator.RegistrationPage.UserNameValidation(userNameEntry.Text))
            {
                userNameEntry.Text = "";
            }
        }
        /// <summary>
        /// The grid is disabled while the disclaimer and terms are fetched in the current language.
        /// Only the terms text is HTML-decoded, so "&amp;amp;" in it shows as "&amp;".
        /// </summary>
        public async void ChangeLanguage()
        {
            myGrid.IsEnabled = false;
            disclaimerValueLable.Text = await App.Locator.RegistrationPage.GetDisclaimer();
            var termsandCondStr = await App.Locator.RegistrationPage.GetTermsAndConditions();
            termsConditionValueLabel.Text = System.Net.WebUtility.HtmlDecode(termsandCondStr);
            myGrid.IsEnabled = true;
            ChangeDesign();
        }
        /// <summary>
        /// ChangeLanguage is async void, so the page appears before the texts arrive and they fill
        /// in when the calls complete.
        /// </summary>
        protected override void OnAppearing()
        {
            ClsCommon.CurrentPage = "RegisterPage";
            ClsCommon.CurrentObject = this;
            ChangeLanguage();
        }
        /// <summary>
        /// Each language check compares against "en"; any other value shows the Arabic-side
        /// controls and aligns text to the end. Both headers get the same text, and visibility
        /// decides which one shows.
        /// </summary>
        public void ChangeDesign()
        {
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = AppResources.Register;
            headerLabelAr.Text = AppResources.Register;
            dropdownImage_En.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            dropdownImage_Ar.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            checkBoxImg_En.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            checkBoxImg_Ar.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            popupCheckBoxImg_En.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            popupCheckBoxImg_Ar.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            identityLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            popupTermsAndConditionLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            termsAndConditionLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            popupcloseButton.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.End : LayoutOptions.Start;
            customerIdentityLabel.Text = AppResources.customer_identity_information;
            identityLabel.Text = AppResources.identity_type;
            identityNuberEntry.Placeholder = AppResources.identity_number;
            customerDetailsLable.Text = AppResources.customer_details;
            nameLabel.Text = AppResources.customer_name;
            addressLabel.Text = AppResources.address;
            smsEntry.Placeholder = AppResources.enter_sms_code;
            mobileVerificationLabel.Text = AppResources.mobile_verification;
            registerButton.Text = AppResources.Register;
            searchButton.Text = AppResources.search_for_identity_information;
            poBoxLabel.Text = AppResources.pobox;
            landLineLable.Text = AppResources.landline;
            mobileLabel.Text = AppResources.mobile;
            loginDetailsLable.Text = AppResources.login_details;
            userNameEntry.Placeholder = AppResources.Username;
            passwordEntry.Placeholder = AppResources.Password;
            confirmPasswordEntry.Placeholder = AppResources.confirm_password;
            termsAndConditionLable.Text = AppResources.terms_and_conditions;
            disclaimerLabel.Text = AppResources.disclaimer;
            popupTermsAndConditionLable.Text = AppResources.terms_and_conditions;
            popupCancelButton.Text = AppResources.Cancel;
            popupSubmitButton.Text = AppResources.Submit;
            smsEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileVerificationLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            customerIdentityLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            identityNuberEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            identityLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            customerDetailsLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            addressLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            addressValeLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            poBoxLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            poBoxValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            landLineLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            landLineValueLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            loginDetailsLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            userNameEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            passwordEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            confirmPasswordEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            termsAndConditionLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            disclaimerLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            disclaimerValueLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            termsAndConditionLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            termsConditionValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            popupTermsAndConditionLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
        }
        /// <summary>
        /// Loads the identity types and shows their names in the current language as an action
        /// sheet. The chosen name is mapped back to a type to set identityTypeValue. If the list is
        /// null or the sheet is dismissed, nothing changes.
        /// </summary>
        protected async void SelectIdentityType(object sender, EventArgs e)
        {
            myGrid.IsEnabled = false;
            ObservableCollection<IdentityTypeEntity> types = await App.Locator.RegistrationPage.LoadIdentityTypesCommand();
            myGrid.IsEnabled = true;
            if (types != null)
            {
                var typeNames = ClsCommon.Language.Equals("en") ? types.Select((type) =>
                    type.IdDisplayNameEn) : types.Select((type) => type.IdDisplayNameAr);

                // The title, cancel and destructive buttons are all null, so only the type names
                // appear; a dismissal returns null or empty, and the check below handles that.
                var action = await DisplayActionSheet(null, null, null, typeNames.ToArray());
                if (!string.IsNullOrEmpty(action))
                {
                    identityLabel.Text = action;
                    identityLabel.TextColor = Color.Black;
                    // If several types share the chosen name, the first match supplies the value.
                    var matchingTypes = ClsCommon.Language.Equals("en") ? types.Where(i => i.IdDisplayNameEn == action).ToList() : types.Where(i => i.IdDisplayNameAr == action).ToList();
                    identityTypeValue = matchingTypes[0].IdValue;
                }
            }
        }
        /// <summary>
        /// Looks up the person by the selected type and the typed number and fills the detail
        /// labels. A null result keeps the earlier labels and personId.
        /// </summary>
        protected async void SearchIdentityInformation(object sender, EventArgs e)
        {
            myGrid.IsEnabled = false;
            var personDetailsEntity = await App.Locator.RegistrationPage.LoadIdentityDetailsListCommand(identityTypeValue, identityNuberEntry.Text,false);
            myGrid.IsEnabled = true;
            if (personDetailsEntity != null)
            {
                // The name is picked by the language at search time; a later language change does
                // not pick it again.
                nameValueLabel.Text = ClsCommon.Language.Equals("en")?personDetailsEntity.EnName:personDetailsEntity.ArName;
                mobileValueLabel.Text = personDetailsEntity.Mobile;
                landLineValueLable.Text = personDetailsEntity.Landline;
                addressValeLabel.Text = personDetailsEntity.Address;
                poBoxValueLabel.Text = personDetailsEntity.PoBox;
                personId = personDetailsEntity.PersonID;

            }

        }

        /// <summary>
        /// With index 0, sends a verification request and opens the SMS popup only if the view
        /// model reports it sent. Otherwise it registers directly with the displayed mobile number,
        /// and the result is not checked here.
        /// </summary>
        protected async void RegisterButtonClicked(object sender, EventArgs e)
        {
            if(indexvalue == 0)
            {
                myGrid.IsEnabled = false;
                bool isSent = await App.Locator.RegistrationPage.SendVerificationForRegistration(userNameEntry.Text, passwordEntry.Text, confirmPasswordEntry.Text, personId, IsSelectedTermsAndConditions);
                myGrid.IsEnabled = true;
                if(isSent)
                {
                    // layerLayout is the overlay shown behind both popups.
                    layerLayout.IsVisible = true;
                    smsLayout.IsVisible = true;
                }

            }
            else
            {
                await App.Locator.RegistrationPage.RegisterWithOutSMS(userNameEntry.Text, passwordEntry.Text, confirmPasswordEntry.Text, personId, IsSelectedTermsAndConditions,mobileValueLabel.Text);
            }
        }
        /// <summary>
        /// Hides the SMS popup, the terms popup, the overlay and the activity indicator; the terms
        /// acceptance flag keeps its value.
        /// </summary>
        protected void PopupCancelClicked(object sender, EventArgs e)
        {
            layerLayout.IsVisible = false;
            smsLayout.IsVisible = false;
            ActivityFrame.IsVisible = false;
            ActivityView.IsVisible = false;
            termsAndConditionLayout.IsVisible = false;

        }
        /// <summary>
        /// Sends the person, mobile number, login fields and SMS code for verification; on success
        /// it hides the popups and pops one page, unlike the back icon, which pops to the root.
        /// </summary>
        protected async void PopupSubmitClicked(object sender, EventArgs e)
        {
            myGrid.IsEnabled = false;
            bool isVerified = await App.Locator.RegistrationPage.MobileVerification(personId,mobileValueLabel.Text,userNameEntry.Text, passwordEntry.Text, confirmPasswordEntry.Text, smsEntry.Text);
            myGrid.IsEnabled = true;
            if (isVerified)
            {
                layerLayout.IsVisible = false;
                smsLayout.IsVisible = false;
                ActivityFrame.IsVisible = false;
                ActivityView.IsVisible = false;
                await Navigation.PopAsync();
            }
        }
        /// <summary>
        /// Opens the terms popup over the overlay; acceptance is only toggled from inside the
        /// popup.
        /// </summary>
        protected void SelectTermsAndCoditions(object sender, EventArgs e)
		{
			termsAndConditionLayout.IsVisible = true;
			layerLayout.IsVisible = true;
        }
        /// <summary>
        /// Toggles acceptance and keeps all four checkbox images in step: going from false to true
        /// sets every image to "Checkbox.png", and a second tap sets them back to
        /// "Checkbox_Empty.png".
        /// </summary>
        protected void SelectPopupTermsAndCoditions(object sender, EventArgs e)
        {
            if (IsSelectedTermsAndConditions)
            {
                IsSelectedTermsAndConditions = false;
                checkBoxImg_Ar.Source = "Checkbox_Empty.png";
                checkBoxImg_En.Source = "Checkbox_Empty.png";

                popupCheckBoxImg_Ar.Source = "Checkbox_Empty.png";
                popupCheckBoxImg_En.Source = "Checkbox_Empty.png";

            }
            else
            {
                IsSelectedTermsAndConditions = true;
                checkBoxImg_Ar.Source = "Checkbox.png";
                checkBoxImg_En.Source = "Checkbox.png";

                popupCheckBoxImg_Ar.Source = "Checkbox.png";
                popupCheckBoxImg_En.Source = "Checkbox.png";
            }
        }
    }
}
