/*
 * Backs the profile screen. It loads the person's details, updates the address, email and mobile
 * number, changes the password, fetches mobile prefixes, the bill amount and the carbon footprint,
 * and navigates to account pages. The network methods share one set of steps: set IsLoading, probe
 * a remote host, call DataModel, read the JSON reply, clear IsLoading, and turn errors into a
 * dialog plus a null or false result. The update calls read a boolean "Status" and, when it is
 * false, show the server's ErrorEn or ErrorAr text chosen by ClsCommon.Language. Changing the
 * mobile number is split across two calls: SendMobileUpdateSms, then ConfirmMobileUpdate with the
 * received code.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Media;
using CyveVel.Helpers;
using CyveVel.Resx;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Ioc;
using Plugin.Settings;

namespace CyveVel.ViewModels
{
  /// <summary>
  /// IsLoading comes from PersonDetailsEntity or a type above it. Loaded details go into the
  /// personDetails property, not into this object's own inherited fields.
  /// </summary>
  public class MyProfilePageViewModel : PersonDetailsEntity
  {
    readonly INavigationService _navigationService;
    IDialogService dialog;

    /// <summary>
    /// Runs ExecutePersonDetailsCommand and discards the returned value; the loaded data stays
    /// available through personDetails.
    /// </summary>
    public ICommand PersonDetailsCommand { get; private set; }
    public PersonDetailsEntity personDetails { get; private set; }
    /// <summary>
    /// Every request in this class, including password change and billing, goes through this one
    /// DataModel instance.
    /// </summary>
    private DataModel loginDatamodel = new DataModel();

    public MyProfilePageViewModel(INavigationService navigationService)
    {
      if (navigationService == null)
      {
        throw new ArgumentNullException("navigationService");
      }
      _navigationService = navigationService;

      // ExecutePersonDetailsCommand catches its own exceptions, so running the command does not
      // surface an error beyond the dialog it shows.
      PersonDetailsCommand = new Command(async () =>
      {
        await ExecutePersonDetailsCommand();
      });

       // Resolved after the command is built; the command uses dialog only when it runs, and by
       // then this field is set.
       dialog = ServiceLocator.Current.GetInstance<IDialogService>();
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

        // The result is kept in personDetails as well as returned, and a failure leaves the
        // earlier value in place.
        personDetails = JsonConvert.DeserializeObject<PersonDetailsEntity>(await loginDatamodel.GetPersonDetails());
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
    /// This method and the other update methods below show a network or JSON error as a connection
    /// failure and clear IsLoading.
    /// </summary>
    public async Task<bool> UpdatePersonAddress(PersonDetailsEntity personDetails)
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

        // The parameter hides the property of the same name, so the object passed in is what goes
        // to DataModel, not the loaded personDetails.
        JObject updatePersonAddressResponse = JObject.Parse(await loginDatamodel.UpdatePersonAddressDetails(personDetails));

        if (!(bool)updatePersonAddressResponse.GetValue("Status"))
        {
          IsLoading = false;
          if (ClsCommon.Language.Equals("en"))
          {
            await dialog.ShowMessageBox(updatePersonAddressResponse.GetValue("ErrorEn").ToString(), AppResources.error);
          }
          else
          {
            await dialog.ShowMessageBox(updatePersonAddressResponse.GetValue("ErrorAr").ToString(), AppResources.error);
          }
          return false;
        }
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.successfully_updated, AppResources.success);
        return true;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.connection_failure, AppResources.error);
        return false;
      }
    }

    /// <summary>
    /// No separate empty check comes first, so a null or empty email is judged only by
    /// ClsCommon.IsValidEmail.
    /// </summary>
    public async Task<bool> UpdatePersonEmailId(string email)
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

        if (!ClsCommon.IsValidEmail(email))
        {
          IsLoading = false;
          await dialog.ShowMessageBox(AppResources.please_enter_a_valid_email, AppResources.message);
          return false;
        }

        JObject updateEmailIdResponse = JObject.Parse(await loginDatamodel.UpdatePersonEmailId(email));

        if (!(bool)updateEmailIdResponse.GetValue("Status"))
        {
          IsLoading = false;
          if (ClsCommon.Language.Equals("en"))
          {
            await dialog.ShowMessageBox(updateEmailIdResponse.GetValue("ErrorEn").ToString(), AppResources.error);
          }
          else
          {
            await dialog.ShowMessageBox(updateEmailIdResponse.GetValue("ErrorAr").ToString(), AppResources.error);
          }
          return false;
        }

        IsLoading = false;
        // On success the dialog text comes from the reply's "Error" field rather than a local
        // resource string.
        await dialog.ShowMessageBox(updateEmailIdResponse.GetValue("Error").ToString(), AppResources.success);

        return true;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.connection_failure, AppResources.error);
        return false;
      }
    }

    /// <summary>
    /// First of the two mobile-change steps. True only means the server accepted the request; no
    /// success dialog is shown, so the caller moves on to asking for the code.
    /// </summary>
    public async Task<bool> SendMobileUpdateSms(string mobile)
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

        if (string.IsNullOrEmpty(mobile))
        {
          IsLoading = false;
          // ShowMessageBox takes the message first and the title second, so the prompt appears as
          // the title over an empty message.
          await dialog.ShowMessageBox("", AppResources.enter_your_mobile_number);
          return false;
        }

        JObject sendCodeResponse = JObject.Parse(await loginDatamodel.SendMobileUpdateSms(mobile));

        if (!(bool)sendCodeResponse.GetValue("Status"))
        {
          IsLoading = false;
          if (ClsCommon.Language.Equals("en"))
          {
            await dialog.ShowMessageBox(sendCodeResponse.GetValue("ErrorEn").ToString(), AppResources.error);
          }
          else
          {
            await dialog.ShowMessageBox(sendCodeResponse.GetValue("ErrorAr").ToString(), AppResources.error);
          }
          return false;
        }
        IsLoading = false;
        return true;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.connection_failure, AppResources.error);
        return false;
      }
    }

    /// <summary>
    /// Loads the mobile number prefixes from the "Prefixs" array.
    /// </summary>
    public async Task<Array> ExecuteMobilePrefixListCommand()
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
        JObject prefixResponse = JObject.Parse(await loginDatamodel.GetMobilecodes());
        // No "Status" is read here; a reply without "Prefixs" makes ToArray throw, and the
        // exception text is shown.
        var prefixes = prefixResponse.GetValue("Prefixs").ToArray();
        IsLoading = false;
        return prefixes;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
        return null;
      }
    }

    /// <summary>
    /// The reply is read straight into AccountEntity with no "Status" check, so the caller gets
    /// whatever fields the server sent.
    /// </summary>
    public async Task<AccountEntity> GetMonthlyBillAmount()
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

        var accountDetailsResult = await loginDatamodel.GetMonthlyBillAmount();
        AccountEntity accountDetails = JsonConvert.DeserializeObject<AccountEntity>(accountDetailsResult);
        IsLoading = false;
        return accountDetails;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
        return null;
      }
    }
    /// <summary>
    /// Returns the raw reply string unparsed, so its format is left to the caller; null means no
    /// connection or an error that has already been shown.
    /// </summary>
    public async Task<string> GetCarbonFootprint(string AccountNumber)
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

        var carbonFootprintResult = await loginDatamodel.GetCarbonFootprint(AccountNumber);
        IsLoading = false;
        return carbonFootprintResult;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
        return null;
      }
    }

    /// <summary>
    /// Second mobile-change step. Only the code is checked; mobile is passed on as given. For
    /// example, an empty code shows the enter-code prompt and returns false without a request.
    /// </summary>
    public async Task<bool> ConfirmMobileUpdate(string mobile, string code)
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

        if (string.IsNullOrEmpty(code))
        {
          IsLoading = false;
          await dialog.ShowMessageBox("", AppResources.enter_sms_code);
          return false;
        }

        JObject confirmMobileResponse = JObject.Parse(await loginDatamodel.ConfirmMobileUpdate(mobile, code));

        if (!(bool)confirmMobileResponse.GetValue("Status"))
        {
          IsLoading = false;
          if (ClsCommon.Language.Equals("en"))
          {
            await dialog.ShowMessageBox(confirmMobileResponse.GetValue("ErrorEn").ToString(), AppResources.error);
          }
          else
          {
            await dialog.ShowMessageBox(confirmMobileResponse.GetValue("ErrorAr").ToString(), AppResources.error);
          }
          return false;
        }
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.successfully_updated, AppResources.success);
        return true;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.connection_failure, AppResources.error);
        return false;
      }
    }

    /// <summary>
    /// Has no connectivity check; a false Status asks the user to try later.
    /// </summary>
    public async Task ChangePassword(string oldPassword, string newPassword)
    {
      try
      {
        IsLoading = true;
        // If the reply is JSON null, response is null and reading Status throws, which ends in the
        // connection-failure dialog.
        LoginEntity response = JsonConvert.DeserializeObject<LoginEntity>(await loginDatamodel.ChangePassword(oldPassword, newPassword));

        if (response.Status)
        {
          // Keeps the locally stored password in step with the server so later use of
          // ClsCommon.LoginUserPassword sends the new one, after a restart too.
          ClsCommon.LoginUserPassword = newPassword;
          Settings.LoginUserPassword = newPassword;
          await dialog.ShowMessageBox("", AppResources.password_changed_successfully);
        }
        else
        {
          await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.error);
        }

        // IsLoading clears only after the awaited dialog call returns, whereas the other methods
        // here clear it before showing their dialog.
        IsLoading = false;
      }
      catch (Exception ex)
      {
        IsLoading = false;
        await dialog.ShowMessageBox(AppResources.connection_failure, AppResources.error);
      }
    }

    /// <summary>
    /// Page keys passed to NavigateTo must match the keys registered with the navigation service.
    /// </summary>
    public void ExecutPayBillPageCommand()
    {
      _navigationService.NavigateTo("payBillPage");
    }

    public void ExecutBillHistoryPageCommand()
    {
      // Both history pages receive the parameter 1, and the target page decides what it means.
      _navigationService.NavigateTo("BillHistoryPage", 1);
    }

    public void ExecutPaymentHistoryPageCommand()
    {
      _navigationService.NavigateTo("PaymentHistoryPage", 1);
    }

    /// <summary>
    /// Navigates without a parameter, as the pay-bill and accounts pages also do.
    /// </summary>
    public void CarbonfootprintPageCommand()
    {
      _navigationService.NavigateTo("CarbonFootPrintPage");
    }

    public void ExecutAccountsViewPageCommand()
    {
      _navigationService.NavigateTo("AccountsPage");

    }
  }
}
