/*
 * Drives the server side of the profile update flow: looking up an account, matching an Emirates
 * ID to a person, checking a mobile number and its SMS code, registering an email and submitting
 * the final profile. Each public method follows the same path. It raises IsLoading, probes a
 * remote host for connectivity, validates its inputs, calls one DataModel method and reads the
 * JSON reply. Exceptions are caught inside each method and shown through the IDialogService
 * message box. The caller sees only a null or false result, so callers must check it. Replies with
 * a false Status carry English and Arabic error texts, and ClsCommon.Language picks which one is
 * shown.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using GalaSoft.MvvmLight;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Views;
using CyveVel.Helpers;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using GalaSoft.MvvmLight.Command;
using CyveVel.Resx;
using CyveVel.Views;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// Inherits IsLoading, which every method sets before its work and clears on each exit path so
    /// the bound page can show progress.
    /// </summary>
    public class UpdateProfilePageViewModel : LoginEntity
    {

        private readonly INavigationService _navigationService;
        /// <summary>
        /// Resolved from the ServiceLocator in the constructor rather than injected, so
        /// IDialogService must be registered before this view model is built. Every message to the
        /// user goes through it.
        /// </summary>
        private IDialogService UserDialog;
        /// <summary>
        /// One DataModel per view model instance, shared by all the service calls below.
        /// </summary>
        private DataModel datamodel = new DataModel();


        /// <summary>
        /// initializes a new instance of the UpdateProfilePageViewModel class.
        /// </summary>
        public UpdateProfilePageViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }
            this._navigationService = navigationService;
            UserDialog = ServiceLocator.Current.GetInstance<IDialogService>();

        }
        /// <summary>
        /// Looks up person records for an account number. The checks run in order: connectivity,
        /// then non-empty, then ClsCommon.IsValidAccountNumber. The first failing check shows its
        /// own message and returns null. For example, an empty account number while offline shows
        /// only the internet-required message.
        /// </summary>
        public async Task<ObservableCollection<EmiratesIdDetailEntity>> LoadPersonAccountDetails(string accountnumber)
        {
            try
            {
                IsLoading = true;
                // Probes a fixed remote host on port 80 with a 5000 ms timeout, the same probe
                // every method uses. It runs before any input check, so an offline user hears
                // about the connection first.
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                if (String.IsNullOrEmpty(accountnumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_account_number, "");
                    return null;
                }
                if (!ClsCommon.IsValidAccountNumber(accountnumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.accountnumber_should_be_10_digits, "");
                    return null;
                }
                IsLoading = true;


                var result = await datamodel.GetAnonPersonforEmirtesId(accountnumber);
                ObservableCollection<EmiratesIdDetailEntity> personAccounts = JsonConvert.DeserializeObject<ObservableCollection<EmiratesIdDetailEntity>>(result);
                // A JSON reply of null and an empty array both end here. In this branch IsLoading
                // is cleared only after the dialog task completes, unlike the validation branches
                // above.
                if (personAccounts == null || personAccounts.Count == 0)
                {
                    await UserDialog.ShowMessageBox(AppResources.no_such_account_number_is_available_please_check_your_account_number, AppResources.wrong_account_number);
                    IsLoading = false;
                    return null;
                }
                IsLoading = false;
                return personAccounts;
            }
            catch (Exception ex)
            {
                // Any exception from the probe, the service call or deserialization is shown with
                // its own message under the connection-failure title. The caller gets null.
                IsLoading = false;
                await UserDialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return null;
            }
        }

        /// <summary>
        /// Fetches Emirates ID details and accepts them only when they belong to personId.
        /// Connectivity, emptiness and ClsCommon.IsValidEmiratesId are checked in that order before
        /// the service call. Only emiratesId is validated locally, while personId is used solely in
        /// the match below.
        /// </summary>
        public async Task<ObservableCollection<EmiratesIdDetailEntity>> GetPersonEmiratesIddeatils(string emiratesId,string personId)
        {
            try
            {
                IsLoading = true;
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                if (String.IsNullOrEmpty(emiratesId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_emirates_id, "");
                    return null;
                }
                if (!ClsCommon.IsValidEmiratesId(emiratesId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.Emirates_id_should_be_15_digits, "");
                    return null;
                }
                IsLoading = true;


                var result = await datamodel.GetPersonEmirtesIdDetails(emiratesId);
                ObservableCollection<EmiratesIdDetailEntity> emiratesIdDetails = JsonConvert.DeserializeObject<ObservableCollection<EmiratesIdDetailEntity>>(result);
                // Only the first record is compared. If its PER_ID is a different person, the
                // reply is rejected with the same invalid-ID dialog as an empty or null list, and
                // null is returned. Later records in the list are not checked.
                if (emiratesIdDetails == null || emiratesIdDetails.Count == 0 || !emiratesIdDetails[0].PER_ID.Equals(personId))
                {
                    await UserDialog.ShowMessageBox(AppResources.please_enter_valid_emirates_id, AppResources.invalid_emirates_id);
                    IsLoading = false;
                    return null;
                }
                IsLoading = false;
                return emiratesIdDetails;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return null;
            }
        }

        /// <summary>
        /// Sends the mobile number and person id to DataModel.MobileVerificationUpdateProfile.
        /// Locally the number is only checked for emptiness, with no format validation. On success
        /// it returns the deserialized MobileEntity itself rather than a bool.
        /// </summary>
        public async Task<MobileEntity> MobileVerification(string mobilenumber, string personId)
        {
            try
            {
                IsLoading = true;
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                if (String.IsNullOrEmpty(mobilenumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_a_valid_mobile_number, "");
                    return null;
                }
                IsLoading = true;
                var result = await datamodel.MobileVerificationUpdateProfile(mobilenumber, personId);
                MobileEntity mobileEntity = JsonConvert.DeserializeObject<MobileEntity>(result);
                // A false Status shows ErrorEn when ClsCommon.Language is exactly "en" and ErrorAr
                // for any other value, then returns null.
                if (mobileEntity.Status == false)
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))

                    {
                        await UserDialog.ShowMessageBox(mobileEntity.ErrorEn, AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(mobileEntity.ErrorAr, AppResources.error);
                    }
                    return null;
                }
                IsLoading = false;
                return mobileEntity;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return null;
            }
        }




        /// <summary>
        /// Runs the same steps as MobileVerification but calls MobileVerificationUpdateEmiratesId.
        /// It reads the reply as a raw JObject and reduces it to a bool, so no reply data reaches
        /// the caller.
        /// </summary>
        public async Task<bool> MobileVerificationWithEmiratesId(string mobilenumber, string personId)
        {
            try
            {
                IsLoading = true;
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                if (String.IsNullOrEmpty(mobilenumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_a_valid_mobile_number, "");
                    return false;
                }
                IsLoading = true;
                var result = await datamodel.MobileVerificationUpdateEmiratesId(mobilenumber, personId);
                var jObjects = JObject.Parse(result);
                // The explicit bool cast needs a boolean Status token. A missing or non-boolean
                // value makes it throw, which ends in the catch and is reported as a connection
                // failure.
                if ((bool)jObjects["Status"] == false)
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))

                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorEn"].ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorAr"].ToString(), AppResources.error);
                    }
                    return false;
                }
                IsLoading = false;
                return true;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return false;
            }
        }

        /// <summary>
        /// Confirms an SMS code on the Emirates ID path. Only the code is checked locally; personId
        /// and mobile are forwarded as given. The offline and empty-code dialogs use the message
        /// title. On success a confirmation dialog is shown before returning true.
        /// </summary>
        public async Task<bool> SmsCodeVerificationWithEmiratesId(string personId, string mobile, string smscode)
        {
            try
            {
                IsLoading = true;
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.message);
                    return false;
                }
                if (String.IsNullOrEmpty(smscode))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.enter_sms_code, AppResources.message);
                    return false;
                }
                IsLoading = true;
                var result = await datamodel.UpdateSmscodeWithEmiratesId(personId, mobile, smscode);
                JObject jObjects = JObject.Parse(result);
                if ((bool)jObjects["Status"] == false)
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))

                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorEn"].ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorAr"].ToString(), AppResources.error);
                    }
                    return false;
                }
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.mobile_number_verified_successfully, AppResources.success);
                return true;
            }
            catch (Exception)
            {
                // This catch shows a fixed retry text instead of the exception message, unlike the
                // non-SMS methods.
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
                return false;
            }
        }
        

        /// <summary>
        /// Runs the same steps as SmsCodeVerificationWithEmiratesId but also forwards tableId to
        /// DataModel.UpdateSmscode. It shows the same success dialog and the same generic failure
        /// text.
        /// </summary>
        public async Task<bool> SmsCodeVerification(string personId, string mobile, string smscode, string tableId)
        {
            try
            {
                IsLoading = true;
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.message);
                    return false;
                }
                if (String.IsNullOrEmpty(smscode))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.enter_sms_code, AppResources.message);
                    return false;
                }
                IsLoading = true;
                var result = await datamodel.UpdateSmscode(personId, mobile, smscode,tableId);
                JObject jObjects = JObject.Parse(result);
                if ((bool)jObjects["Status"] == false)
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))

                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorEn"].ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorAr"].ToString(), AppResources.error);
                    }
                    return false;
                }
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.mobile_number_verified_successfully, AppResources.success);
                return true;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox( AppResources.please_try_later, AppResources.connection_failure);
                return false;
            }
        }

        /// <summary>
        /// Registers an email for the person. Emptiness is checked before ClsCommon.IsValidEmail,
        /// so an empty string gets the email-field-empty title rather than the format message.
        /// </summary>
        public async Task<bool> UpdateEmail(string email, string personId)
        {
            try
            {
                IsLoading = true;
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                if (String.IsNullOrEmpty(email))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_the_email_id,AppResources.email_field_empty);
                    return false;
                }
                if (!ClsCommon.IsValidEmail(email))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_a_valid_email, AppResources.message);
                    return false;
                }
                IsLoading = true;
                var result = await datamodel.UpdateEmail(email, personId);
                JObject jObjects = JObject.Parse(result);
                if ((bool)jObjects["Status"] == false)
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))

                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorEn"].ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorAr"].ToString(), AppResources.error);
                    }
                    return false;
                }
                IsLoading = false;
                // Success is reported as a subscription whose confirmation arrives by email. The
                // method itself only returns true.
                await UserDialog.ShowMessageBox(AppResources.successfully_registered_for_subscription_please_check_your_email_for_verification, AppResources.success);
                return true;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return false;
            }
        }

        /// <summary>
        /// Submits the final profile. The local checks run in a fixed order: email present, email
        /// format, Emirates ID present, Emirates ID format, filename present, then mobile verified.
        /// The first failing check stops the method. For example, a valid email and ID with an
        /// empty filename and ismobileverified false shows only the upload prompt. Only after all
        /// six pass is UpdateMyProfile called, with tableId.
        /// </summary>
        public async Task<bool> FinalUpdateProfile(string personId, string emailId, string emiratesId, bool ismobileverified, string filename,string tableId)
        {
            try
            {
                IsLoading = true;
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isReachable)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                if (String.IsNullOrEmpty(emailId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_the_email_id, AppResources.email_field_empty);
                    return false;
                }
                if (!ClsCommon.IsValidEmail(emailId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_a_valid_email, AppResources.message);
                    return false;
                }
                if (String.IsNullOrEmpty(emiratesId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_emirates_id, "");
                    return false;
                }
                if (!ClsCommon.IsValidEmiratesId(emiratesId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.Emirates_id_should_be_15_digits, "");
                    return false;
                }
                if (String.IsNullOrEmpty(filename))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_upload_emirates_id, "");
                    return false;
                }
                // The mobile flag comes from the caller and is checked last, so any missing or
                // invalid field is reported before the verification reminder.
                if (!ismobileverified)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_verify_mobile_first, "");
                    return false;
                }
                IsLoading = true;
                var result = await datamodel.UpdateMyProfile(personId, emailId, emiratesId, filename, tableId);
                JObject jObjects = JObject.Parse(result);
                if ((bool)jObjects["Status"] == false)
                {
                    IsLoading = false;
                    if (ClsCommon.Language.Equals("en"))

                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorEn"].ToString(), AppResources.error);
                    }
                    else
                    {
                        await UserDialog.ShowMessageBox(jObjects["ErrorAr"].ToString(), AppResources.error);
                    }
                    return false;
                }
                IsLoading = false;
                // Two resource strings are joined directly here, with no separator added by this
                // code.
                await UserDialog.ShowMessageBox(AppResources.successfully_updated + AppResources.data_will_update_with_administrator_approval, AppResources.success);
                return true;
            }
            catch (Exception ex)
            {
                // As in the lookup methods, the exception's own message is shown and the caller
                // only sees false.
                IsLoading = false;
                await UserDialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return false;
            }
        }
    }

}
