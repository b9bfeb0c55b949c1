/*
 * Looks up one bill for an account number, keeps it for binding, and navigates to a web view of a
 * bill. ExecuteBillDetailCommand runs a fixed chain: a reachability probe, an empty check and a
 * format check on the account number, a DataModel fetch, JSON deserialization, and then a check of
 * the Error field. Each failure shows a dialog and returns null, so callers treat null as nothing
 * to show. IsLoading is reset on every exit path.
 */
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Plugin.Connectivity;
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Threading.Tasks;

namespace CyveVel.ViewModels
{
    public class BillEnquiryViewModel : BillEnquiryEntity
    {
        private readonly INavigationService _navigationService;


        public BillEnquiryEntity billDetails
        {
            get;
            private set;
        }

        DataModel dataModel = new DataModel();


        public BillEnquiryViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            _navigationService = navigationService;
        }

        public async Task<BillEnquiryEntity> ExecuteBillDetailCommand(string accountNumber)
        {
            // Validate Internet Connectivity
            var dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            try
            {
                IsLoading = true;
                // Reachability is checked first, so with no connection the user sees the
                // connection message even when the account number is empty. The probe uses port 80
                // and waits up to 5000 ms.
                var isRemoteReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isRemoteReachable)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                if (string.IsNullOrEmpty(accountNumber))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.please_enter_account_number, "");
                    return null;
                }

                if (!ClsCommon.IsValidAccountNumber(accountNumber))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.accountnumber_should_be_10_digits, "");
                    return null;
                }

                IsLoading = true;
                var billDetailsResult = await dataModel.GetBillDetails(accountNumber);
                // The parsed response is stored in billDetails before the Error check, so a failed
                // lookup still leaves the error response in the property while the method returns
                // null.
                billDetails = JsonConvert.DeserializeObject<BillEnquiryEntity>(billDetailsResult);

                if (!string.IsNullOrEmpty(billDetails.Error))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("", AppResources.wrong_account_number);
                    return null;
                }
                // The private setter of the auto-property raises no change notification itself, so
                // bindings are told here, and only after a successful lookup.
                RaisePropertyChanged(() => billDetails);
                IsLoading = false;
                return billDetails;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                // Any exception from the network call, the JSON parse or the Error access lands
                // here, and its message is shown under the connection-failure title.
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return null;
            }
        }

        public void ExecuteViewDetailCommand(string url)
        {
            _navigationService.NavigateTo("BillWebviewPage", url);
        }
    }
}
