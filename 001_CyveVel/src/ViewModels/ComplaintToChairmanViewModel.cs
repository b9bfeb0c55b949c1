/*
 * Runs the complaint-to-chairman screens: each public method checks internet reachability,
 * validates the user's input, calls DataModel, parses the JSON string it returns and tells the
 * user the outcome through the dialog service. Each method sets IsLoading to true on entry and
 * back to false before every return, including the catch path. On any failure the user has already
 * seen a message box, and the method returns null or false, so callers only need to test the
 * result. Submit and update replies are read for Status, ErrorEn or ErrorAr, and ReferenceNo.
 * GetComplintDetails also keeps the fetched record on complaintDetails for binding.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// IsLoading and RaisePropertyChanged, used throughout, are inherited from
    /// ComplaintDetailsEntity or its bases rather than declared here.
    /// </summary>
    public class ComplaintToChairmanViewModel : ComplaintDetailsEntity
    {
        private readonly GalaSoft.MvvmLight.Views.INavigationService _navigationService;
        /// <summary>
        /// Holds the concrete DialogService type, so the constructor's cast throws
        /// InvalidCastException if the container has a different IDialogService registered.
        /// </summary>
        private DialogService dialog;
        public ComplaintDetailsEntity complaintDetails { get; private set; }
        /// <summary>
        /// Every server call goes through this per-instance DataModel, and its methods return raw
        /// JSON strings that are parsed in this class.
        /// </summary>
        DataModel dataModel = new DataModel();

        /// <summary>
        /// Initializes a new instance of the ViewModel class.
        /// </summary>
        public ComplaintToChairmanViewModel(GalaSoft.MvvmLight.Views.INavigationService navigationService)
        {
            if (navigationService == null)
                throw new ArgumentNullException("navigationService");

             _navigationService = navigationService;
            // The dialog service is resolved from the service locator once, at construction, so
            // IDialogService must be registered before this view model is created.
            dialog = (DialogService)Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<GalaSoft.MvvmLight.Views.IDialogService>();
        }

        /// <summary>
        /// Get complaint type
        /// </summary>
        public async Task<ObservableCollection<ComplaintTypeEntity>> GetComplaintList()
        {
            try
            {
                IsLoading = true;
                // The reachability probe connects to that host on port 80 and waits at most 5000
                // ms; on false the server is never called and null is returned after the message.
                if (await CrossConnectivity.Current.IsRemoteReachable("www.google.com", port: 80, msTimeout: 5000) == false)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }
                else
                {
                    IsLoading = true;
                    string result = await dataModel.GetComplaintTypes();
                    // If the reply is not valid JSON, JsonConvert throws and the catch shows the
                    // try-later message; a reply of JSON null returns null with no message.
                    ObservableCollection<ComplaintTypeEntity> ComplaintTypeList = JsonConvert.DeserializeObject<ObservableCollection<ComplaintTypeEntity>>(result);
                    IsLoading = false;
                    return ComplaintTypeList;
                }

            }
            catch (Exception e)
            {
                // Any failure in the probe, the server call or the parse ends here, so the caller
                // gets the same null as in the no-connection case.
                IsLoading = false;
                await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
                return null;
            }
        }

        /// <summary>
        /// Submit complaint details to chairman 
        /// </summary>
        public async Task<bool> SubmitDetailsCahirman(string consumerName,string email, string phone,string description,string departmentId,string subject)
        {
            try
            {
                IsLoading = true;
                if (await CrossConnectivity.Current.IsRemoteReachable("www.google.com", port: 80, msTimeout: 5000) == false)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }
                else
                {
                    if (string.IsNullOrEmpty(consumerName))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_enter_a_name, AppResources.name_field_empty);
                        return false;
                    }
                    else if (String.IsNullOrEmpty(email))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_enter_an_email_address, AppResources.email_field_empty);
                        return false;
                    }
                    else if(!ClsCommon.IsValidEmail(email))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_enter_a_valid_email, AppResources.message);
                        return false;
                    }
                    else if (string.IsNullOrEmpty(phone))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_enter_a_valid_mobile_number, AppResources.phone_number_field_empty);
                        return false;
                    }
                    else if (String.IsNullOrEmpty(departmentId))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_select_type, AppResources.type_field_empty);
                        return false;
                    }
                    else if (String.IsNullOrEmpty(subject))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_enter_the_subject, AppResources.subject_field_empty);
                        return false;
                    }
                    else if (String.IsNullOrEmpty(description))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_write_a_complaint, AppResources.complaint_textbox_empty);
                        return false;
                    }
                    else
                    {
                        IsLoading = true;
                        // DataModel takes name, phone, email, subject, description, departmentId,
                        // which differs from this method's own parameter order, so keep the
                        // arguments matched when editing either signature.
                        string ticketDetails = await dataModel.CreateCommunicateWithChairman(consumerName, phone, email, subject, description, departmentId);
                        // JObject.Parse throws on a reply that is not a JSON object, and the
                        // (bool) cast throws when Status is missing or null; both end in the catch
                        // block's generic message.
                        JObject json = JObject.Parse(ticketDetails);
                        if (!(bool)json.GetValue("Status"))
                        {
                            IsLoading = false;
                            // A Language of exactly "en" shows the English error text, and any
                            // other value shows the Arabic one.
                            if(ClsCommon.Language.Equals("en"))
                            {
                                await dialog.ShowMessageBox(json.GetValue("ErrorEn").ToString(), AppResources.error);
                                
                            }
                            else
                            {
                                await dialog.ShowMessageBox(json.GetValue("ErrorAr").ToString(), AppResources.error);

                            }
                            return false;
                        }
                        else
                        {
                            IsLoading = false;
                            // ReferenceNo is read with ?. so that a missing field does not throw;
                            // the user then sees the success text ending in " - " with no id after
                            // it.
                            await dialog.ShowMessageBox(AppResources.your_complaint_has_been_submitted_successfully_please_save_the_ref_id + " - " + json.GetValue("ReferenceNo")?.ToString(), AppResources.success);
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Also reached when the server reply cannot be read, so a submission the server
                // accepted can still be reported to the user as a connection failure.
                IsLoading = false;
                await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
                return false;
            }
        }

        /// <summary>
        /// Add comment to chairman complaint
        /// </summary>
        public async Task<bool> UpdateDetailsCahirman(string Refnumber,string SenderAndReciver,string details)
        {
            try
            {
                IsLoading = true;
                if (await CrossConnectivity.Current.IsRemoteReachable("www.google.com", port: 80, msTimeout: 5000) == false)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }
                else
                {
                    if (string.IsNullOrEmpty(details))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_enter_communicate_back_field, AppResources.communicate_back_field_is_empty);
                        return false;
                    }
                    else
                    {
                        IsLoading = true;
                        string result = await dataModel.UpdateCommunicateWithChairman(Refnumber, SenderAndReciver, details);
                        // This reply is handled like the submit reply: Status decides the path,
                        // and a missing Status or unparseable JSON falls into the catch.
                        JObject json = JObject.Parse(result);
                        if (!(bool)json.GetValue("Status"))
                        {
                            IsLoading = false;
                            // Uses the same language rule as submit: "en" selects ErrorEn and any
                            // other value selects ErrorAr.
                            if (ClsCommon.Language.Equals("en"))
                            {
                                await dialog.ShowMessageBox(json.GetValue("ErrorEn").ToString(), AppResources.error);

                            }
                            else
                            {
                                await dialog.ShowMessageBox(json.GetValue("ErrorAr").ToString(), AppResources.error);

                            }
                            return false;
                        }
                        else
                        {
                            IsLoading = false;
                            // No reference number is read from this reply; success depends only on
                            // Status.
                            await dialog.ShowMessageBox(AppResources.your_feedback_has_been_submitted_successfully_we_will_get_back, AppResources.success);
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                IsLoading = false;
                await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.connection_failure);
                return false;
            }
        }

        /// <summary>
        /// Method to get complaint details based on Refnumber
        /// </summary>
        /// <param name="RefNumber">complaint reference number</param>
        public async Task<ComplaintDetailsEntity> GetComplintDetails(string RefNumber)
        {
            try
            {
                IsLoading = true;
                if (await CrossConnectivity.Current.IsRemoteReachable("www.google.com", port: 80, msTimeout: 5000) == false)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }
                else if (String.IsNullOrEmpty(RefNumber))
                {
                    IsLoading = false;
                    // The message box is shown with an empty caption here and for the
                    // invalid-reference case below.
                    await dialog.ShowMessageBox(AppResources.please_enter_the_reference_id, "");
                    return null;
                }
                else
                {
                    IsLoading = true;
                    string result = await dataModel.GetComplaintDetails(RefNumber);
                    // The parsed result is kept on complaintDetails so bound views can read it; a
                    // failed lookup still overwrites it before the check below.
                    complaintDetails = JsonConvert.DeserializeObject<ComplaintDetailsEntity>(result);
                    // An unknown reference is detected by a record with no ConsumerName, not by a
                    // status flag. If the reply is JSON null, complaintDetails is null, this line
                    // throws NullReferenceException, and the catch shows that exception's message.
                    if (string.IsNullOrEmpty(complaintDetails.ConsumerName))
                    {
                        IsLoading = false;
                        await dialog.ShowMessageBox(AppResources.please_enter_the_valid_reference_id, "");
                        return null;
                    }
                    else
                    {
                        // Change notification is raised only on a successful lookup, so bound
                        // views refresh only when a valid record has been stored.
                        RaisePropertyChanged(() => complaintDetails);
                        IsLoading = false;
                        return complaintDetails;
                    }
                }
            }
            catch (Exception e)
            {
                IsLoading = false;
                // Unlike the other methods, this catch shows the exception's own message rather
                // than the generic try-later text.
                await dialog.ShowMessageBox(e.Message, AppResources.connection_failure);
                return null;
            }
        }
    }
}
