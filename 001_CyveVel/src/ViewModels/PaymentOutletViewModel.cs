/*
 * Loads payment outlet data through DataModel, turns the JSON replies into observable collections
 * with Json.NET, and navigates to the outlet detail and middle view pages. Each loader sets
 * IsLoading to true before its request and back to false on every exit, including when an
 * exception is rethrown. The three public list properties are replaced as a whole and announced
 * with RaisePropertyChanged so bound views pick up the new instance.
 * ExecutePaymentOutletByLocationCommand stores its parsed reply in paymentLocationObject, which
 * GetPaymentSubLocations later reads, so the location load must run before any sublocation lookup.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// IsLoading is not declared in this class and comes through the PaymentEntity base, so every
    /// loader here shares that one busy flag.
    /// </summary>
    public class PaymentOutletViewModel : PaymentEntity
    {
        public ObservableCollection<PaymentEntity> PaymentEntityList { get; private set; }
        public ObservableCollection<PaymentEntity> PaymentEntityDeatilsList { get; private set; }
        public ObservableCollection<PaymentLocationEntity> PaymentEntityLoactionList { get; private set; }
        DataModel dataModel = new DataModel();
        readonly INavigationService _navigationService;
        public ICommand PaymentOutletCommand { get; private set; }
        IDialogService UserDialog;
        /// <summary>
        /// Holds the whole parsed reply of the last location load; GetPaymentSubLocations indexes
        /// into its Outletlocation array instead of asking the server again.
        /// </summary>
        JObject paymentLocationObject;
        public PaymentOutletViewModel(INavigationService navigationService)
        {
            // UserDialog is resolved from the global service locator, so an IDialogService must be
            // registered before this view model is built.
            if (navigationService == null)
                throw new ArgumentNullException("navigationService");
            _navigationService = navigationService;
            UserDialog = ServiceLocator.Current.GetInstance<IDialogService>();
            PaymentOutletCommand = new Command<string>(parameter =>
            {
               
            });
        }

        public async Task<ObservableCollection<PaymentEntity>> ExecuteLoadPaymnetListCommand()
        {
            

            try
            {
                IsLoading = true;

                // The check aims at port 80 of a public host with a 5000 ms timeout; when it
                // fails, IsLoading is cleared before the dialog is shown and the method returns
                // null, so callers must handle a null result.
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
                {
                    
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(Resx.AppResources.internet_connection_required, Resx.AppResources.error);
                    return null;
                }

                string paymentOutletData = await dataModel.GetPaymetOutlets();
                // A null reply is not an error here: it shows the location services message and
                // yields null rather than throwing.
                if (paymentOutletData != null)
                {
                    
                    // A new collection instance replaces the old one, which is why the property
                    // change is raised right after instead of relying on collection change events.
                    PaymentEntityList = JsonConvert.DeserializeObject<ObservableCollection<PaymentEntity>>(paymentOutletData);
                    IsLoading = false;
                    RaisePropertyChanged(() => PaymentEntityList);
                    return PaymentEntityList;
                }
                else
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(Resx.AppResources.to_turn_on_settings_privacy_location_services_ixrinex, Resx.AppResources.this_feature_needs_access_to_location_services);
                    return null;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                throw ex;
            }
        }
        public async Task<ObservableCollection<PaymentEntity>> ExecuteLoadPaymnetDetailsListCommand(string categoryId,int startRow)
        {
            

            try
            {
            // The list is cleared without a notification; if the request or deserialization
            // throws, the property stays null until a later load succeeds.
            PaymentEntityDeatilsList = null;
            IsLoading = true;
           
                

                // The end index is startRow + 14, so each request asks for 15 rows starting at startRow;
                // for example, startRow 1 asks for rows 1 to 15 and startRow 16 for rows 16 to 30.
                string paymentOutletDetailData = await dataModel.GetPaymetOutletDetails(categoryId,startRow, startRow-1+15);
            PaymentEntityDeatilsList = JsonConvert.DeserializeObject<ObservableCollection<PaymentEntity>>(paymentOutletDetailData);
            IsLoading = false;
            RaisePropertyChanged(() => PaymentEntityDeatilsList);
            return PaymentEntityDeatilsList;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                throw ex;
            }
        }
        public async Task<ObservableCollection<PaymentEntity>> ExecuteLoadPaymnetDetailsListByParentIdCommand(string categoryId,string parentId, string locationId, int startRow)
        {
            

            try
            {
                PaymentEntityDeatilsList = null;
                IsLoading = true;

                // Uses the same 15-row window as the category-only version, with the results
                // narrowed by parent and location ids.
                string paymentOutletDetailData = await dataModel.GetPaymetOutletDetailsByParent(categoryId,parentId, locationId, startRow, startRow - 1 + 15);
                PaymentEntityDeatilsList = JsonConvert.DeserializeObject<ObservableCollection<PaymentEntity>>(paymentOutletDetailData);
                IsLoading = false;
                RaisePropertyChanged(() => PaymentEntityDeatilsList);
                return PaymentEntityDeatilsList;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                throw ex;
            }
        }
        public async Task<ObservableCollection<PaymentOutletMapViewEntity>> GetLocationByPaymentId(string outletId)
        {
            try
            {
                // No reachability check happens here; IsLoading is cleared if the request or
                // deserialization throws.
                IsLoading = true;
              
                string locationData = await dataModel.GetLocationByOutletId(outletId);
                // The result is returned but not stored in any property and no change is raised,
                // so the caller must use the returned collection directly.
                ObservableCollection<PaymentOutletMapViewEntity> locationResponse = JsonConvert.DeserializeObject<ObservableCollection<PaymentOutletMapViewEntity>>(locationData);
                IsLoading = false;
                return locationResponse;
            }
            catch (Exception e)
            {
                IsLoading = false;
                throw e;
            }
              
        }

        public async Task<ObservableCollection<PaymentOutletMapViewEntity>> GetConcernedSiteOffice(string accountnumber)
        {
            try
            {
                IsLoading = true;

                // Reachability is checked before the account number, so an offline device shows
                // the connection message even when no number was entered.
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(Resx.AppResources.internet_connection_required, Resx.AppResources.message);
                    return null;
                }

                // Null and empty numbers are rejected, but a number of only whitespace passes
                // through to the request.
                if (string.IsNullOrEmpty(accountnumber))
                {
                    IsLoading = false;
                    await UserDialog.ShowMessageBox(Resx.AppResources.please_enter_account_number, Resx.AppResources.message);
                    return null;
                }

                
                string locationData = await dataModel.GetConcernedSiteOffice(accountnumber);
                ObservableCollection<PaymentOutletMapViewEntity> locationResponse = JsonConvert.DeserializeObject<ObservableCollection<PaymentOutletMapViewEntity>>(locationData);
                IsLoading = false;
                return locationResponse;

            }
            catch (Exception e)
            {
                IsLoading = false;
                throw e;
            }

        }
        public async Task<ObservableCollection<PaymentLocationEntity>> ExecutePaymentOutletByLocationCommand(string categoryId)
        {
            

            try
            {
                IsLoading = true;
                

                
                var paymentOutletData = await dataModel.GetPaymentOutletsByLocation(categoryId);
                // JObject.Parse throws if the reply is not a JSON object, and GetValue returns
                // null when Outletlocation is missing, so the ToString call then throws; both
                // cases land in the catch below.
                paymentLocationObject = JObject.Parse(paymentOutletData);
                string locationList = paymentLocationObject.GetValue("Outletlocation").ToString();
                PaymentEntityLoactionList = JsonConvert.DeserializeObject<ObservableCollection<PaymentLocationEntity>>(locationList);
                IsLoading = false;
                RaisePropertyChanged(() => PaymentEntityLoactionList);
                return PaymentEntityLoactionList;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                throw ex;
            }
        }
        public async Task<ObservableCollection<PaymentLocationEntity>> GetPaymentSubLocations(int index)
        {

            try
            {
                IsLoading = true;
                // Relies on paymentLocationObject already being filled by
                // ExecutePaymentOutletByLocationCommand; if it is still null this throws, and an
                // index outside the Outletlocation array also throws.
                JObject subLocationObject = JObject.Parse(paymentLocationObject["Outletlocation"][index].ToString());
                // Replaces the bound list with the chosen entry's Listsubcategory array, while
                // paymentLocationObject keeps the full reply, so a later call with another index
                // still reads from the top-level list.
                string subCategoryList = subLocationObject.GetValue("Listsubcategory").ToString();
                PaymentEntityLoactionList = JsonConvert.DeserializeObject<ObservableCollection<PaymentLocationEntity>>(subCategoryList);
                IsLoading = false;
                RaisePropertyChanged(() => PaymentEntityLoactionList);
                return PaymentEntityLoactionList;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                throw ex;
            }
        }
        public virtual async Task ExecuteDetailPageCommand(string categoryId, string parentId, string locationId)
        {
            // The receiving page gets the ids packed in this fixed order of category, parent and
            // location, and must unpack them in the same order.
            string[] data = { categoryId, parentId, locationId };
            // The key must match a page configured in the navigation service, or navigation fails
            // at run time.
            _navigationService.NavigateTo("PaymentOutletDetails", data);
        }
        public async Task ExecuteMiddleViewPageCommand(string categoryId)
        {
            // Only the category id is passed on, as the single navigation parameter of the middle
            // view page.
            _navigationService.NavigateTo("PaymentOutletMiddleView", categoryId);
        }
    }

   
}
