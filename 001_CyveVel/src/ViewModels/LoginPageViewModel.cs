/*
 * Drives the login screen. The constructor binds the login, register and forgot-password commands.
 * ExecuteLoginCommand checks connectivity and the entered UserName and Password, then posts them
 * through DataModel. On a successful status, the returned identity is copied into Settings and
 * ClsCommon, the login label changes to the logout text, the device is registered, and navigation
 * moves on to the profile or fault report history page. A separate UaePass path works from a code:
 * GetEmiratesIDByCode turns it into a UaePassEntity, and getUserNameByPersonId finishes the login
 * from that data.
 */
using System;
using Plugin.Connectivity;
using CyveVel.Entity;
using CyveVel.Helpers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Net;
using Newtonsoft.Json.Linq;
using CyveVel.Resx;

namespace CyveVel.ViewModels
{
    public class LoginPageViewModel : LoginEntity
    {
        /// <summary>
        /// The <see cref="INavigationService" /> used to navigate between pages.
        /// </summary>
        private readonly INavigationService _navigationService;
        public ICommand UserLoginCommand { get; private set; }
        public ICommand UserRegisterCommand { get; private set; }
        public ICommand ForgotPasswordCommand { get; private set; }
        public LoginEntity loginDetails { get; private set; }

        DataModel loginDatamodel = new DataModel();

        /// <summary>
        /// Constructor   
        /// </summary>
        /// <param name="navigationService"></param>
        /// <exception cref="ArgumentNullException"></exception>

        public LoginPageViewModel(INavigationService navigationService)
        {

            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            _navigationService = navigationService;

            UserLoginCommand = new Xamarin.Forms.Command(async () => await ExecuteLoginCommand());
            UserRegisterCommand = new Xamarin.Forms.Command(() => ExecuteUserRegisterCommand());
            ForgotPasswordCommand = new Xamarin.Forms.Command(() => ExecuteForgotPasswordCommand());
        }

        /// <summary>
        /// ICommand for Login Button 
        /// </summary>
        public async Task ExecuteLoginCommand()
        {
            IDialogService dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            try
            {
                IsLoading = true;
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return;
                }
                // Validation stops at the first failure, which shows its own message and returns.
                // The user therefore sees one error at a time: connectivity, then username, then
                // password.
                if (string.IsNullOrEmpty(UserName))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.please_enter_your_username, AppResources.username_field_empty);
                    return;
                }
                if (string.IsNullOrEmpty(Password))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.please_enter_the_password, AppResources.password_field_empty);
                    return;
                }
                IsLoading = true;
                // The server response is deserialized straight into a LoginEntity. If it
                // deserializes to null, reading Status throws, and the user gets the generic
                // cannot-login message from the catch.
                loginDetails = JsonConvert.DeserializeObject<LoginEntity>(await loginDatamodel.UserLogin(UserName, Password));

                IsLoading = false;
                if (loginDetails.Status)
                {
                    // Marks this session as a username and password login. getUserNameByPersonId
                    // sets the same flag to true for the UaePass path.
                    ClsCommon.IsLoginWithUaepass = false;
                    // Settings takes UserName and Password from the server response.
                    // ClsCommon.LoginUserPassword takes the Password the user typed. PersonId goes
                    // to both.
                    Settings.PersonId = loginDetails.PersonId;
                    Settings.LoginUser = loginDetails.UserName;
                    Settings.LoginUserPassword = loginDetails.Password;
                    ClsCommon.LoginUser = loginDetails.UserName;
                    ClsCommon.LoginUserPassword = Password;
                    ClsCommon.PersonId = loginDetails.PersonId;

                    // ClsCommon.loginLabel must already be assigned, because its Text is changed
                    // here to the logout caption.
                    ClsCommon.loginLabel.Text = AppResources.logout;

                    // Registration is awaited before navigating. If it throws, the catch shows the
                    // cannot-login message even though the credentials were accepted and stored.
                    await RegisterDeviceIds();
                    ExecuteProfilePageCommand();
                }
                else
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.incorrect_login_details_please_try_again, AppResources.error);
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await dialog.ShowMessageBox(AppResources.cannot_login_right_now_try_again_later, AppResources.error);
            }
        }

        /// <summary>
        /// Personid to store login personid 
        /// </summary>
        /// <param name="personID"></param>
        /// <returns></returns>
        public async Task getUserNameByPersonId(string personID, string name, string email)
        {
            // This call is awaited only for completion; its result is not used here. There is no
            // catch, so any exception reaches the caller before the flag is set or navigation
            // happens.
            await loginDatamodel.GetUserNameForUAEPassLogin(personID, name, email);
            ClsCommon.IsLoginWithUaepass = true;
            ExecuteProfilePageCommand();
        }
        /// <summary>
        /// Storing the code to retreive the emirates id personid
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<UaePassEntity> GetEmiratesIDByCode(string code)
        {
            IDialogService dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            // The response must parse as a JSON object. If either the data or the responsemessage
            // property is missing, GetValue returns null and the ToString call throws. There is no
            // handler in this method for that.
            JObject uaePassResponse = JObject.Parse(await loginDatamodel.GetEmiratesIdByUaepassCode(code));
            UaePassEntity uaePassDetails = JsonConvert.DeserializeObject<UaePassEntity>(uaePassResponse.GetValue("data").ToString());
            string responsemessage = uaePassResponse.GetValue("responsemessage").ToString();
            // When data deserializes to null, the server's responsemessage is shown as an error
            // and null is returned. Callers must check for null before going on.
            if (uaePassDetails == null)
            {
                await dialog.ShowMessageBox(responsemessage, AppResources.error);
                return null;
            }

            return uaePassDetails;

        }

        /// <summary>
        /// DeviceRegistration function to register guest users
        /// </summary>
        /// <returns></returns>
        public async Task RegisterDeviceIds()
        {
            // This copy has no catch. A failure leaves IsLoading true and propagates; when the
            // caller is ExecuteLoginCommand, its catch clears IsLoading and shows the cannot-login
            // message.
            IsLoading = true;
            await loginDatamodel.RegisterDeviceIdForAll();
            // Reached only after the registration call completes without throwing.
            Settings.RegisterNumber = 1;
            IsLoading = false;
        }

        /// <summary>
        /// Navigates to user registration Page.
        /// </summary>
        public void ExecuteUserRegisterCommand()
        {
            // Passes 0 as the page parameter. The home page's navigation calls pass 1.
            this._navigationService.NavigateTo("registrationPage", 0);
        }


        /// <summary>
        /// Execute forgot password Command to change password page
        /// </summary>
        public void ExecuteForgotPasswordCommand()
        {
            this._navigationService.NavigateTo("ForgetPasswordPage");
        }

        /// <summary>
        /// Backn navigation for login screen
        /// </summary>
        public void ExecuteBackNavigationCommand()
        {
            this._navigationService.GoBack();
        }

        /// <summary>        
        /// Profile page command 
        /// Where to navigate next for new user after login
        /// </summary>
        public void ExecuteProfilePageCommand()
        {
            // The string "2" in ClsCommon.isReportPage sends the user to the fault report history
            // page; any other value goes to the profile page with parameter 0. Equals is called on
            // the field itself, so it must not be null.
            if (ClsCommon.isReportPage.Equals("2"))
            {
                this._navigationService.NavigateTo("FaultReportHistoryPage");
            }
            else
            {
                this._navigationService.NavigateTo("MyprofilePage", 0);
            }
        }

        /// <summary>
        /// Logout from UaePass
        /// </summary>
        public void LogoutUAEPass()
        {
            string uri = "https://id.uaepass.ae/idshub/logout?redirect_uri=https://eservices.utility.example/sites/anon/en/pages/LoginUAEPass.aspx";
            // The logout address, which carries a redirect address as a query parameter, is handed
            // to the UAEPassWebview page as its navigation parameter.
            _navigationService.NavigateTo("UAEPassWebview", uri);
        }
    }
}
