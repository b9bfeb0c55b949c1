/*
 * Drives the registration screens: loading identity types, looking up a person by identity
 * document, checking a username, fetching disclaimer and terms text, and submitting a registration
 * either through an SMS code or directly. Each method follows one template. It raises the
 * inherited IsLoading flag, probes network reachability, validates input locally in a fixed order,
 * and calls a DataModel method. It then reads the Status flag from the parsed JSON reply, showing
 * ErrorEn or ErrorAr according to ClsCommon.Language. IsLoading is cleared on every exit, and
 * exceptions are caught and turned into a try-later dialog, so callers receive null or false
 * instead of an exception.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Settings;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Plugin.Geolocator;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// Object-returning commands signal failure with null, and bool commands with false. The caller
    /// decides what to do next from that value alone.
    /// </summary>
    public class RegistrationViewModel : LoginEntity
    {
        #region Fields

        readonly INavigationService _navigationService;

        private IDialogService UserDialog;
        /// <summary>
        /// One DataModel per view model instance; every server request in this class goes through
        /// it.
        /// </summary>
        DataModel datamodel = new DataModel();

        #endregion
        public RegistrationViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
                throw new ArgumentNullException("navigationService");

            _navigationService = navigationService;

            // Resolved from the global ServiceLocator, so IDialogService must be registered before
            // this view model is constructed.
            UserDialog = ServiceLocator.Current.GetInstance<IDialogService>();
        }
        #region Methods
        /// <summary>
        /// No Status check is made on this reply. If the ListIdType key is missing, GetValue yields
        /// null and ToString throws, which ends in the catch with the try-later dialog and a null
        /// result.
        /// </summary>
        public async Task<ObservableCollection<IdentityTypeEntity>> LoadIdentityTypesCommand()
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                JObject Idtypesjobj = JObject.Parse(await datamodel.PopulateIdTypes());
                // The ListIdType value is re-serialized to text and then deserialized into the
                // collection type the caller binds to.
                ObservableCollection<IdentityTypeEntity> result = JsonConvert.DeserializeObject<ObservableCollection<IdentityTypeEntity>>(Idtypesjobj.GetValue("ListIdType").ToString());

                IsLoading = false;
                return result;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return null;
        }
        /// <summary>
        /// Checks run in this order: reachability, empty type, empty number, then the Emirates ID
        /// format. That format check applies only when the type code is exactly "EMID"; other types
        /// go straight to the server with whatever number was typed.
        /// </summary>
        public async Task<PersonDetailsEntity> LoadIdentityDetailsListCommand(string IdentityType, string IdentityNumber, bool Isuaepass)
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                if (string.IsNullOrEmpty(IdentityType))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_select_Identity_type, AppResources.identity_type_empty);
                    return null;
                }

                if (string.IsNullOrEmpty(IdentityNumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_select_Identity_number, AppResources.identity_number_empty);
                    return null;
                }

                // string.Equals is ordinal and case-sensitive, so a type code of "emid" skips the
                // format check.
                if (IdentityType.Equals("EMID") && !ClsCommon.IsValidEmiratesId(IdentityNumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.Emirates_id_should_be_15_digits, "");
                    return null;
                }
                // The raw reply is kept as a string because it is used twice: parsed for Status
                // and deserialized whole into PersonDetailsEntity.
                string identityDetailsResult = await datamodel.PersonIdentityDetails(IdentityType, IdentityNumber);
                JObject IdentityDetailsobj = JObject.Parse(identityDetailsResult);
                if (!(bool)IdentityDetailsobj.GetValue("Status"))
                {
                    IsLoading = false;
                    // With Isuaepass set, a failed lookup still returns a deserialized entity and
                    // shows no dialog. That caller cannot use null to detect the failure.
                    if (Isuaepass)
                    {
                        return JsonConvert.DeserializeObject<PersonDetailsEntity>(identityDetailsResult);
                    }
                    else
                    {
                        // Without Isuaepass, the failure text is picked by language, and null
                        // tells the caller the lookup did not succeed.
                        if (ClsCommon.Language.Equals("en"))
                        {
                            await UserDialog.ShowMessageBox(IdentityDetailsobj.GetValue("ErrorEn").ToString(), AppResources.error);
                        }
                        else
                        {
                            await UserDialog.ShowMessageBox(IdentityDetailsobj.GetValue("ErrorAr").ToString(), AppResources.error);
                        }
                        return null;
                    }
                }

                // The success path deserializes the same reply string that was checked above.
                PersonDetailsEntity result = JsonConvert.DeserializeObject<PersonDetailsEntity>(identityDetailsResult);

                IsLoading = false;
                return result;
            }
            catch (Exception)
            {
                // Any failure inside the try, from network to JSON conversion, ends here and the
                // method returns null below.
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return null;
        }
        /// <summary>
        /// A parse error or a thrown call here clears IsLoading and shows the try-later message.
        /// </summary>
        public async Task<bool> UserNameValidation(string userName)
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                if (string.IsNullOrEmpty(userName))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_your_username, AppResources.username_field_empty);
                    return false;
                }
                // IsInvalidUserName returns true for a bad name, the reverse sense of the IsValid
                // checks used elsewhere.
                if (ClsCommon.IsInvalidUserName(userName))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.username_validation, AppResources.error);
                    return false;
                }

                // The server check runs only after the local format check passes. A false Status
                // shows the server's own text in the current language.
                JObject responseJobj = JObject.Parse(await datamodel.UserNameValidation(userName));
                if (!(bool)responseJobj.GetValue("Status"))
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))
                    {
                        await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorEn").ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorAr").ToString(), AppResources.error);
                    }
                    return false;
                }

                // Success shows no dialog; the true result alone tells the caller the name was
                // accepted.
                IsLoading = false;
                return true;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return false;
        }
        /// <summary>
        /// Returns the server's disclaimer text unparsed, or null when the host is unreachable or the
        /// call fails.
        /// </summary>
        public async Task<string> GetDisclaimer()
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                // The reply is returned without parsing. Whatever the server sends, even an error
                // body, reaches the caller as text.
                string response = await datamodel.GetRegisterDisclaimer();

                IsLoading = false;
                return response;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return null;
        }
        /// <summary>
        /// Same flow as GetDisclaimer, for the terms text; null means the network check or the call
        /// failed.
        /// </summary>
        public async Task<string> GetTermsAndConditions()
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                // Same as the disclaimer request: the body is passed back untouched and IsLoading
                // is cleared just before returning.
                string response = await datamodel.GetRegisterTerms();

                IsLoading = false;
                return response;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return null;
        }
        /// <summary>
        /// Local checks stop at the first failure in this order: reachability, person ID, username,
        /// password, retype, match, username format, password rules, terms box. For example, a
        /// valid form with the terms box unchecked reaches the last check and shows the terms
        /// message without contacting the server.
        /// </summary>
        public async Task<bool> SendVerificationForRegistration(string userName, string password, string confirmPassword, string personId, bool termsAndConditions)
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                // An empty person ID means no identity lookup result was supplied, so it is
                // rejected before any credential checks.
                if (string.IsNullOrEmpty(personId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_search_for_the_customer_before_registering, AppResources.error);
                    return false;
                }

                if (string.IsNullOrEmpty(userName))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_your_username, AppResources.username_field_empty);
                    return false;
                }
                if (string.IsNullOrEmpty(password))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_the_password, AppResources.password_field_empty);
                    return false;
                }
                if (string.IsNullOrEmpty(confirmPassword))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_retype_password, AppResources.retype_password_field_empty);
                    return false;
                }
                // string.Equals is ordinal, so "Abc1" and "abc1" count as different and are
                // rejected here.
                if (!password.Equals(confirmPassword))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_check_again_confirm_password_field, AppResources.confirm_password_not_matched);
                    return false;
                }
                if (ClsCommon.IsInvalidUserName(userName))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.username_validation, AppResources.error);
                    return false;
                }
                // Only confirmPassword is checked against the password rules. By this point it
                // equals password, so the test covers both.
                if (!ClsCommon.IsValidPassword(confirmPassword))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.password_validation, AppResources.error);
                    return false;
                }
                if (!termsAndConditions)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_agree_to_the_IXRINEX_Online_usage_by_checking_I_Agree, AppResources.please_select_terms_conditions);
                    return false;
                }

                // The username is checked again on the server before any verification request is
                // sent. A name the server rejects stops the flow here with its localized message.
                IsLoading = true;
                JObject responseJobj = JObject.Parse(await datamodel.UserNameValidation(userName));
                if (!(bool)responseJobj.GetValue("Status"))
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))
                    {
                        await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorEn").ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorAr").ToString(), AppResources.error);
                    }
                    return false;
                }

                IsLoading = true;

                // confirmPassword is sent as the password; it is identical to password at this
                // point. Success returns true with no dialog, so the caller decides what to show
                // next.
                JObject responseJobjSendVerRe = JObject.Parse(await datamodel.SendVerificationOnRegistration(userName, confirmPassword, personId));
                if (!(bool)responseJobjSendVerRe.GetValue("Status"))
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))
                    {
                        await UserDialog.ShowMessageBox(responseJobjSendVerRe.GetValue("ErrorEn").ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(responseJobjSendVerRe.GetValue("ErrorAr").ToString(), AppResources.error);
                    }
                    return false;
                }

                IsLoading = false;
                return true;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return false;
        }
        /// <summary>
        /// Only the SMS code is checked locally. The person ID, mobile, username and both passwords
        /// are passed to the server unchecked, and no password match is tested here.
        /// </summary>
        public async Task<bool> MobileVerification(string personId, string mobile, string username, string password, string confirmPassword, string smscode)
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                // An empty code is rejected before IsLoading is raised again for the server call.
                if (string.IsNullOrEmpty(smscode))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.enter_sms_code, AppResources.message);
                    return false;
                }
                IsLoading = true;

                // The raw reply is parsed on the next line. A false Status shows the server's
                // localized text and returns false.
                var regResult = await datamodel.RegisterWithSMSCode(personId, mobile, username, password, confirmPassword, smscode);
                JObject responseJObj = JObject.Parse(regResult);
                if (!(bool)responseJObj.GetValue("Status"))
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))
                    {
                        await UserDialog.ShowMessageBox(responseJObj.GetValue("ErrorEn").ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(responseJObj.GetValue("ErrorAr").ToString(), AppResources.error);
                    }
                    return false;
                }

                IsLoading = false;

                // The success message is a fixed local resource, not text from the server reply.
                await UserDialog.ShowMessageBox(AppResources.successfully_registered, AppResources.success);

                return true;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return false;
        }

        /// <summary>
        /// Runs the same local checks and server username check as SendVerificationForRegistration.
        /// The final call then registers directly with the mobile number instead of requesting a
        /// code, and success shows the registered dialog.
        /// </summary>
        public async Task<bool> RegisterWithOutSMS(string userName, string password, string confirmPassword, string personId,
            bool termsAndConditions, string mobile)
        {
            try
            {
                IsLoading = true;

                //checking internet availability
                var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                if (string.IsNullOrEmpty(personId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_search_for_the_customer_before_registering, AppResources.error);
                    return false;
                }

                if (string.IsNullOrEmpty(userName))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_your_username, AppResources.username_field_empty);
                    return false;
                }
                if (string.IsNullOrEmpty(password))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_the_password, AppResources.password_field_empty);
                    return false;
                }
                if (string.IsNullOrEmpty(confirmPassword))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_retype_password, AppResources.retype_password_field_empty);
                    return false;
                }
                if (!password.Equals(confirmPassword))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_check_again_confirm_password_field, AppResources.confirm_password_not_matched);
                    return false;
                }
                if (ClsCommon.IsInvalidUserName(userName))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.username_validation, AppResources.error);
                    return false;
                }
                // As in the SMS flow, only confirmPassword is rule-checked, since the match check
                // above has already made it equal to password.
                if (!ClsCommon.IsValidPassword(confirmPassword))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.password_validation, AppResources.error);
                    return false;
                }
                if (!termsAndConditions)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_agree_to_the_IXRINEX_Online_usage_by_checking_I_Agree, AppResources.please_select_terms_conditions);
                    return false;
                }

                IsLoading = true;
                // A username rejected by the server stops registration before any account data is
                // submitted.
                JObject responseJobj = JObject.Parse(await datamodel.UserNameValidation(userName));
                if (!(bool)responseJobj.GetValue("Status"))
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))
                    {
                        await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorEn").ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorAr").ToString(), AppResources.error);
                    }
                    return false;
                }

                IsLoading = true;

                // Unlike the SMS request, both password and confirmPassword are sent along with
                // the mobile number.
                JObject responseJObj = JObject.Parse(await datamodel.RegisterWithOutSMSCode(personId, mobile, userName, password,
                    confirmPassword));
                if (!(bool)responseJObj.GetValue("Status"))
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))
                    {
                        await UserDialog.ShowMessageBox(responseJObj.GetValue("ErrorEn").ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(responseJObj.GetValue("ErrorAr").ToString(), AppResources.error);
                    }
                    return false;
                }

                IsLoading = false;

                // Reached only when both server replies report a true Status.
                await UserDialog.ShowMessageBox(AppResources.successfully_registered, AppResources.success);

                return true;
            }
            catch (Exception)
            {
                // Any exception, including a reply that fails to parse, leads to the try-later
                // dialog and a false result below.
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return false;
        }

        #endregion


    }
}
