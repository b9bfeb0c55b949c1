/*
 * Loads an account list and, for a chosen account, its bill history and payment history, keeping
 * each result in a property for binding. The fetch methods share one shape: a reachability probe;
 * for the history calls, an empty check and a format check on the account id; a DataModel call;
 * then JSON parsing. Failures show a dialog and return null, and IsLoading is reset on every exit.
 * The history responses carry a Status flag and a nested array, which is deserialized into a fresh
 * ObservableCollection. The constructor builds commands that wrap the account-list and
 * bill-history methods.
 */
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyveVel.ViewModels
{
    // BillHistory viewmodel
    public class BillHistoryViewModel : BillHistoryEntity
    {
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Holds the raw JToken elements of the response's Accounts array rather than typed
        /// entities. It keeps its previous value when a later fetch throws before the assignment.
        /// </summary>
        public Array accountList
        {
            get;
            private set;
        }
        DataModel dataModel = new DataModel();

        public ICommand LoadAccountListCommand { get; private set; }
        public ICommand BillDetailCommand { get; private set; }
        public ObservableCollection<BillHistoryEntity> billHistoryList
        {
            get;
            private set;
        }
        public ObservableCollection<BillHistoryEntity> paymentHistoryList
        {
            get;
            private set;
        }
      

        public BillHistoryViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            _navigationService = navigationService;

            // Command discards the returned result, so code using these commands sees the outcome
            // only through accountList and billHistoryList. The methods already catch their own
            // exceptions.
            LoadAccountListCommand = new Command(async () => await ExecuteAccountListCommand());
            BillDetailCommand = new Command<string>(async (parameter) => await ExecuteBillDetailsListCommand(parameter));
        }

        public async Task<Array> ExecuteAccountListCommand()
        {
            // Validate Internet Connectivity
            var dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            try
            {
                IsLoading = true;
                var isRemoteReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isRemoteReachable)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                IsLoading = true;

                var getAccount = await dataModel.GetAccountList();
                var jObject = JObject.Parse(getAccount);
                // If the response has no Accounts property, GetValue yields null and ToArray
                // throws. The catch then shows that exception's message.
                accountList= jObject.GetValue("Accounts").ToArray();

                IsLoading = false;
                return accountList;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return null;
            }
        }

        public async Task<ObservableCollection<BillHistoryEntity>> ExecuteBillDetailsListCommand(string accountId)
        {
            // Validate Internet Connectivity
            var dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            // Here IsLoading is set before the try block, unlike in the other methods. Every exit
            // path inside still resets it.
            IsLoading = true;
            try
            {
                var isRemoteReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isRemoteReachable)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                if (string.IsNullOrEmpty(accountId))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.please_enter_account_number, "");
                    return null;
                }

                if (!ClsCommon.IsValidAccountNumber(accountId))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.accountnumber_should_be_10_digits, "");
                    return null;
                }

                // The old collection is emptied before the request so that bound lists go blank
                // during loading. On success the property is replaced by a new instance rather
                // than refilled. On any failure it keeps the old instance, which is now empty.
                if (billHistoryList != null)
                {
                    billHistoryList.Clear();
                }
                IsLoading = true;
               string getBill = await dataModel.GetBillHistoryList(accountId);
  
                // An empty response returns null silently, with no dialog, unlike the other
                // failure paths.
                if (!string.IsNullOrEmpty(getBill))
                {
                    var jObject = JObject.Parse(getBill);
                    // Status decides success, and a missing Status makes the cast throw into the
                    // catch. For example, {"Status":false} shows the wrong-account message, while
                    // {"Status":true,"AccountBillHistoryDetails":[...]} fills the list.
                    var returnBillSuccess = (bool)jObject.GetValue("Status");
                    if (returnBillSuccess)
                    {
                        // The nested array is turned back into a JSON string and then deserialized
                        // again into the entity type.
                        billHistoryList = JsonConvert.DeserializeObject<ObservableCollection<BillHistoryEntity>>(jObject.GetValue("AccountBillHistoryDetails").ToString());
                        IsLoading = false;
                        return billHistoryList;
                    }
                    else
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox("", AppResources.wrong_account_number);
                        return null;
                    }
                }
                else
                {
                    IsLoading = false;
                    return null;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return null;
            }
        }

        /// <summary>
        /// Mirrors ExecuteBillDetailsListCommand step for step, but reads
        /// AccountPaymentHistoryDetails into paymentHistoryList. No command in this class wraps it.
        /// </summary>
        public async Task<ObservableCollection<BillHistoryEntity>> ExecutePaymentHistoryDetailsListCommand(string accountId)
        {
            // Validate Internet Connectivity
            var dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            try
            {
                IsLoading = true;
                var isRemoteReachable = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
                if (!isRemoteReachable)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }

                if (string.IsNullOrEmpty(accountId))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.please_enter_account_number, "");
                    return null;
                }

                if (!ClsCommon.IsValidAccountNumber(accountId))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.accountnumber_should_be_10_digits, "");
                    return null;
                }

                // Follows the same clearing rule as the bill history: the old instance is emptied,
                // then replaced on success.
                if (paymentHistoryList != null)
                {
                    paymentHistoryList.Clear();
                }
                IsLoading = true;
               string getPayment = await dataModel.GetPaymentHistoryList(accountId);
                if (!string.IsNullOrEmpty(getPayment))
                {

                    var jObject = JObject.Parse(getPayment);
                    var returnPaymentSuccess = (bool)jObject.GetValue("Status");
                    if (returnPaymentSuccess)
                    {
                        paymentHistoryList = JsonConvert.DeserializeObject<ObservableCollection<BillHistoryEntity>>(jObject.GetValue("AccountPaymentHistoryDetails").ToString());
                        IsLoading = false;
                        return paymentHistoryList;
                    }
                    else
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox("", AppResources.wrong_account_number);
                        return null;
                    }
                }

                else
                {
                    IsLoading = false;
                    return null;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                return null;
            }
        }

        /// <summary>
        /// Passes the URL as the navigation parameter to the page registered under this key. It is
        /// identical to the method in BillEnquiryViewModel.
        /// </summary>
        public void ExecuteViewDetailCommand(string url)
        {
            _navigationService.NavigateTo("BillWebviewPage", url);
        }
    }
}
