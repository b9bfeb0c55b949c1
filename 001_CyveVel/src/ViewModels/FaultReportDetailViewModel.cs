/*
 * Fetches fault-report lookups and the person's account data, and submits new fault reports for
 * the view layer. Each public method follows the same steps: set IsLoading, check that a remote
 * host is reachable through the connectivity plugin, make one DataModel request, parse the JSON
 * string it returns, clear IsLoading and return the result. Exceptions raised inside each try are
 * caught and shown in a dialog, and the method returns null or false instead, so callers must
 * check the returned value. ExecuteFaultReportDetailsCommand is the one method that also keeps its
 * result in a bound property.
 */
using System;
using System.Threading.Tasks;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Views;
using System.Collections.ObjectModel;
using CyveVel.Helpers;
using System.Net.Http;
using Newtonsoft.Json;
using CyveVel.Resx;
using Microsoft.Practices.ServiceLocation;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace CyveVel.ViewModels
{
  /// <summary>
  /// IsLoading is not declared here, so it comes from FaultReportDetailEntity or a type above it;
  /// every method sets it before and clears it after its request.
  /// </summary>
  public class FaultReportDetailViewModel : FaultReportDetailEntity
  {
    readonly INavigationService _navigationService;
    /// <summary>
    /// Resolved from the global service locator rather than injected, so an IDialogService must be
    /// registered there before this view model is built.
    /// </summary>
    IDialogService dialog;
    /// <summary>
    /// Every request in this class goes through this one instance, and each view model has its own.
    /// </summary>
    private DataModel dataModel = new DataModel();

    /// <summary>
    /// Set only by ExecuteFaultReportDetailsCommand and null until that call succeeds; a failed or
    /// offline call leaves the earlier list in place.
    /// </summary>
    public ObservableCollection<FaultReportDetailEntity> faultReportEntityList { get; private set; }

    public FaultReportDetailViewModel(INavigationService navigationService)
    {
      // The dialog is resolved before the argument check, so the locator is used even when the
      // constructor then throws.
      dialog = ServiceLocator.Current.GetInstance<IDialogService>();

      if (navigationService == null)
      {
        throw new ArgumentNullException("navigationService");
      }
      _navigationService = navigationService;
    }

    public async Task<ObservableCollection<FaultReportDetailEntity>> ExecuteFaultReportDetailsCommand(string itemId)
    {
      try
      {
        IsLoading = true;
        // When the probe reports the host unreachable, the method shows the no-internet message
        // and returns null without calling DataModel.
        if (!(await CrossConnectivity.Current.IsRemoteReachable("www.google.com")))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
          return null;
        }

        IsLoading = true;
        var result = await dataModel.GetFaultReportDetails(itemId);
        // The reply must be a JSON array of FaultReportDetailEntity objects; any other shape
        // throws and ends in the catch block, and a JSON null gives a null list.
        faultReportEntityList = JsonConvert.DeserializeObject<ObservableCollection<FaultReportDetailEntity>>(result);
        IsLoading = false;

        // The property has a plain private setter that raises nothing, so bindings only refresh
        // through this explicit notification.
        RaisePropertyChanged(() => faultReportEntityList);

        return faultReportEntityList;

      }
      catch (Exception ex)
      {
        IsLoading = false;
        // Shows the exception's own message as the dialog text, where the location, department and
        // area lookups show a fixed try-later text.
        await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
        return null;
      }
    }


    /// <summary>
    /// The parsed list is handed back without being stored, so the caller must keep it.
    /// </summary>
    public async Task<ObservableCollection<LocationEntity>> GetFaultLoactionsCommand()
    {
      try
      {
        IsLoading = true;
        if (!(await CrossConnectivity.Current.IsRemoteReachable("www.google.com")))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
          return null;
        }

        IsLoading = true;
        var result = await dataModel.GetLoacations();
        var locationList = JsonConvert.DeserializeObject<ObservableCollection<LocationEntity>>(result);
        IsLoading = false;

        return locationList;

      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
        return null;
      }
    }

    public async Task<ObservableCollection<DepartmentEntity>> GetDepartmentsList()
    {
      try
      {
        IsLoading = true;
        if (!(await CrossConnectivity.Current.IsRemoteReachable("www.google.com")))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
          return null;
        }

        IsLoading = true;
        var result = await dataModel.GetDepartments();
        var departmentList = JsonConvert.DeserializeObject<ObservableCollection<DepartmentEntity>>(result);
        IsLoading = false;

        return departmentList;

      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
        return null;
      }
    }

    /// <summary>
    /// The connectivity check runs before the location check, so with no connection the user sees
    /// the no-internet message even when no location is chosen; with a connection, a null or empty
    /// locationId shows the select-location prompt and returns null with no request.
    /// </summary>
    public async Task<ObservableCollection<LocationEntity>> GetAreaList(string locationId)
    {
      try
      {
        IsLoading = true;

        if (!(await CrossConnectivity.Current.IsRemoteReachable("www.google.com")))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
          return null;
        }

        if (string.IsNullOrEmpty(locationId))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_select_the_fault_location, AppResources.error);
          return null;
        }

        IsLoading = true;
        var result = await dataModel.GetAreas(locationId);
        var areaList = JsonConvert.DeserializeObject<ObservableCollection<LocationEntity>>(result);
        IsLoading = false;
        return areaList;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
        return null;
      }
    }

    public async Task<PersonDetailsEntity> ExecutePersonDetailsCommand()
    {
      try
      {
        IsLoading = true;
        if (!(await CrossConnectivity.Current.IsRemoteReachable("www.google.com")))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
          return null;
        }

        IsLoading = true;
        var result = await dataModel.GetPersonDetails();
        PersonDetailsEntity personDetails = JsonConvert.DeserializeObject<PersonDetailsEntity>(result);
        IsLoading = false;

        return personDetails;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.connection_failure, AppResources.error);
        return null;
      }
    }

    /// <summary>
    /// Returns the items of the reply's "Accounts" array as JToken elements typed as Array. A false
    /// "Status" returns null with no dialog, so the caller cannot tell it from an error by the
    /// value alone.
    /// </summary>
    public async Task<Array> ExecuteAccountListCommand()
    {
      try
      {
        IsLoading = true;
        if (!(await CrossConnectivity.Current.IsRemoteReachable("www.google.com")))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
          return null;
        }

        IsLoading = true;
        JObject accountStatusResponse = JObject.Parse(await dataModel.GetAccountList());

        // A missing "Status" makes GetValue return null and this cast throw, which lands in the
        // catch block.
        bool Status = (bool)accountStatusResponse.GetValue("Status");
        if (!Status)
        {
          IsLoading = false;
          return null;
        }

        // If "Accounts" is absent, ToArray is called on null and throws, which also ends in the
        // catch.
        var accountList = accountStatusResponse.GetValue("Accounts").ToArray();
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

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure with its own prompt: connection,
    /// name, email present, email format, phone, department id, department name, description. For
    /// example, a name with an empty email shows the email-empty prompt and returns false with no
    /// request. The account number, location, area, coordinates and image pass through unchecked.
    /// </summary>
    public async Task<bool> SubmitFaultReportForm(string accountnumber, string consumerName, string email, string phone, string description, string departmentId, string departmentName, string faultLocation, string faultArea, string longitude, string latitude, string image)
    {
      try
      {
        IsLoading = true;

        if (!(await CrossConnectivity.Current.IsRemoteReachable("www.google.com")))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
          return false;
        }

        if (string.IsNullOrEmpty(consumerName))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_enter_a_name, AppResources.name_field_empty);
          return false;
        }

        if (string.IsNullOrEmpty(email))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_enter_the_email_id, AppResources.email_field_empty);
          return false;
        }

        // Reached only for a non-empty email; the format rule is whatever ClsCommon.IsValidEmail
        // applies.
        if (!ClsCommon.IsValidEmail(email))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_enter_a_valid_email, AppResources.message);
          return false;
        }

        if (string.IsNullOrEmpty(phone))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_enter_a_valid_mobile_number, AppResources.phone_number_field_empty);
          return false;
        }

        if (string.IsNullOrEmpty(departmentId))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_select_the_department, AppResources.department_field_empty);
          return false;
        }
        // Both the department id and its name must be set; either one empty shows the same
        // department prompt.
        if (string.IsNullOrEmpty(departmentName))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_select_the_department, AppResources.department_field_empty);
          return false;
        }

        if (string.IsNullOrEmpty(description))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_write_a_complaint, AppResources.complaint_textbox_empty);
          return false;
        }

        IsLoading = true;
        // All twelve values go to the server in one request. The reply must be a JSON object with
        // a boolean "Status", and anything else throws and shows the try-later message.
        JObject submitFaultReportForm = JObject.Parse(await dataModel.SubmitFaultReport(accountnumber, consumerName, email, phone, description, departmentId, departmentName, faultLocation, faultArea, longitude, latitude, image));
        bool Status = (bool)submitFaultReportForm.GetValue("Status");

        if (!Status)
        {
          IsLoading = false;
          // The server sends its error in two languages; only an exact, case-sensitive "en" picks
          // ErrorEn, and any other value picks ErrorAr.
          if (ClsCommon.Language.Equals("en"))
          {
            await dialog.ShowMessageBox(submitFaultReportForm.GetValue("ErrorEn").ToString(), AppResources.error);
          }
          else
          {
            await dialog.ShowMessageBox(submitFaultReportForm.GetValue("ErrorAr").ToString(), AppResources.error);
          }
          return false;
        }

        IsLoading = false;
        // True is returned only here, after the server answers with a true "Status".
        await dialog.ShowMessageBox(AppResources.your_ticket_has_been_submitted_successfully, AppResources.success);
        return true;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
        return false;
      }
    }
  }
}
