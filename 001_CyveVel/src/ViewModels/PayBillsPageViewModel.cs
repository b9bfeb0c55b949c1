/*
 * Drives the bill payment page by fetching payable accounts and bill details through one
 * DataModel, checking the page's payment summary against the per-account figures, and then
 * requesting and recording a payment id. It also lists, saves and removes personal accounts using
 * an access token fetched first. Every async method follows the same steps: set the inherited
 * IsLoading flag, check that a remote host is reachable, call the data model, deserialize the JSON
 * reply and clear IsLoading. On any failure it shows a dialog and returns null. The two
 * collections are replaced whole and announced with RaisePropertyChanged, and navigation only
 * hands page keys and arguments to the injected navigation service.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using CyveVel.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace CyveVel.ViewModels
{
    public class PayBillsPageViewModel : PayBillEntity
    {
        /// <summary>
        /// Single data-model instance shared by every service call in this view model; each call
        /// awaits it in turn, and no method runs two calls at once.
        /// </summary>
        private DataModel dataModel = new DataModel();
        /// <summary>
        /// for dail dialog
        /// </summary>
        IDialogService dialog = ServiceLocator.Current.GetInstance<IDialogService>();
        /// <summary>
        /// Set only in the constructor and used by the two navigation methods; the constructor
        /// rejects null, so those methods can call it without a check.
        /// </summary>
        private readonly INavigationService _navigationService;

        #region accountsEntityList
        /// <summary>
        /// Null until the first successful load, then replaced by a new deserialized collection on
        /// each load rather than appended to; the private setter means only this class assigns it.
        /// </summary>
        public ObservableCollection<PayBillEntity> accountsEntityList { get; private set; }
        #endregion
        #region PersonalAccountEntityList
        /// <summary>
        /// Assigned only by ExecuteLoadPersonalAccountDeatils; the add and delete methods raise its
        /// change notification but do not modify it.
        /// </summary>
        public ObservableCollection<PersonalAccountEntity> personalAccountsList { get; private set; }
        #endregion
        public PayBillsPageViewModel(INavigationService navigationService)
        {

            if (navigationService == null)
                throw new ArgumentNullException("navigationService");

            this._navigationService = navigationService;
        }

		/// <summary>
		/// Getting all account list
		/// </summary>
		public async Task<ObservableCollection<PayBillEntity>> ExecuteLoadAccountList()
        {
            // Returns the freshly deserialized list, or null in three cases: host unreachable,
            // empty reply, or any exception. Each case shows its own dialog first.
            try
            {
                IsLoading = true;
                // A false result stops before any service call; an exception thrown by the check
                // itself falls through to the catch and shows the connection-failure dialog
                // instead.
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com"))
                {
                    IsLoading = false;
                    // Display Alert Message : Inform user about internet connection
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.internet_connection_required, CyveVel.Resx.AppResources.error);
                    return null;
                }
                IsLoading = true;
                string accountsResult = await dataModel.GetAccountsForPayment();
                // A null or empty reply is read as "no accounts linked", not as an error.
                if (string.IsNullOrEmpty(accountsResult))
                {
                    IsLoading = false;
                    // Display Alert Message : No accounts linked with this user
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.user_does_not_have_any_accounts, "");
                    return null;
                }
                else
                {
                    // A reply of the JSON literal null deserializes to a null collection, which is
                    // stored and returned with no message.
                    accountsEntityList = JsonConvert.DeserializeObject<ObservableCollection<PayBillEntity>>(accountsResult);
                    IsLoading = false;
                    // The auto-property setter raises nothing itself, so bound views refresh only
                    // because of this explicit notification.
                    RaisePropertyChanged(() => accountsEntityList);
                    return accountsEntityList;
                }
            }
            catch (Exception ex)
            {
                // Also catches JSON parse failures, so a malformed reply shows the exception text
                // under the connection-failure title.
                IsLoading = false;
                // Display message: due to some technical error contact fail
                await dialog.ShowMessageBox(ex.Message, CyveVel.Resx.AppResources.connection_failure);
                return null;
            }
        }

		/// <summary>
		/// Adding the account detail
		/// </summary>
		public async Task<PayBillEntity> ExecuteAddAccount(string accountNumber)
        {
            try
            {
                IsLoading = true;
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com"))
                {
                    IsLoading = false;
                    // Display Alert Message : Inform user about internet connection
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.internet_connection_required, CyveVel.Resx.AppResources.error);
                    return null;
                }
                // Checks run in order: connectivity, then empty input, then format through
                // ClsCommon.IsValidAccountNumber. An empty number therefore still needs the
                // reachability check to pass before its message appears.
                if (string.IsNullOrEmpty(accountNumber))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("", CyveVel.Resx.AppResources.please_enter_account_number);
                    return null;
                }
                if (!ClsCommon.IsValidAccountNumber(accountNumber))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.accountnumber_should_be_10_digits, "");
                    return null;
                }
                IsLoading = true;
                // The entity returned is not added to accountsEntityList here; the caller decides
                // what to do with it.
                string billDetailResult = await dataModel.GetBillDetails(accountNumber);
                if (string.IsNullOrEmpty(billDetailResult))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("", CyveVel.Resx.AppResources.user_does_not_have_any_accounts);
                    return null;
                }
                PayBillEntity billdetails = JsonConvert.DeserializeObject<PayBillEntity>(billDetailResult);
                // The service signals a bad account number with a non-empty Error field in an
                // otherwise valid reply, which is distinct from the empty-reply case above.
                if (!string.IsNullOrEmpty(billdetails.Error))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.wrong_account_number, CyveVel.Resx.AppResources.error);
                    return null;
                }
                IsLoading = false;
                return billdetails;

            }
            catch (Exception ex)
            {
                IsLoading = false;
                // Display message: due to some technical error contact fail
                await dialog.ShowMessageBox(ex.Message, CyveVel.Resx.AppResources.connection_failure);
                return null;
            }
        }
        /// <summary>
        /// to check duplication and amount cost
        /// </summary>
        public async Task<bool> CheckCaliculation(string amount,string cardcharge,string total,string knowledgeFee,string sno,string accounts,string amounts,string knowledgeFees)
        {
            // Items are trimmed before comparing, so "123, 123" counts as a duplicate and fails.
            // The method contains no await, so it completes synchronously despite returning a
            // Task.
            string[] accountNumbers = accounts.Split(',').Select(account => account.Trim()).ToArray();

            if (accountNumbers.Length != accountNumbers.Distinct().Count())
            {
                return false;
            }

            // The amounts are the service's, and the page writes its totals, with a '.'.
            double _amounts = amounts.Split(',').Sum(value => double.Parse(value, CultureInfo.InvariantCulture));
            // double.Parse throws on an empty item such as "10,,5" or a null list. Inside
            // GetPaymentId that exception reaches its catch block rather than producing a false
            // result.
            double _knowledgefees= knowledgeFees.Split(',').Sum(value => double.Parse(value, CultureInfo.InvariantCulture));
            // The comparisons are exact string matches against two-decimal invariant formatting.
            // For example, amounts "100,50.5" sum to 150.5 and format as "150.50", so an amount of
            // "150.5" fails.
            if (!amount.Equals(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", _amounts)))
            {
                return false;
            }
            if (!knowledgeFee.Equals(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", _knowledgefees)))
            {
                return false;
            }
            // The card charge is 1.25% of amounts plus fees. For example, 150.5 + 4 = 154.5, times
            // 0.0125 gives 1.93125, which formats as "1.93".
            var _cardcharge = ((_amounts + _knowledgefees) * 0.0125);
            if (!cardcharge.Equals(string.Format(CultureInfo.InvariantCulture, "{0:0.00}",_cardcharge)))
            {
                return false;
            }
            // The total adds the card charge after rounding it to two decimals, not the raw
            // product. Continuing the example, 154.5 + 1.93 = 156.43, which must match the page's
            // total "156.43".
            var _total = ( (_amounts + _knowledgefees) + Convert.ToDouble(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", _cardcharge), CultureInfo.InvariantCulture));
            if (!total.Equals(string.Format(CultureInfo.InvariantCulture, "{0:0.00}",_total)))
            {
                return false;
            }
            return true;
        }
		/// <summary>
		/// Getting PaymentId
		/// </summary>
		public async Task<string> GetPaymentId(string amount,string cardcharge,string total,string knowledgeFee,string sno,string accounts,string amounts,string knowledgeFees)
        {
            try
            {
                // Order: connectivity, empty-field checks, recalculation, payment-id request, then
                // recording the details. The id is returned only after all of them pass.
                IsLoading = true;
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com"))
                {
                    IsLoading = false;
                    // Display Alert Message : Inform user about internet connection
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.internet_connection_required, CyveVel.Resx.AppResources.error);
                    return null;
                }
                // These four checks share one "select an account" message. knowledgeFee,
                // knowledgeFees, accounts and sno are not checked here, so a null among them
                // surfaces through CheckCaliculation's exceptions.
                if (string.IsNullOrEmpty(amount))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("", CyveVel.Resx.AppResources.please_select_any_account);
                    return null;
                }
                if (string.IsNullOrEmpty(cardcharge))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("", CyveVel.Resx.AppResources.please_select_any_account);
                    return null;
                }
                if (string.IsNullOrEmpty(total))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("", CyveVel.Resx.AppResources.please_select_any_account);
                    return null;
                }
                if (string.IsNullOrEmpty(amounts))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("", CyveVel.Resx.AppResources.please_select_any_account);
                    return null;
                }
                // Recomputes the summary from the per-account lists so that a stale or edited page
                // total is rejected before any payment id is requested.
                if(!await CheckCaliculation(amount, cardcharge, total, knowledgeFee, sno, accounts, amounts, knowledgeFees))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox("Please refresh your page", "Incorrect calculation");
                    return null;
                }
                IsLoading = true;
                // A null or non-object reply makes JObject.Parse throw, which ends in the catch
                // block.
                JObject jsonresult = JObject.Parse(await dataModel.GetBillPaymentId(amount, cardcharge, total, knowledgeFee));

                // A missing or null Status token makes the bool cast throw, which also lands in
                // the catch.
                if (!(bool)jsonresult.GetValue("Status"))
                {
                    IsLoading = false;
        
                    // Only the exact value "en" selects ErrorEn; every other language value shows
                    // ErrorAr.
                    if (ClsCommon.Language.Equals("en"))
                    {
                        await dialog.ShowMessageBox(jsonresult.GetValue("ErrorEn").ToString(), CyveVel.Resx.AppResources.error);
                    }
                    else
                    {
                        await dialog.ShowMessageBox(jsonresult.GetValue("ErrorAr").ToString(), CyveVel.Resx.AppResources.error);
                    }
                    return null;
                }
                // Links the new payment id to sno, the account list, the amounts and the fees. A
                // reply of "0" means the record was not saved, and the id is then withheld from
                // the caller.
                if ((await dataModel.InsertPaymentDetails(sno, jsonresult.GetValue("SavedPaymentID").ToString(), accounts, amounts, knowledgeFees)).Equals("0")){
                    IsLoading = false;
                    // Display Alert Message : Something went wrong
                    await dialog.ShowMessageBox("", CyveVel.Resx.AppResources.please_try_later);
                    return null;
                }
                IsLoading = false;
                return jsonresult.GetValue("SavedPaymentID").ToString();

            }
            catch (Exception ex)
            {
                IsLoading = false;
                // Display message: due to some technical error contact fail
                await dialog.ShowMessageBox(ex.Message, CyveVel.Resx.AppResources.connection_failure);
                return null;
            }      
        }
		/// <summary>
		/// To do payment 
		/// </summary>
		public void ExecutPaymentBillPageCommand(string[] data)
        {           
            // The string must match a page key known to the navigation service; data goes through
            // unchanged as the navigation parameter.
            _navigationService.NavigateTo("PaymentWebviewPage", data);                     
        }
		/// <summary>
		/// To view bill details
		/// </summary>
		public void ExecuteViewDetailCommand(string url)
        {            
            // The bill URL is passed as the navigation parameter of the bill web view page.
            _navigationService.NavigateTo("BillWebviewPage", url);                                
        }


        #region PayBillsPage Personal Accounts Method


        /// <summary>
        /// Fetching personal account details
        /// </summary>
        public async Task<ObservableCollection<PersonalAccountEntity>> ExecuteLoadPersonalAccountDeatils()
        {
            try
            {
                IsLoading = true;
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com"))
                {
                    IsLoading = false;
                    // Display Alert Message : Inform user about internet connection
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.internet_connection_required, CyveVel.Resx.AppResources.error);
                    return null;
                }
                IsLoading = true;
                // The personal-account calls authorize with this token's access_token; each method
                // fetches a new token rather than keeping one.
                string tokenResult = await dataModel.GetServiceTokenForFaq();
                
                FaqEntity token = JsonConvert.DeserializeObject<FaqEntity>(tokenResult);
                // A reply that deserializes to null ends the method with no dialog, unlike the
                // other failure paths.
                if (token != null) {
                    string accessToken = token.access_token;
                    string personalAccountDetailsResult = await dataModel.GetSavedAccountByPersonId(accessToken);
                    // Replaces the whole collection; a JSON null reply leaves it null and returns
                    // null.
                    personalAccountsList = JsonConvert.DeserializeObject<ObservableCollection<PersonalAccountEntity>>(personalAccountDetailsResult);
                    IsLoading = false;
                    RaisePropertyChanged(() => personalAccountsList);
                    return personalAccountsList;
                }
                else {
                    IsLoading = false;
                    return null;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                // Display message: due to some technical error contact fail
                await dialog.ShowMessageBox(ex.Message, CyveVel.Resx.AppResources.connection_failure);
                return null;
            }
        }

        /// <summary>
        /// Adding perosnal accounts details
        /// </summary>
        public async Task<PersonalAccountEntity> AddPersonalAccountDeatils(string accountId, string name, string isupdate)
        {
            try
            {
                IsLoading = true;
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com"))
                {
                    IsLoading = false;
                    // Display Alert Message : Inform user about internet connection
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.internet_connection_required, CyveVel.Resx.AppResources.error);
                    return null;
                }
                IsLoading = true;
                string tokenResult = await dataModel.GetServiceTokenForFaq();

                FaqEntity token = JsonConvert.DeserializeObject<FaqEntity>(tokenResult);
                if (token != null)
                {
                    string accessToken = token.access_token;

                    // isupdate is passed through as a string without being interpreted here.
                    string createPersonalAccountResult = await dataModel.CreateAccountPersonRelation(accessToken, accountId, name, isupdate);
                    PersonalAccountEntity accountEntity = JsonConvert.DeserializeObject<PersonalAccountEntity>(createPersonalAccountResult);
                    IsLoading = false;
                    // The returned entity is not inserted into personalAccountsList; this
                    // notification only makes bindings re-read the current list.
                    RaisePropertyChanged(() => personalAccountsList);
                    return accountEntity;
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
                // Display message: due to some technical error contact fail
                await dialog.ShowMessageBox(ex.Message, CyveVel.Resx.AppResources.connection_failure);
                return null;
            }
        }

        /// <summary>
        /// Deleting the saved personal account
        /// </summary>
        public async Task<PersonalAccountEntity> DeletePersonalAccount(string accountId)
        {
            try
            {
                IsLoading = true;
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com"))
                {
                    IsLoading = false;
                    // Display Alert Message : Inform user about internet connection
                    await dialog.ShowMessageBox(CyveVel.Resx.AppResources.internet_connection_required, CyveVel.Resx.AppResources.error);
                    return null;
                }
                IsLoading = true;
                string tokenResult = await dataModel.GetServiceTokenForFaq();

                FaqEntity token = JsonConvert.DeserializeObject<FaqEntity>(tokenResult);
                if (token != null)
                {
                    string accessToken = token.access_token;

                    // The deleted relation is not removed from personalAccountsList here; the
                    // caller gets the deserialized reply and must refresh the list itself, for
                    // example by reloading it.
                    string deletePersonalAccountResult = await dataModel.DeleteAccountPersonRelation(accessToken, accountId);
                    PersonalAccountEntity accountEntity = JsonConvert.DeserializeObject<PersonalAccountEntity>(deletePersonalAccountResult);
                    IsLoading = false;
                    RaisePropertyChanged(() => personalAccountsList);
                    return accountEntity;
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
                // Display message: due to some technical error contact fail
                await dialog.ShowMessageBox(ex.Message, CyveVel.Resx.AppResources.connection_failure);
                return null;
            }
         }
        #endregion

    }
}
