/*
 * Drives a gas-connection request in three awaited steps: look up matching person records by
 * account number and Emirates ID, submit the request for a chosen person and account, then confirm
 * it with an SMS code. Each step sets the inherited IsLoading flag while it runs, checks that a
 * public host answers on port 80, asks the shared DataModel for JSON text and parses it. Failures
 * do not reach the caller as exceptions; a localized dialog is shown and null or false is
 * returned, so callers must test the result before moving on.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Xamarin.Forms;
using CyveVel.Views;
using Newtonsoft.Json.Linq;
using Plugin.Media.Abstractions;
using Plugin.Media;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// IsLoading is not declared here, so it comes from the EmiratesIdDetailEntity base class.
    /// </summary>
    public class GasConnectionViewModel : EmiratesIdDetailEntity
    {
        private readonly INavigationService _navigationService;
        public EmiratesIdDetailEntity personDetails { get; private set; }
        /// <summary>
        /// One DataModel instance serves all three requests for the life of the view model.
        /// </summary>
        DataModel dataModel = new DataModel();
        #region Public methods

        public GasConnectionViewModel(INavigationService navigationService)
        {
            // Fails at construction on a null service because ExecuteViewDetailCommand uses it
            // without checking.
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }
            this._navigationService = navigationService;
        }

        /// <summary>
        /// Returns the matching records, or null after a dialog when the network check, any input
        /// check, the lookup or parsing fails, or when nothing matches. Checks run in order and
        /// stop at the first failure, so an empty account number is reported before any Emirates ID
        /// problem.
        /// </summary>
        public async Task<ObservableCollection<EmiratesIdDetailEntity>> GetPersonByEmiratesIdAndAccount(string accountNumber, string emiratesId)
        {
            IDialogService UserDialog = ServiceLocator.Current.GetInstance<IDialogService>();
            try
            {
                this.IsLoading = true;
                // IsRemoteReachable waits up to 5000 ms; an unreachable host is reported as no
                // internet before any input is validated.
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }
                else if (accountNumber == null || accountNumber == "")
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_account_number, "");
                    return null;
                }
                else if (!CyveVel.Helpers.ClsCommon.IsValidAccountNumber(accountNumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.accountnumber_should_be_10_digits, "");
                    return null;
                }
                else if (emiratesId == null || emiratesId == "")
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.please_enter_emirates_id, "");
                    return null;
                }
                else if (emiratesId != null && !CyveVel.Helpers.ClsCommon.IsValidEmiratesId(emiratesId))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.Emirates_id_should_be_15_digits, "");
                    return null;
                }
                // The reply is expected to be a JSON array; JSON text of null deserializes to a
                // null collection, which the next check treats like an empty one.
                var data = JsonConvert.DeserializeObject<ObservableCollection<EmiratesIdDetailEntity>>(await dataModel.GetPersonByAccountAndEmiratesId(accountNumber, emiratesId));
                if (data == null || data.Count == 0)
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.no_matching_account_person_was_found, "");
                    return null;
                }
                IsLoading = false;
                return data;
            }
            catch (Exception e1)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }
            return null;
        }

        /// <summary>
        /// Submits the request with connectionDate passed on as text, unchanged. Returns the parsed
        /// entity only when its Status is true; otherwise shows the service's own error text in the
        /// current language and returns null.
        /// </summary>
        public async Task<GasConnectionEntity> GasConnectionRequest(string personId, string accountId, string connectionDate, string emiratesId)
        {
            IDialogService UserDialog = ServiceLocator.Current.GetInstance<IDialogService>();
            try
            {
                this.IsLoading = true;

                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
                {
                    this.IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                var data = JsonConvert.DeserializeObject<GasConnectionEntity>(await dataModel.CreateGasConversion(personId, accountId, connectionDate, emiratesId));

                if (!data.Status)
                {
                    this.IsLoading = false;
                    // Any language code other than "en" selects the Arabic message.
                    if(CyveVel.Helpers.ClsCommon.Language.Equals("en"))
                        await UserDialog.ShowMessageBox(data.ErrorEn, AppResources.error);
                    else
                        await UserDialog.ShowMessageBox(data.ErrorAr, AppResources.error);
                    return null;
                }
                else
                {
                    this.IsLoading = false;
                    return data;
                }
            }
            catch (Exception e1)
            {
                this.IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the service reports Status true. Here the network is checked
        /// before the empty-code check, the reverse of the lookup's order of input and network
        /// checks.
        /// </summary>
        public async Task<bool> SmsCodeVerification(string requestId, string smscode)
        {
            IDialogService UserDialog = ServiceLocator.Current.GetInstance<IDialogService>();
            try
            {
                this.IsLoading = true;
                if (await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
                {
                    if (smscode == null || smscode == "")
                    {
                        IsLoading = false;
                        await UserDialog.ShowMessageBox(AppResources.enter_sms_code, AppResources.message);
                        return false;
                    }
                    else
                    {
                        // The reply is read as a loose JObject; a missing or non-boolean Status
                        // makes the cast throw, which is caught below and yields false.
                        JObject results = JObject.Parse(await dataModel.SmsVerficationForGasConversion(requestId, smscode));
                        if (!(bool)results.GetValue("Status"))
                        {
                            IsLoading = false;
                            if (CyveVel.Helpers.ClsCommon.Language.Equals("en"))
                                await UserDialog.ShowMessageBox(results.GetValue("ErrorEn").ToString(), AppResources.error);
                            else
                                await UserDialog.ShowMessageBox(results.GetValue("ErrorAr").ToString(), AppResources.error);
                            return false;
                        }
                        else
                        {
                            // On success the service's ErrorEn or ErrorAr text is shown under the
                            // success title, then control leaves the if blocks and reaches return
                            // true.
                            IsLoading = false;
                            if (CyveVel.Helpers.ClsCommon.Language.Equals("en"))
                                await UserDialog.ShowMessageBox(results.GetValue("ErrorEn").ToString(), AppResources.success);
                            else
                                await UserDialog.ShowMessageBox(results.GetValue("ErrorAr").ToString(), AppResources.success);
                        }
                    }
                }
                else
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.message);
                    return false;
                }
            }
            catch (Exception e1)
            {
                IsLoading = false;
                await UserDialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Navigates to the page registered under the key "BillWebviewPage", passing the URL as its
        /// parameter; the key must match a page configured on the navigation service.
        /// </summary>
        public void ExecuteViewDetailCommand(string url)
        {
            _navigationService.NavigateTo("BillWebviewPage", url);
        }

        #endregion Public methods

    }
}
