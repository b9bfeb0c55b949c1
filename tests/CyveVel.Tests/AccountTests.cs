/*
 * Drives the app end to end through a simulated phone, tapping and typing into elements by name,
 * while the server's in-memory records sit in Data so tests can seed failures and read back what
 * was saved. Each test begins with Start(), walks a flow, then checks the current page,
 * Settings.PersonId, the alerts or dialogs shown and the stored records. SMS traffic is read
 * through SmsGateway.LastCode by mobile number, which yields whatever text was last sent there: a
 * verification code, a new password or a user name. The static helpers bundle walks that several
 * tests share and leave the phone wherever the walk ends.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.Server;
using CyveVel.Stubs;
using Xamarin.Forms;
using Xunit;

namespace CyveVel.Tests
{
    /// <summary>Log in and out, registration, forgotten details, the profile and its edits, and the profile update.</summary>
    public class AccountTests : AppTest
    {
        /// <summary>
        /// Person ID of the user omar.n; a successful login is recognised by Settings.PersonId
        /// holding this value.
        /// </summary>
        const string Omar = "2000000103";

        /// <summary>
        /// Lets InlineData pass resource keys via nameof and still compare against the localized
        /// text; ResourceManager.GetString gives null for a name that is not a resource, which the
        /// refusal test relies on to pass literal server messages through.
        /// </summary>
        static string Resource(string key) => AppResources.ResourceManager.GetString(key, AppResources.Culture);

        /// <summary>From the login page, UAE Pass hands back to the sign-in's redirect address with the code and the state it was sent.</summary>
        static void UaePass(string code, string state = null)
        {
            // For a logged-out user the profile tile shows a notice first and then the login page,
            // which is why the refusal test skips the first dialog.
            Phone.Tap("billHistoryViewEn");
            Phone.Tap("uaepassLogin");
            var authorize = ((UrlWebViewSource)Phone.Find<WebView>("MyWebview").Source).Url;
            // With no state given, the one the app put in the authorize address is echoed back, so
            // the app sees a matching state; passing a state makes it mismatch. For
            // "...&state=abc&redirect_uri=..." the capture is "abc", taken as it stands in the
            // query.
            state = state ?? Regex.Match(authorize, "state=([^&]*)").Groups[1].Value;
            // Going to the redirect address with these parameters plays the identity provider's
            // hand-back, so the app's own handling of the code and state is what gets tested.
            Phone.Go(Regex.Match(authorize, "redirect_uri=([^&]*)").Groups[1].Value + "?code=" + code + "&state=" + state);
        }

        /// <summary>The update page as far as the Emirates ID search, for account 1000000021 (Fatima's).</summary>
        static void SearchEmiratesId(string emiratesId)
        {
            // The account number must be found before the Emirates ID search is offered, so the
            // order of these steps matters.
            Phone.Tap("accountView");
            Phone.Type("accountNumberEntry", "1000000021");
            Phone.Tap("searchAccountButton");
            Phone.Type("emiratesIdEntry", emiratesId);
            Phone.Tap("searchEmiratesIdButton");
        }

        /// <summary>From the profile, changes the password with the change password page.</summary>
        static void ChangePassword(string oldPassword, string newPassword)
        {
            Phone.Tap("changePasswordLayout");
            Phone.Type("oldPasswordEntry", oldPassword);
            Phone.Type("newPasswordEntry", newPassword);
            // The new password is typed twice alike, so only the old-password check and the
            // server's answer decide the outcome.
            Phone.Type("confirmPasswordEntry", newPassword);
            Phone.Tap("submitButton");
        }

        [Fact]
        public void LogInWithPasswordShowsTheProfileAndThisMonthsBill()
        {
            Start();
            LogIn("omar.n", "Om@r 2026+");

            // The profile page directly follows a good login, and the person ID stored in Settings
            // is what later pages use for the session.
            Assert.IsType<MyPofilePage>(Current);
            Assert.Equal(Omar, Settings.PersonId);
            Assert.Equal("Omar Hassan Al Naqbi", Text("personNameValueLabel"));
            Assert.Equal("عمر حسن النقبي", Current.FindByName<Label>("personNameValueLabelAr").Text);
            Assert.Equal("052-3456789", Text("mobileValueLabel"));
            Assert.Equal("230.00 AED", Text("billValueLabel"));
            Assert.Equal(AppResources.electricity_bill, Text("electricityLabel"));
            Assert.Equal("60.9%", Text("electricityValueLabel"));
        }

        [Theory]
        [InlineData("", "Om@r 2026+", nameof(AppResources.please_enter_your_username))]
        [InlineData("omar.n", "", nameof(AppResources.please_enter_the_password))]
        [InlineData("omar.n", "Om@r 2026", nameof(AppResources.incorrect_login_details_please_try_again))]
        public void LogInRefusesAnEmptyFieldOrAWrongPassword(string userName, string password, string message)
        {
            Start();
            LogIn(userName, password);

            // Each case is refused with its own alert, leaves the login page open and stores no
            // person, whether the check is local or the server's.
            Assert.Equal(Resource(message), LastAlert);
            Assert.IsType<LoginPage>(Current);
            Assert.Null(Settings.PersonId);
        }

        [Fact]
        public void UaePassCodeLogsInTheHolderOfTheEmiratesId()
        {
            Start();
            // No state is passed, so the one the sign-in sent is returned and only the code
            // decides the result.
            UaePass("7f3a9c2e41b84d0e");

            Assert.IsType<MyPofilePage>(Current);
            Assert.Equal(Omar, Settings.PersonId);
            Assert.Equal("Omar Hassan Al Naqbi", Text("personNameValueLabel"));
        }

        [Theory]
        [InlineData("e92b5a7c13d06f48", null, nameof(AppResources.user_not_have_account))]
        [InlineData("0b6e1f9d27c4a835", null, nameof(AppResources.unverified_user_restriction))]
        [InlineData("5d0c8b3e96a2f714", null, "The authorization code is not valid.", nameof(AppResources.unverified_user_restriction))]
        // Omar's code, handed back with a state that this sign-in did not send.
        [InlineData("7f3a9c2e41b84d0e", "ShQJ04enp0nQL7ROnNMkbz==", nameof(AppResources.unverified_user_restriction))]
        public void UaePassUserWithoutAnAccountOrVerifiedIdIsRefused(string code, string state, params string[] messages)
        {
            Start();
            UaePass(code, state);

            // After the profile tile's notice that it is for logged-in users.
            Assert.Equal(messages.Select(m => Resource(m) ?? m), Phone.Dialogs.Skip(1).Select(d => d.Message));
            Assert.IsType<UAEPassWebview>(Current);
            Assert.Null(Settings.PersonId);
            // On refusal the second web view loads the UAE Pass logout address, ending that
            // session so a different identity can be tried.
            Assert.StartsWith("https://id.uaepass.ae/idshub/logout", ((UrlWebViewSource)Phone.Find<WebView>("MyWebview2").Source).Url);
        }

        [Fact]
        public void LogOutFromTheProfileIconOrTheMenu()
        {
            Start();
            LogIn("omar.n", "Om@r 2026+");
            Phone.Tap("logoutIconEn");

            Assert.Equal(AppResources.do_you_want_logout, Phone.Dialogs.Last().Title);
            Assert.IsType<HomePage>(Current);
            Assert.Null(Settings.PersonId);
            // The shared login label is reset to the logged-out wording, which is how the menu
            // shows the state across pages.
            Assert.Equal(AppResources.Login, ClsCommon.loginLabel.Text);

            LogIn("omar.n", "Om@r 2026+");
            Phone.Tap("menuIconEn");
            Phone.Tap(AppResources.logout);

            Assert.Null(Settings.PersonId);
            Assert.Equal(AppResources.Login, ClsCommon.loginLabel.Text);
            // Logging out through the menu ends on the UAE Pass web view, unlike the icon, which
            // ends on the home page.
            Assert.IsType<UAEPassWebview>(Current);
        }

        [Fact]
        public void RegisterWithTheSmsCodeThenLogIn()
        {
            Start();
            Phone.Tap("billHistoryViewEn");
            Phone.Tap("registerButtonEn");
            // Opening the drop-down chooses the identity type before the number is typed; the
            // search then fills the mobile from the person's record.
            Phone.Tap("dropDownLayout");
            Phone.Type("identityNuberEntry", "784199023456782");
            Phone.Tap("searchButton");
            Assert.Equal("055-2345678", Text("mobileValueLabel"));
            Phone.Type("userNameEntry", "fatima.s");
            Phone.Type("passwordEntry", "F@tima 26&x");
            Phone.Type("confirmPasswordEntry", "F@tima 26&x");
            Phone.Tap("checkBoxImg_En");
            // The terms are accepted both on the page and in the popup it opens, and the popup is
            // closed before registering.
            Phone.Tap("popupCheckBoxImg_En");
            Phone.Tap("popupcloseButton");
            Phone.Tap("registerButton");
            Phone.Type("smsEntry", "000000");
            Phone.Tap("popupSubmitButton");

            // A wrong code is refused and the page stays on registration, so no user is created;
            // the same popup then takes the real code.
            Assert.Equal("The verification code is not correct.", LastAlert);
            Assert.IsType<RegistrationPage>(Current);

            Phone.Type("smsEntry", SmsGateway.LastCode("055-2345678"));
            Phone.Tap("popupSubmitButton");
            Assert.Equal(AppResources.successfully_registered, LastAlert);
            Phone.Type("userNameEntry", "fatima.s");
            Phone.Type("passwordEntry", "F@tima 26&x");
            Phone.Tap("loginButtonEn");

            Assert.IsType<MyPofilePage>(Current);
            // The new user is tied to the person found by the Emirates ID, 2000000102, not to
            // anything typed.
            Assert.Equal("2000000102", Settings.PersonId);
        }

        [Fact]
        public void UserNameCheckThatFailsOnTheServerAsksToTryLater()
        {
            Start();
            Phone.Tap("billHistoryViewEn");
            Phone.Tap("registerButtonEn");
            Data.Users.Add(null); // the server's check of the name now fails (HTTP 500)
            Phone.Type("userNameEntry", "fatima.s");
            // Enter raises the entry's completion, which is what runs the server's name check.
            Phone.Enter("userNameEntry");

            Assert.Equal(AppResources.please_try_later, LastAlert);
            // The loading flag must be cleared on the failure path too, or the page would stay
            // busy after the alert.
            Assert.False(App.Locator.RegistrationPage.IsLoading);
        }

        [Fact]
        public void ForgottenPasswordIsReplacedByOneSentBySms()
        {
            Start();
            Phone.Tap("billHistoryViewEn");
            Phone.Tap("forgotLayout");
            Phone.Type("userNameEntry", "ahmed.k");
            Phone.Type("emailEntry", "ahmed.mansoori@example.ae");
            Phone.Tap("submitForgotPasswordButton");
            Assert.Equal(AppResources.success, Phone.Dialogs.Last().Title);

            Phone.Back();
            Phone.Type("userNameEntry", "ahmed.k");
            // The SMS to Ahmed's mobile carries the new password itself, so its text is typed
            // straight into the password field.
            Phone.Type("passwordEntry", SmsGateway.LastCode("050-1234567"));
            Phone.Tap("loginButtonEn");
            Assert.IsType<MyPofilePage>(Current);
        }

        [Fact]
        public void ForgottenUserNameIsSentBySms()
        {
            Start();
            Phone.Tap("billHistoryViewEn");
            Phone.Tap("forgotLayout");
            Phone.Type("customerEntry", Omar);
            Phone.Type("userEmailEntry", "omar.naqbi@example.ae");
            Phone.Tap("submitForgotUserNameButton");

            Assert.Equal(AppResources.success, Phone.Dialogs.Last().Title);
            Assert.Equal("omar.n", SmsGateway.LastCode("052-3456789"));
        }

        [Fact]
        public void EditProfileSavesAddressEmailAndMobile()
        {
            Start();
            LogIn("omar.n", "Om@r 2026+");
            Phone.Tap("editProfileLayout");
            Assert.Equal("Corniche Road", Phone.Find<Entry>("streetNumberEntry").Text);
            // The first tap on each section button opens it for editing and the second saves it;
            // the success alert follows the address save.
            Phone.Tap("addressButton");
            Phone.Type("addressEntry", "Villa 31");
            Phone.Type("streetNumberEntry", "Street 14");
            Phone.Type("poBoxEntry", "11078");
            Phone.Tap("addressButton");
            Assert.Equal(AppResources.successfully_updated, LastAlert);
            Phone.Tap("emailButton");
            Phone.Type("emailIdEntry", "omar.n@example.ae");
            Phone.Tap("emailButton");
            Phone.Tap("mobileButton");
            // Tapping the code field leaves 050 selected, as the number 050-7654321 the SMS goes
            // to shows.
            Phone.Tap("mobileCodeEntry");
            Phone.Type("mobileNumberEntry", "7654321");
            Phone.Tap("mobileButton");
            Phone.Type("mySmsEntry", SmsGateway.LastCode("050-7654321"));
            Phone.Tap("popupSubmitButton");
            Phone.Tap("backIconEn");

            var omar = Data.Person(Omar);
            // Address2 keeps its earlier value because the form does not touch it, and the typed
            // PO box 11078 lands in both Address4 and PoBox.
            Assert.Equal(("Villa 31", "Al Luluyah", "Street 14", "11078", "11078"), (omar.Address1, omar.Address2, omar.Address3, omar.Address4, omar.PoBox));
            Assert.Equal("omar.n@example.ae", Text("emailValueLabel"));
            Assert.Equal("050-7654321", Text("mobileValueLabel"));
        }

        [Fact]
        public void ChangedPasswordRetiresTheOldOne()
        {
            Start();
            LogIn("omar.n", "Om@r 2026+");
            ChangePassword("Om@r 2026+", "N3w&pass word+");
            Assert.Equal(AppResources.password_changed_successfully, LastAlert);

            // After a restart the app still knows the password last set.
            Start();
            // The session survives the restart, so the profile tile opens the profile rather than
            // the login page and the password can be changed again.
            Phone.Tap("billHistoryViewEn");
            ChangePassword("N3w&pass word+", "Th1rd pass!");
            Assert.Equal(AppResources.password_changed_successfully, LastAlert);

            Phone.Tap("backIconEn");
            Phone.Tap("logoutIconEn");
            LogIn("omar.n", "N3w&pass word+");
            Assert.Equal(AppResources.incorrect_login_details_please_try_again, LastAlert);
            // Only the password is retyped; the user name stays in its field after the refused
            // login.
            Phone.Type("passwordEntry", "Th1rd pass!");
            Phone.Tap("loginButtonEn");
            Assert.IsType<MyPofilePage>(Current);

            // Changed meanwhile on another device: the server refuses, and the user is told.
            Data.User("omar.n").Password = "F0urth pass";
            ChangePassword("Th1rd pass!", "F1fth pass");
            // The server refuses because the old password no longer matches, and the app shows its
            // general try-later alert rather than a password message.
            Assert.Equal(AppResources.please_try_later, LastAlert);
        }

        [Fact]
        public void UpdateProfileSendsTheEmiratesIdPhotoForApproval()
        {
            // Set before Start so the gallery hands back these bytes when the upload button is
            // tapped.
            GalleryPhoto(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            Start();
            SearchEmiratesId("784199023456782");
            Phone.Type("mobileEntry", "055-2345678");
            Phone.Tap("verifyMobileButton");
            Phone.Type("smsEntry", SmsGateway.LastCode("055-2345678"));
            Phone.Tap("popupSubmitButton");
            Phone.Type("emailEntry", "fatima.new@example.ae");
            Phone.Tap("uploadButton");
            Phone.Tap("updateButton");

            Assert.Equal(AppResources.successfully_updated + AppResources.data_will_update_with_administrator_approval, LastAlert);
            Assert.IsType<HomePage>(Current);
            // Single also checks that exactly one update record was created for the whole flow.
            var update = Data.EmiratesIdUpdates.Single();
            Assert.True(update.Submitted);
            Assert.Equal(("784199023456782", "fatima.new@example.ae"), (update.EmiratesId, update.Email));
            // The uploaded photo is stored under the update's file name byte for byte.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, Data.Files[update.FileName]);
        }

        [Theory]
        [InlineData("78419902345678", nameof(AppResources.Emirates_id_should_be_15_digits))]
        [InlineData("784198012345671", nameof(AppResources.please_enter_valid_emirates_id))]
        public void UpdateProfileRefusesAnInvalidEmiratesId(string emiratesId, string message)
        {
            Start();
            SearchEmiratesId(emiratesId);

            Assert.Equal(Resource(message), LastAlert);
            // The mobile verify button is absent from the page's description, showing the form
            // never went past the search.
            Assert.DoesNotContain("verifyMobileButton", Phone.Describe());
        }
    }
}
