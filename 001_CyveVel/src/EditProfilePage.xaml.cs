/*
 * Shows and edits the signed-in person's profile, filling its fields from
 * App.Locator.MyProfilePage.personDetails and sizing the layout for iOS, for screens at least 812
 * tall and for tablets. Labels, the visible header and text alignment switch on
 * ClsCommon.Language: exactly "en" gives start alignment, and any other value gives end alignment.
 * The address, email and mobile buttons each toggle between an edit state and a submit state,
 * using the button's ClassId as the flag. Address and email submits go straight to the view model.
 * A mobile submit sends an SMS, and the popup's submit then confirms the number with the typed
 * code. While a view-model call is awaited, myGrid is disabled so it takes no further taps.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyveVel.ViewModels;
using System.Windows.Input;
using CyveVel.Resx;
using CyveVel.CustomControls;
using CyveVel.Helpers;

namespace CyveVel
{
    public partial class EditProfilePage : ContentPage
    {
        /// <summary>
        /// Sets sizes, fills the fields and wires the header taps; the order matters because the
        /// tablet block overrides sizes set above it.
        /// </summary>
        public EditProfilePage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it writes to the named XAML elements, which
            // exist only after that call; it reads personDetails from the locator directly rather
            // than through BindingContext.
            ChangeDesign();
            this.BindingContext = App.Locator.MyProfilePage;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            // The title width is half the screen minus 25, so a 400-wide screen gives 400/2 - 25 =
            // 175.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.30, 0.78, App.screenWidth / 2 - 25, 15));

            if (Device.OS == TargetPlatform.iOS)
            {
                // Screens 812 or more tall get a 35-high white spacer at the top; shorter iOS
                // screens get a 20-high spacer with the XAML background.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }

                addressButton.HeightRequest = 35;
                mobileButton.HeightRequest = 35;
                emailButton.HeightRequest = 35;

                popupCancelButton.HeightRequest = 35;
                popupSubmitButton.HeightRequest = 35;

                mySmsLayout.HeightRequest = 140;

                addressEntry.HeightRequest = 30;
                buildNameEntry.HeightRequest = 30;
                streetNumberEntry.HeightRequest = 30;
                poBoxEntry.HeightRequest = 30;
                mobileCodeEntry.HeightRequest = 30;
                mobileNumberEntry.HeightRequest = 30;
                emailIdEntry.HeightRequest = 30;

                mySmsEntry.HeightRequest = 30;
            }

            // The activity frame is a quarter of the screen wide and 20 less tall, so a 400-wide
            // screen gives 100 by 80; on tablets the block below changes this to a fifth, giving
            // 80 by 60.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;

            // Both the En and Ar header variants are sized, because ChangeDesign decides which one
            // is visible and either can be shown.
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
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;
            }

            // personDetails must already be loaded by the view model before this page is
            // constructed, since its fields are read without a check.
            PersonDetailsEntity mypersondetails = App.Locator.MyProfilePage.personDetails;

            customerIdValueLabel.Text = ClsCommon.PersonId;

            addressEntry.Text = mypersondetails.Address1;
            buildNameEntry.Text = mypersondetails.Address2;
            streetNumberEntry.Text = mypersondetails.Address3;
            poBoxEntry.Text = mypersondetails.Address4;
            emirateValueLabel.Text = mypersondetails.State;
            // The number entry first receives the whole stored string and is overwritten below
            // only when a hyphen is present; without one, the code entry keeps its XAML default.
            mobileNumberEntry.Text = mypersondetails.Mobile;
            emailIdEntry.Text = mypersondetails.Email;

            if (!string.IsNullOrEmpty(mypersondetails.Mobile))
            {
                // Only the first two parts are used: "12-3456" gives code "12" and number "3456",
                // while "1-2-3" gives code "1" and number "2".
                string[] mobileParts = mypersondetails.Mobile.Split('-');
                if (mobileParts.Length > 1)
                {
                    mobileCodeEntry.Text = mobileParts[0];
                    mobileNumberEntry.Text = mobileParts[1];
                }
            }

            mySmsLayout.WidthRequest = (App.screenWidth - App.screenWidth / 3);

            layerLayout.HeightRequest = App.screenHeight;
            layerLayout.WidthRequest = App.screenWidth;

            // Focusing the code entry opens the code picker instead of allowing typing. Because
            // SelectCodeEntry is async void, the Unfocus below runs as soon as the fetch starts,
            // not after a code is picked.
            mobileCodeEntry.Focused += (object sender, Xamarin.Forms.FocusEventArgs e) => {
                SelectCodeEntry(null, null);
                mobileCodeEntry.Unfocus();
            };

            // One recognizer instance is shared by the En and Ar menu icons, so both language
            // variants open the master-detail menu.
            TapGestureRecognizer tapMenuRecognizer = new TapGestureRecognizer();
            tapMenuRecognizer.Tapped += delegate (object s, EventArgs e)
            {
                App.myMatserDetailPage.IsPresented = true;
            };

            // The back tap pops this page off the navigation stack, because the standard
            // navigation bar is hidden.
            TapGestureRecognizer tapBackRecognizer = new TapGestureRecognizer();
            tapBackRecognizer.Tapped += async delegate (object s, EventArgs e)
            {
                await this.Navigation.PopAsync();
            };

            menuIconAr.GestureRecognizers.Add(tapMenuRecognizer);
            menuIconEn.GestureRecognizers.Add(tapMenuRecognizer);

            backIconEn.GestureRecognizers.Add(tapBackRecognizer);
            backIconAr.GestureRecognizers.Add(tapBackRecognizer);
        }

        /// <summary>
        /// Fetches the prefix list with the grid disabled, then shows the list; it also has the
        /// event-handler signature, but the constructor calls it with nulls.
        /// </summary>
        public async void SelectCodeEntry(object sender, EventArgs e)
        {
            myGrid.IsEnabled = false;
            var list = await App.Locator.MyProfilePage.ExecuteMobilePrefixListCommand();
            myGrid.IsEnabled = true;
            OpenMobileCodes(list);
        }

        /// <summary>
        /// Joins the code and number with a hyphen, the same format the constructor splits: code
        /// "12" and number "3456" give "12-3456". A null code gives "-3456".
        /// </summary>
        public string FullMobileNumber(string number)
        {
            return mobileCodeEntry.Text + "-" + number;
        }

        /// <summary>
        /// Each element is turned into text with ToString; OfType&lt;object&gt; drops null elements
        /// before that. The sheet has no title, no cancel and no destroy button.
        /// </summary>
        protected async void OpenMobileCodes(Array codes)
        {
            var items = codes.OfType<object>()
                .Select(o => o.ToString())
                .ToArray();

            string action = await DisplayActionSheet(null, null, null, items);

            // A dismissed sheet returns null or empty, which leaves the current code unchanged.
            if (!string.IsNullOrEmpty(action))
            {
                mobileCodeEntry.Text = action;
                mobileCodeEntry.Unfocus();
            }

        }

        /// <summary>
        /// Applies every language-dependent text and alignment. Any language other than "en" shows
        /// the Ar header and aligns to the end, and the customer name is EnName for "en" and ArName
        /// otherwise.
        /// </summary>
        public void ChangeDesign()
        {
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            headerLabelEn.Text = " " + CyveVel.Resx.AppResources.edit_profile;
            headerLabelAr.Text = " " + CyveVel.Resx.AppResources.edit_profile;

            customerNameLable.Text = CyveVel.Resx.AppResources.customer_name + " :";
            customerIdLabel.Text = CyveVel.Resx.AppResources.customer_id + " :";
            addressLabel.Text = CyveVel.Resx.AppResources.address + " :";
            flatVillaLabel.Text = CyveVel.Resx.AppResources.flat_villa_number + " :";
            buildingNameLabel.Text = CyveVel.Resx.AppResources.building_name + " :";
            streetNumberLabel.Text = CyveVel.Resx.AppResources.street_number + " :";
            poBoxLabel.Text = CyveVel.Resx.AppResources.pobox + " :";
            emirateLabel.Text = CyveVel.Resx.AppResources.emirate + " :";
            addressButton.Text = CyveVel.Resx.AppResources.edit_address;
            mobileNumberLabel.Text = CyveVel.Resx.AppResources.mobile + " :";
            mobileNumberEntry.Placeholder = CyveVel.Resx.AppResources.enter_your_mobile_number;
            mobileButton.Text = CyveVel.Resx.AppResources.edit_mobile;
            emailIdLabel.Text = CyveVel.Resx.AppResources.email_id + " :";
            emailIdEntry.Placeholder = CyveVel.Resx.AppResources.enter_your_email_id;
            emailButton.Text = CyveVel.Resx.AppResources.edit_email;
            popupCancelButton.Text = CyveVel.Resx.AppResources.Cancel;
            popupSubmitButton.Text = CyveVel.Resx.AppResources.Submit;

            smsVerificationLabel.Text = CyveVel.Resx.AppResources.mobile_verification;
            mySmsEntry.Placeholder = CyveVel.Resx.AppResources.enter_sms_code;

            mySmsEntry.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            smsVerificationLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;

            customerNameValueLabel.Text = ClsCommon.Language.Equals("en") ? App.Locator.MyProfilePage.personDetails.EnName : App.Locator.MyProfilePage.personDetails.ArName;

            customerNameLable.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            customerNameValueLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            customerIdLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            customerIdValueLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            addressLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            flatVillaLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            addressEntry.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            buildNameEntry.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            buildingNameLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            streetNumberLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            streetNumberEntry.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            poBoxLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            poBoxEntry.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            emirateLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            emirateValueLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            mobileNumberLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            mobileNumberEntry.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            emailIdLabel.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;
            emailIdEntry.HorizontalTextAlignment = (ClsCommon.Language == "en") ? TextAlignment.Start : TextAlignment.End;

            addressButton.HorizontalOptions = (ClsCommon.Language == "en") ? LayoutOptions.Start : LayoutOptions.End;
            emailButton.HorizontalOptions = (ClsCommon.Language == "en") ? LayoutOptions.Start : LayoutOptions.End;
            mobileButton.HorizontalOptions = (ClsCommon.Language == "en") ? LayoutOptions.Start : LayoutOptions.End;
            mobileNumberLayout.HorizontalOptions = (ClsCommon.Language == "en") ? LayoutOptions.Start : LayoutOptions.End;
        }

        /// <summary>
        /// Reapplies labels and alignment for the current ClsCommon.Language; it does not reload
        /// the entry contents from personDetails.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        /// <summary>
        /// ClassId "1" means the button is in save state and this tap submits; any other value,
        /// including the initial one, switches the address entries into edit mode.
        /// </summary>
        public async void EditPersonAddress(object sender, EventArgs e)
        {
            Button mybutton = (Button)sender;

            if (mybutton.ClassId.Equals("1"))
            {
                // Only the four address lines are set on the new entity, so every other field,
                // such as State, keeps its default in what is sent.
                PersonDetailsEntity personDetails = new PersonDetailsEntity();

                personDetails.Address1 = addressEntry.Text;
                personDetails.Address2 = buildNameEntry.Text;
                personDetails.Address3 = streetNumberEntry.Text;
                personDetails.Address4 = poBoxEntry.Text;

                myGrid.IsEnabled = false;

                await App.Locator.MyProfilePage.UpdatePersonAddress(personDetails);
                myGrid.IsEnabled = true;

                // Resetting ClassId to "0" makes the next tap re-enter edit mode instead of saving
                // again.
                mybutton.ClassId = "0";
                mybutton.Text = CyveVel.Resx.AppResources.edit_address;

                addressEntry.IsEnabled = false;
                streetNumberEntry.IsEnabled = false;
                buildNameEntry.IsEnabled = false;
                poBoxEntry.IsEnabled = false;
            }
            else
            {
                mybutton.Text = CyveVel.Resx.AppResources.save;
                mybutton.ClassId = "1";
                addressEntry.IsEnabled = true;
                streetNumberEntry.IsEnabled = true;
                buildNameEntry.IsEnabled = true;
                poBoxEntry.IsEnabled = true;
            }
        }

        /// <summary>
        /// Works in the same two states as EditPersonAddress, but for the single email entry.
        /// </summary>
        public async void EditEmailId(object sender, EventArgs e)
        {
            Button mybutton = (Button)sender;

            if (mybutton.ClassId.Equals("1"))
            {
                myGrid.IsEnabled = false;

                await App.Locator.MyProfilePage.UpdatePersonEmailId(emailIdEntry.Text);
                myGrid.IsEnabled = true;

                mybutton.ClassId = "0";
                mybutton.Text = CyveVel.Resx.AppResources.edit_email;

                emailIdEntry.IsEnabled = false;
            }
            else
            {
                mybutton.Text = CyveVel.Resx.AppResources.save;
                mybutton.ClassId = "1";
                emailIdEntry.IsEnabled = true;
            }
        }

        /// <summary>
        /// In submit state, this sends an SMS for the combined code-number string and then shows
        /// the full-screen layer and the SMS popup; in edit state, the button reads SEND.
        /// </summary>
        public async void EditMobileNumber(object sender, EventArgs e)
        {
            Button mybutton = (Button)sender;

            if (mybutton.ClassId.Equals("1"))
            {
                myGrid.IsEnabled = false;

                await App.Locator.MyProfilePage.SendMobileUpdateSms(FullMobileNumber(mobileNumberEntry.Text));
                myGrid.IsEnabled = true;

                mybutton.ClassId = "0";
                mybutton.Text = CyveVel.Resx.AppResources.edit_mobile;

                // The number stays in the disabled entry, so PopupSubmitClicked rebuilds the same
                // combined number from it when it confirms.
                mobileNumberEntry.IsEnabled = false;
                layerLayout.IsVisible = true;
                mySmsLayout.IsVisible = true;
            }
            else
            {
                mybutton.Text = CyveVel.Resx.AppResources.SEND;
                mybutton.ClassId = "1";
                mobileNumberEntry.IsEnabled = true;
            }
        }

        /// <summary>
        /// Records this instance as the current page in ClsCommon each time it appears, so that
        /// code holding ClsCommon.CurrentObject reaches this instance.
        /// </summary>
        protected override void OnAppearing()
        {
            ClsCommon.CurrentPage = "EditProfilePage";
            ClsCommon.CurrentObject = this;
        }

        /// <summary>
        /// Hides the layer, the popup and the activity views without calling the view model, so the
        /// SMS-started mobile change is left unconfirmed.
        /// </summary>
        protected void PopupCancelClicked(object sender, EventArgs e)
        {
            layerLayout.IsVisible = false;
            mySmsLayout.IsVisible = false;
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
        }

        /// <summary>
        /// Sends the combined number with the typed SMS code, then hides the popup and restores the
        /// grid once the call returns. mySmsEntry is not cleared, so reopening the popup shows the
        /// previous code.
        /// </summary>
        protected async void PopupSubmitClicked(object sender, EventArgs e)
        {
            myGrid.IsEnabled = false;
            await App.Locator.MyProfilePage.ConfirmMobileUpdate(FullMobileNumber(mobileNumberEntry.Text), mySmsEntry.Text);

            myGrid.IsEnabled = true;
            layerLayout.IsVisible = false;
            mySmsLayout.IsVisible = false;
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
        }
    }
}
