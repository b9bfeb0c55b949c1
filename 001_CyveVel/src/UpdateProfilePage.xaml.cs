/*
 * Runs a profile-update form as a chain of steps. Each button handler calls a method on the shared
 * App.Locator.UpdateProfilePageScreen object and opens the next part of the form only when that
 * call returns a non-null or true result. The account search stores personId, which every later
 * call needs. The mobile check stores tableId, which the SMS check and the final update both use.
 * The SMS popup sets isMobileVerified, and the upload stores the server's file name. UpdateProfile
 * then sends everything gathered in one call. ChangeDesign relabels and realigns the controls,
 * both at construction and through ChangeLanguage.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateProfilePage : ContentPage
    {
        /// <summary>
        /// Holds the constructor's indicate value; OnBackButtonPressed reads it.
        /// </summary>
        int Isindicate;
        // Kept from the steps: the person found by account number, the table id that the mobile
        // verification returns, whether its SMS code was confirmed, and the uploaded photo's name.
        string personId;
        string tableId;
        bool isMobileVerified;
        /// <summary>
        /// Stays null until an upload returns 201. In that case the final update is sent with a
        /// null file name.
        /// </summary>
        string fileName;

        /// <summary>
        /// Updates a customer's profile without login: account number, Emirates ID, mobile with
        /// an SMS code, email and Emirates ID photo. The steps are UpdateProfilePageViewModel's,
        /// whose IsLoading drives the busy overlay. indicate 0 (the side menu) hides the back
        /// icons and swallows the hardware back press.
        /// </summary>
        public UpdateProfilePage(int indicate)
        {
            InitializeComponent();
            Isindicate = indicate;
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            // This must come after InitializeComponent, because ChangeDesign writes to the
            // XAML-named controls that InitializeComponent creates.
            ChangeDesign();
            // The binding context is the same object the handlers call through App.Locator, so the
            // bound state and the calls share one instance.
            BindingContext = App.Locator.UpdateProfilePageScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // The width is half the screen less 25. For example, a 360-wide screen gives 360 / 2 -
            // 25 = 155.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));

            // One recognizer instance serves both language variants of the menu icon, and another
            // serves both back icons. Only the header set that ChangeDesign shows can be tapped.
            var menuClicked = new TapGestureRecognizer();
            menuClicked.Tapped += (s, e) =>
            {
                // Setting IsPresented to true slides out the menu pane of the app's master-detail
                // page.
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
            // The language is compared exactly with "en". Any other value, including "EN", shows
            // the right-to-left header.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = " " + AppResources.update_my_profile;
            headerLabelAr.Text = " " + AppResources.update_my_profile;
            accountNumberEntry.Placeholder = AppResources.enter_account_number_here;
            searchAccountButton.Text = AppResources.search;
            nameLabel.Text = AppResources.customer_name + " :";
            addressLabel.Text = AppResources.address + " :";
            emiratesIdEntry.Placeholder = AppResources.identity_number;
            searchEmiratesIdButton.Text = AppResources.search;
            mobileEntry.Placeholder = AppResources.enter_your_mobile_number;
            verifyMobileButton.Text = AppResources.mobile_verification;
            emailEntry.Placeholder = AppResources.enter_your_email_id;
            emailButton.Text = AppResources.edit_email;
            uploadButton.Text = AppResources.upload_image;
            updateButton.Text = AppResources.update;
            mobileVerificationLabel.Text = AppResources.mobile_verification;
            smsEntry.Placeholder = AppResources.enter_sms_code;
            popupCancelButton.Text = AppResources.Cancel;
            popupSubmitButton.Text = AppResources.Submit;
            // Any language other than "en" reads from the right.
            accountNumberEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            addressLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            addressValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            emiratesIdEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            emailEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            fileNameLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileVerificationLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            smsEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
        }

        protected override void OnAppearing()
        {
            // Records this page as current in shared static state. This runs on every appearance,
            // so coming back from another page sets it again.
            ClsCommon.CurrentPage = "UpdateProfilePage";
            ClsCommon.CurrentObject = this;
        }

        /// <summary>
        /// Shows the first person of the account and asks for their Emirates ID.
        /// </summary>
        protected async void SearchAccount(object sender, EventArgs e)
        {
            // Only the first person in the returned list is used. Their PER_ID becomes the
            // personId that every later step sends.
            var persons = await App.Locator.UpdateProfilePageScreen.LoadPersonAccountDetails(accountNumberEntry.Text);
            if (persons != null)
            {
                personId = persons[0].PER_ID;
                nameValueLabel.Text = persons[0].ENTITY_NAME;
                addressValueLabel.Text = persons[0].ADDRESS1;
                personLayout.IsVisible = true;
            }
        }

        /// <summary>
        /// The rest of the form opens once the Emirates ID belongs to that person.
        /// </summary>
        protected async void SearchEmiratesId(object sender, EventArgs e)
        {
            // This takes the personId set by SearchAccount. If no account search has succeeded
            // yet, personId is still null when it is sent.
            if (await App.Locator.UpdateProfilePageScreen.GetPersonEmiratesIddeatils(emiratesIdEntry.Text, personId) != null)
            {
                updateLayout.IsVisible = true;
            }
        }

        protected async void VerifyMobile(object sender, EventArgs e)
        {
            var mobile = await App.Locator.UpdateProfilePageScreen.MobileVerification(mobileEntry.Text, personId);
            if (mobile != null)
            {
                // This id ties the SMS code check and the final update to this verification
                // request.
                tableId = mobile.updateEmidTableID;
                // The dimming layer and the SMS popup are shown together and hidden together by
                // PopupCancelClicked.
                layerLayout.IsVisible = true;
                smsLayout.IsVisible = true;
            }
        }

        protected void PopupCancelClicked(object sender, EventArgs e)
        {
            layerLayout.IsVisible = false;
            smsLayout.IsVisible = false;
        }

        protected async void PopupSubmitClicked(object sender, EventArgs e)
        {
            // The result is assigned directly, so a failed later submission turns an earlier
            // success back to false. On failure the popup stays open so the code can be typed
            // again.
            isMobileVerified = await App.Locator.UpdateProfilePageScreen.SmsCodeVerification(personId, mobileEntry.Text, smsEntry.Text, tableId);
            if (isMobileVerified)
            {
                // This reuses the cancel handler only to close the popup. It ignores its
                // arguments, so passing nulls is fine.
                PopupCancelClicked(null, null);
            }
        }

        protected async void UpdateEmail(object sender, EventArgs e)
        {
            // The result is ignored here. The email entry's text is also sent again in the final
            // update.
            await App.Locator.UpdateProfilePageScreen.UpdateEmail(emailEntry.Text, personId);
        }

        /// <summary>
        /// The photo is picked from the gallery and uploaded as the fault report's photo is; the
        /// name the server gives it (the reason phrase of 201 Created) goes with the final update.
        /// </summary>
        protected async void UploadEmiratesId(object sender, EventArgs e)
        {
            await CrossMedia.Current.Initialize();
            // Medium size asks the media plugin to scale the picked photo down before it is read.
            MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Medium });
            if (file != null)
            {
                // The part name and file name are wrapped in quote characters by hand, and the
                // full local path is sent as the file name.
                var content = new MultipartFormDataContent { { new StreamContent(file.GetStream()), "\"file\"", "\"" + file.Path + "\"" } };
                var response = await new HttpClient().PostAsync(DataModel.ServerUrl("https://eservices.example/AppWebApis/Common/PostFile?IsFaultImage=false"), content);
                // Only 201 Created counts as success. Any other status leaves fileName and the
                // label unchanged, so an earlier upload's name is kept.
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    fileName = response.ReasonPhrase;
                    // Only the last part of the path is shown. For example,
                    // "/storage/pics/IMG_01.jpg" shows as "IMG_01.jpg".
                    fileNameLabel.Text = Path.GetFileName(file.Path);
                }
                file.Dispose();
            }
        }

        protected async void UpdateProfile(object sender, EventArgs e)
        {
            // The page closes only when the final update reports true. Otherwise the form stays
            // filled in so it can be sent again.
            if (await App.Locator.UpdateProfilePageScreen.FinalUpdateProfile(personId, emailEntry.Text, emiratesIdEntry.Text, isMobileVerified, fileName, tableId))
            {
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Returning true keeps the page open; false lets the platform go back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // For example, indicate 2 returns false and the platform goes back. Indicate 0, used
            // for the side menu, returns true, so the back press is swallowed and the user leaves
            // through the menu.
            if (Isindicate != 0)
            {
                return false;
            }
            return true;
        }
    }
}
