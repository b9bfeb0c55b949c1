/*
 * Validates forgot-username and forgot-password input, sends it to the server through a DataModel,
 * and reports the outcome in dialogs. Both commands follow the same order: raise the inherited
 * IsLoading flag, probe network reachability, check the fields locally, then parse the server's
 * JSON reply and branch on its Status flag. Every exit clears IsLoading before its dialog is
 * shown. Exceptions are caught and shown as a generic try-later message, so callers only ever see
 * true or false.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// Each command returns true only after a server reply whose Status is true. Every other path,
    /// including a thrown exception, shows a dialog and returns false.
    /// </summary>
    public class ForgotPasswordViewModel : LoginEntity
    {
        #region Fields

        readonly INavigationService _navigationService;

        private IDialogService UserDialog;
        /// <summary>
        /// Each view model instance has its own DataModel, and both server calls below go through
        /// it.
        /// </summary>
        DataModel datamodel = new DataModel();

        #endregion
        public ForgotPasswordViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
                throw new ArgumentNullException("navigationService");

            _navigationService = navigationService;

            // The dialog service comes from the global ServiceLocator rather than the constructor,
            // so IDialogService must already be registered when this view model is built.
            UserDialog = ServiceLocator.Current.GetInstance<IDialogService>();
        }
        #region Methods
        /// <summary>
        /// Checks stop at the first failure in this order: reachability, empty person ID, empty
        /// email, person ID format, email format. Only then is the server called. For example, an
        /// empty person ID together with a malformed email shows only the customer-ID message.
        /// </summary>
        public async Task<bool> ForgotUsernameCommand(string personId, string emailId)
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
                    await UserDialog.ShowMessageBox(AppResources.please_enter_customer_id, AppResources.customer_id_field_empty);
                    return false;
                }

                if (string.IsNullOrEmpty(emailId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_the_email_id, AppResources.email_field_empty);
                    return false;
                }

                if (!ClsCommon.IsValidPersonId(personId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.person_id_should_be_10_digits, AppResources.message);
                    return false;
                }

                if (!ClsCommon.IsValidEmail(emailId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_a_valid_email, AppResources.message);
                    return false;
                }

                // A reply that is not a JSON object, or one without a boolean Status, throws here
                // or on the next line. That lands in the catch, which shows the try-later message
                // and returns false.
                JObject responseJobj = JObject.Parse(await datamodel.ForgotUserName(personId, emailId));
                if (!(bool)responseJobj.GetValue("Status"))
                {
                    IsLoading = false;
                    // Any language value other than "en" selects the ErrorAr text.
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

                IsLoading = false;

                // On success the server's message still arrives in the ErrorEn or ErrorAr field.
                // It is shown under the success title.
                if (ClsCommon.Language.Equals("en"))
                {
                    await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorEn").ToString(), AppResources.success);
                }
                else
                {
                    await UserDialog.ShowMessageBox(responseJobj.GetValue("ErrorAr").ToString(), AppResources.success);
                }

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
        /// Same flow as ForgotUsernameCommand, except the username is only tested for emptiness; it
        /// gets no format check before the email checks.
        /// </summary>
        public async Task<bool> ForgotPasswordCommand(string username, string emailId)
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

                if (string.IsNullOrEmpty(username))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_your_username, AppResources.username_field_empty);
                    return false;
                }

                if (string.IsNullOrEmpty(emailId))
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

                JObject responseJobj = JObject.Parse(await datamodel.ForgotPassword(username, emailId));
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

                IsLoading = false;
                // Unlike the failure branch, success reads the single Error field, with no choice
                // by language.
                await UserDialog.ShowMessageBox(responseJobj.GetValue("Error").ToString(), AppResources.success);

                return true;
            }
            catch (Exception)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }

            return false;
        }
        #endregion
    }
}
