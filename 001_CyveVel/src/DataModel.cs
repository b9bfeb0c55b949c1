/*
 * Wraps the app's calls to a remote web API and hands back each reply as a raw string for the
 * caller to parse. Most public methods build a relative path with a query string, or a form body,
 * and pass it to GetData or GetPostData. Those helpers put Severurl in front and send the request
 * through the one shared HttpClient, which carries the Basic authorization set in the constructor.
 * Many paths read shared static state (ClsCommon.PersonId, Language, LoginUser, Devicetoken and
 * App.current_latitude/longitude), so that state must be filled before those calls, and
 * GetGeoLocation is what stores the coordinates. The chairman-complaint methods post JSON through
 * the shared client directly, while the FAQ and saved-account methods each build their own
 * HttpClient with a bearer token taken from the token endpoint.
 */
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Geolocator;
using CyveVel.Helpers;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;
using static CyveVel.Helpers.ClsCommon;

namespace CyveVel
{
    /// <summary>
    /// Each instance owns one HttpClient and fixes both base addresses when it is constructed, so
    /// every method on the same instance talks to the same hosts with the same credentials.
    /// </summary>
    public class DataModel
    {
        /// <summary>
        /// Shared by GetData, GetPostData, GetUaepassDetails and the two chairman methods, so all
        /// of them send the Basic header; the token, FAQ and saved-account methods use fresh
        /// clients that do not carry it.
        /// </summary>
        private HttpClient client;
        /// <summary>
        /// Prefix for every relative path passed to GetData and GetPostData, and for the absolute
        /// URLs built in the JSON and token methods; it is resolved through ServerUrl once per
        /// instance, so changing CYVEVEL_SERVER later does not move an existing instance.
        /// </summary>
        private string Severurl = ServerUrl("https://eservices.utility.example/IXRINEXAppWebApis");
        /// <summary>
        /// Used only by GetEmiratesIdByUaepassCode, whose absolute URL goes through
        /// GetUaepassDetails because GetData would put Severurl in front of it.
        /// </summary>
        private string UaePassSeverurl = ServerUrl("https://eservices.utility.example/UAEPASSAUTHLIVE");

        public DataModel()
        {
            // Username and Password come from ClsCommon through the static import; they are joined
            // as "user:password" and the UTF-8 bytes are Base64-encoded for the Basic scheme, e.g.
            // "a:b" becomes "YTpi".
            var authData = string.Format("{0}:{1}", Username, Password);
            var authHeaderValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(authData));
            client = new HttpClient();
            // Caps the buffered response at 256000 bytes; a larger body makes the read throw, and
            // GetData, GetPostData and GetUaepassDetails pass that exception on to their callers.
            client.MaxResponseContentBufferSize = 256000;
            // Set on DefaultRequestHeaders, so it travels with every request this client sends,
            // including the one to the UaePassSeverurl host.
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", authHeaderValue);
        }

        public async Task<bool> GetGeoLocation()
        {
            try
            {
                var locator = CrossGeolocator.Current;
                // Asks the plugin for a fix within 50 metres.
                locator.DesiredAccuracy = 50;
                // iOS waits at most 10 seconds for a fix and every other platform waits 60, so an
                // Android caller of GetPaymetOutlets can stall up to a minute before a result or
                // failure.
                var timeoutMilliseconds = Device.OS == TargetPlatform.iOS ? 10000 : 60000;
                var position = await locator.GetPositionAsync(timeoutMilliseconds);
                

                if (position != null)
                {
                    // Invariant culture keeps the decimal point a '.' whatever the device locale,
                    // because these strings are pasted straight into outlet and site-office query
                    // strings; a locale that uses commas would otherwise produce "25,2" instead of
                    // "25.2".
                    App.current_latitude = position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    App.current_longitude = position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
                else
                {
                    // On a null position the previously stored App coordinates stay as they were.
                    return false;
                }
                
                
            }
            catch(Exception ex)
            {
                // Any failure (timeout, denied permission, disabled location) is turned into
                // false, so callers cannot tell the causes apart and the stored coordinates are
                // left unchanged.
                return false;
            }
        }

        public async Task<string> GetEmiratesIdByUaepassCode(string code)
        {
            // The code is escaped but Uaepass_Mode is appended as it stands; the result is an
            // absolute URL on UaePassSeverurl, not a path under Severurl.
            var usrurl = UaePassSeverurl + "/api/AuthenticateUAEPass?UAEPASSCode=" + EncodeQueryValue(code)+"&Mode="+Uaepass_Mode;
            
            var result = await GetUaepassDetails(usrurl);
            return result;

        }

        public async Task<string> GetUserNameForUAEPassLogin(string personID, string name, string email)
        {
            // All three values go through EncodeQueryValue, so a null becomes an empty parameter
            // and names with spaces or '&' stay within their own parameter.
            var usrurl = "/LoginCredentials/GetUserNameForUAEPassLogin?PersonID=" + EncodeQueryValue(personID) + "&firstnameEN="+EncodeQueryValue(name)+"&Email="+EncodeQueryValue(email);

            var result = await GetData(usrurl);
            return result;

        }

        public async Task<String> GetComplaintTypes()
        {
            // A fixed path with no parameters; the reply is the list the chairman-complaint form
            // chooses its type from.
            var usrurl = "/CommunicatewithChairman/GetComplaintType";

            var result = await GetData(usrurl);
            return result;
        }

        public async Task<string> UserLogin(string userName, string password)
        {
            var usrurl = "/LoginCredentials/ValidateLogin";

            // The credentials go in a form-encoded POST body, not in the query string, and
            // GetPostData sends it with the same Basic-authorized client.
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("UserName", userName),
                    new KeyValuePair<string, string>("Password", password)
                });

            var result = await GetPostData(usrurl, formContent);
            return result;
        }


        public async Task<string> GetNotificationList(string userName, string iphoneId, string androidId)
        {


            // The three identifiers are concatenated as they are, with no EncodeQueryValue step.
            var usrurl = "/LoginCredentials/GetNotificationListByUser?UserId=" + userName + "&AndroidId=" + androidId + "&IphoneId=" + iphoneId;

            var result = await GetData(usrurl);
            return result;
        }

        /*----------NEWS AND UPDATES------------*/
        public async Task<string> GetNews(int start, int end)
        {
            // start and end are ints, so they format as plain digits and need no escaping;
            // together they pick a row window, e.g. 1 and 10 for the first ten items, and the
            // language follows ClsCommon.Language.
            var Url = "/OldServices/GetNews?lang=" + ClsCommon.Language + "&startRow=" + start + "&endRow=" + end + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetNewsDetails(string newsId)
        {
            // The id is appended unescaped next to the current ClsCommon.Language.
            var Url = "/OldServices/GetNewsInDetail?lang=" + ClsCommon.Language + "&newsId=" + newsId;

            var result = await GetData(Url);
            return result;
        }

        /*----------PAYMENT OUTLETS------------*/

        public async Task<string> GetPaymetOutlets()
        {
            // Refreshes the device position first and returns null, not the empty string GetData
            // gives on an HTTP failure, when no position is available, so callers must check both
            // cases.
            if (!await GetGeoLocation())
            {
                return null;
            }
            // The request itself sends no coordinates; this method matters to the later outlet
            // calls because it is the one that stores App.current_latitude and longitude.
            var Url = "/OldServices/GetInitialOutlets?lang=" + ClsCommon.Language;

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetPaymetOutletDetails(string categoryId, int start, int end)
        {
            // Reads the coordinates GetGeoLocation last stored and does not refresh them, so
            // GetPaymetOutlets (or another GetGeoLocation call) should run first to get distances
            // from the current position.
            var Url = "/OldServices/GetOutlets?lang=" + ClsCommon.Language + "&startRow=" + start + "&endRow=" + end + "&outletCategory=" + categoryId + "&latitude="+App.current_latitude+"&longitude="+App.current_longitude+"";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetPaymetOutletDetailsByParent(string categoryId, string parentId, string locationId, int start, int end)
        {
            // Same endpoint as GetPaymetOutletDetails with an extra locationID and outletParent
            // filter, and the same reliance on previously stored coordinates.
            var Url = "/OldServices/GetOutlets?lang=" + ClsCommon.Language + "&startRow=" + start + "&endRow=" + end + "&outletCategory=" + categoryId + "&locationID=" + locationId + "&outletParent=" + parentId + "&latitude=" + App.current_latitude + "&longitude=" + App.current_longitude + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetPaymentOutletsByLocation(string categoryId)
        {
            // Groups outlets by location for one category; unlike the other outlet lookups it
            // sends no coordinates.
            var Url = "/OldServices/GetOutletsByLocation?lang=" + ClsCommon.Language + "&outletCategory=" + categoryId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetLocationByOutletId(string outletId)
        {
            // Sends the stored coordinates alongside the outlet id, so the reply is computed
            // against wherever the device was at the last successful GetGeoLocation.
            var Url = "/OldServices/GetOutletAddress?lang=" + ClsCommon.Language + "&outletId=" + outletId + "&latitude=" + App.current_latitude + "&longitude=" + App.current_longitude + "";

            var result = await GetData(Url);
            return result;
        }

        
        /*----------PAYMET AND BILLS------------*/

        public async Task<string> GetConcernedSiteOffice(string accountnumber)
        {
            // Also reads the stored coordinates, so it reflects the last successful GetGeoLocation
            // call rather than the present position.
            var Url = "/OldServices/GetConcernedSiteOffice?AccountNumber=" + accountnumber + "&latitude=" + App.current_latitude + "&longitude=" + App.current_longitude + "&lang=" + ClsCommon.Language + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetPersonByAccountAndEmiratesId(string accountId, string emiratesId)
        {
            // Both identifiers are appended unescaped; the query name casing (emiratesId,
            // Accountid) is what this endpoint receives.
            var Url = "/Person/GetPersonByEmiratesIdandAccountID?emiratesId=" + emiratesId + "&Accountid=" + accountId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> CreateGasConversion(string personId, string accountId, string connectionDate, string emiratesId)
        {
            // Sent as a GET like the lookups, with connectionDate passed exactly as the caller
            // formatted it.
            var Url = "/BiilingCase/CreateGasConversion?PersonId=" + personId + "&AccountId=" + accountId + "&ConnectionDate=" + connectionDate + "&EmiratesId=" + emiratesId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> SmsVerficationForGasConversion(string requestId, string smscode)
        {
            // Pairs with CreateGasConversion: the requestId and the SMS code go to the
            // VerifyGasConversion endpoint.
            var Url = "/BiilingCase/VerifyGasConversion?RequestId=" + requestId + "&code=" + smscode + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetBillDetails(string accountId)
        {
            // Same endpoint as GetBillHi; this overload takes the account id as a string.
            var Url = "/Account/GetAccountBillDetails?AccountID=" + accountId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetBillPaymentId(string amount,string cardCharge, string total, string knowledgeFee)
        {
            // Amounts are passed as the caller formatted them, and the person and app version are
            // taken from ClsCommon, so ClsCommon.PersonId must be set before a payment is started.
            var Url = "/Payment/InsertInitialPaymentNew?Amount=" + amount + "&CardCharge="+ cardCharge + "&Total="+ total + "&KnowledgeFee="+ knowledgeFee + "&PersonID="+ ClsCommon.PersonId + "&Version="+ ClsCommon.Version + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> InsertPaymentDetails(string sno, string paymentid, string accounts, string amounts,string  knowledgeFees)
        {
            // Sends one payment line per call, keyed by SlNo and the PaymentId the caller
            // supplies; several accounts mean several calls.
            var Url = "/Payment/InsertPaymentLine?SlNo=" + sno + "&PaymentId=" + paymentid + "&AcctID=" + accounts + "&Amount="+ amounts + "&KnowledgeFee="+ knowledgeFees + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetBillHi(long accountId)
        {
            // A long concatenates as plain digits with no group separators, so the query matches
            // what the string overload of GetBillDetails sends.
            var Url = "/Account/GetAccountBillDetails?AccountID=" + accountId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetAccountList()
        {
            // Lists accounts for ClsCommon.PersonId, the person of the current login.
            var Url = "/Person/GetAccountsList?PersonID=" + ClsCommon.PersonId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetCarbonFootprint(string accountId)
        {
            var Url = "/Account/GetCarbon?AccountID=" + accountId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetBillHistoryList(string accountId)
        {
            // Bill history and the payment history below differ only in the endpoint; both take
            // the account id unescaped.
            var Url = "/Account/GetBillHistory?AccountID=" + accountId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetPaymentHistoryList(string accountId)
        {
            var Url = "/Account/GetPaymentHistory?AccountID=" + accountId + "";

            var result = await GetData(Url);
            return result;
        }


        /*----------SUBMIT FAULT REPORT------------*/

        public async Task<string> GetFaultReportHistoryList(int start,int end)
        {
            // Pages the current person's fault reports by row window; no language is sent here.
            var Url = "/OldServices/GetFaultList?startRow=" + start + "&endRow=" + end + "&PersonID=" + ClsCommon.PersonId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetFaultReportDetails(string id)
        {
            // The language is fixed to en regardless of ClsCommon.Language.
            var Url = "/OldServices/GetFaultDetail?lang=en&faultid=" + id + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> SubmitFaultReport(string accountnumber,string name,string email,string phone,
            string description,string departmentId,string departmetName,string faultlacation,string faultaraea,
            string longitude,string latitude,string image)
        {
            // Every caller-supplied field is escaped, so free-text descriptions with spaces, '&'
            // or non-ASCII letters arrive intact; the image string travels inside the query too,
            // so its whole length becomes part of the URL, and only PersonId and Language are
            // appended unescaped.
            var Url = "/OldServices/RegisterFault?AccountID=" + EncodeQueryValue(accountnumber) + "&consumerName=" + EncodeQueryValue(name) + "&mail=" + EncodeQueryValue(email) + "&phone=" + EncodeQueryValue(phone) + "&description=" + EncodeQueryValue(description) + "&deptid=" + EncodeQueryValue(departmentId) + "&departmentName=" + EncodeQueryValue(departmetName) + "&faultLocation=" + EncodeQueryValue(faultlacation) + "&faultArea=" + EncodeQueryValue(faultaraea) + "&personId=" + ClsCommon.PersonId + "&longitude=" + EncodeQueryValue(longitude) + "&latitude=" + EncodeQueryValue(latitude) + "&image="+EncodeQueryValue(image)+"&lang="+ClsCommon.Language+"&username="+EncodeQueryValue(ClsCommon.LoginUser)+"";

            var result = await GetData(Url);
            return result;
        }

        /*----------MY PROFILE DETAILS------------*/
        public async Task<string> GetContactUsDetails()
        {
            // A fixed path with no parameters; the emergency variant below differs only in the
            // endpoint.
            var Url = "/Common/ContactUsDetails";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetEmerjencyContactUsDetails()
        {
            var Url = "/Common/ContactUsEmergency";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetPersonDetails()
        {
            // Profile of the person in ClsCommon.PersonId.
            var Url = "/Person/GetPersonDetails?PersonID=" + ClsCommon.PersonId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> UpdatePersonAddressDetails(PersonDetailsEntity personDetails)
        {
            // The address lines are escaped individually; the person id comes from ClsCommon.
            var Url = "/Profile/UpdateAddress?perid=" + ClsCommon.PersonId + "&address1=" + EncodeQueryValue(personDetails.Address1) + "&address2=" + EncodeQueryValue(personDetails.Address2) + "&address3=" + EncodeQueryValue(personDetails.Address3) + "&address4=" + EncodeQueryValue(personDetails.Address4) + "&pobox=" + EncodeQueryValue(personDetails.Address4) + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> UpdatePersonEmailId(string email)
        {
            // Sends the login user along with the new email, and the language so the reply text
            // can follow ClsCommon.Language.
            var Url = "/Profile/UpdateEmail?perid=" + ClsCommon.PersonId + "&username=" + EncodeQueryValue(ClsCommon.LoginUser) + "&email=" + EncodeQueryValue(email) + "&lang=" + ClsCommon.Language + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> SendMobileUpdateSms(string mobile)
        {
            // First half of a two-step change: this sends the SMS, and ConfirmMobileUpdate must
            // follow with the same mobile and the received code.
            var Url = "/Profile/sendMobileUpdateSMS?perid=" + ClsCommon.PersonId + "&mobile=" + mobile + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> ConfirmMobileUpdate(string mobile, string code)
        {
            // Completes the step begun by SendMobileUpdateSms; the perid is again read from
            // ClsCommon.
            var Url = "/Profile/confirmMobileUpdate?perid=" + ClsCommon.PersonId + "&mobile=" + mobile + "&code=" + code + "";

            var result = await GetData(Url);
            return result;
        }
        public async Task<string> ChangePassword(string oldPassword, string newPassword)
        {
            // The account is identified by ClsCommon.LoginUser; both passwords are escaped so
            // characters like '&' or '+' survive.
            var Url = "/Profile/ChangePassword?Username=" + EncodeQueryValue(ClsCommon.LoginUser) + "&oldpassword=" + EncodeQueryValue(oldPassword) + "&password=" + EncodeQueryValue(newPassword) + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetAccountsForPayment()
        {
            // Accounts that may be paid for the person in ClsCommon.PersonId.
            var Url = "/Person/getAccountsForPayment?PersonID=" + ClsCommon.PersonId + "";

            var result = await GetData(Url);
            return result;
        }

        /*----------COMMON------------*/
        public async Task<string> GetLoacations()
        {
            // Location names feed GetAreas, whose locationId narrows the area list.
            var Url = "/OldServices/GetLocationNames?lang=" + ClsCommon.Language + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetAreas(string locationId)
        {
            // The locationId is appended unescaped after the language.
            var Url = "/OldServices/GetArea?lang=" + ClsCommon.Language + "&locationid=" + locationId + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetDepartments()
        {
            // The language is fixed to en here as well.
            var Url = "/OldServices/GetDepartments?lang=en";

            var result = await GetData(Url);
            return result;
        }

        /*----------NEW Registration------------*/
        public async Task<string> PopulateIdTypes()
        {
            // Identity types for registration; a chosen type and number then go to
            // PersonIdentityDetails.
            var Url = "/Register/PopulateIdTypes";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> PersonIdentityDetails(string identityType, string identitynumber)
        {
            // Both the type and the number are escaped before they join the query.
            var Url = "/Register/searchPersonID?idType="+ EncodeQueryValue(identityType) + "&idValue=" + EncodeQueryValue(identitynumber) + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> UserNameValidation(string userName)
        {
            // Checks whether a chosen username is acceptable before the account is registered.
            var Url = "/Register/ValidateUsername?Username=" + EncodeQueryValue(userName) + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetRegisterDisclaimer()
        {
            // Disclaimer and terms text follow ClsCommon.Language.
            var Url = "/Register/GetRegisterDisclaimer?lang="+ClsCommon.Language+"";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetRegisterTerms()
        {
            var Url = "/Register/GetRegisterTerms?lang=" + ClsCommon.Language + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> SendVerificationOnRegistration(string userName, string password, string personId)
        {
            // Starts SMS verification for a new login; RegisterWithSMSCode then sends the same
            // values with the received code.
            var Url = "/Register/SendVerificationOnRegistration?username=" + EncodeQueryValue(userName) + "&password=" + EncodeQueryValue(password) + "&perID=" + EncodeQueryValue(personId) + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> RegisterWithSMSCode(string personId, string mobile, string username, string password, string confirmPassword, string smscode)
        {
            // Every field, including both password entries and the SMS code, is escaped before it
            // joins the query.
            var Url = "/Register/RegisterWithSMSCode?perID="+EncodeQueryValue(personId)+ "&mobile="+EncodeQueryValue(mobile)+ "&login="+EncodeQueryValue(username)+ "&password="+EncodeQueryValue(password)+ "&retypePassword="+EncodeQueryValue(confirmPassword)+ "&smsCode="+EncodeQueryValue(smscode)+"";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> RegisterWithOutSMSCode(string personId, string mobile, string username, string password, string confirmPassword)
        {
            // Same fields as RegisterWithSMSCode minus the SMS code, sent to the endpoint that
            // registers without one.
            var Url = "/Register/RegisterWithoutSMSCode?perID=" + EncodeQueryValue(personId) + "&mobile=" + EncodeQueryValue(mobile) + "&login=" + EncodeQueryValue(username) + "&password=" + EncodeQueryValue(password) + "&retypePassword=" + EncodeQueryValue(confirmPassword) + "";

            var result = await GetData(Url);
            return result;
        }

        /*----------FORGOT USERNAME / PASSWORD------------*/
        public async Task<string> ForgotUserName(string personId, string emailId)
        {
            // Both values are escaped; the reply says whether a username was found for that person
            // and email.
            var Url = "/Profile/ForgetUsername?perID="+EncodeQueryValue(personId)+ "&email="+EncodeQueryValue(emailId)+ "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> ForgotPassword(string userName, string emailId)
        {
            // Sends Lang with a capital L next to the escaped login and email.
            var Url = "/Profile/ResetPassword?login="+ EncodeQueryValue(userName) + "&email=" + EncodeQueryValue(emailId) + "&Lang=" + ClsCommon.Language + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetMobilecodes()
        {
            // Prefix list that the mobile-number fields choose from.
            var Url = "/Common/GetMobilePrefix";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetMonthlyBillAmount()
        {

            // Uses the device's local clock, so the month rolls over at local midnight.
            var now = DateTime.Now.ToString("yyyy.MM");

            string[] yearAndMonth = now.Split('.');
            // int.Parse drops the leading zero: for the third month the text ends in ".03", "03"
            // parses to 3, and Month=3 is sent while Year keeps its four-digit text.
            var month = int.Parse((yearAndMonth[1]));

            var Url = "/Person/GetMonthlyBillAmount?PersonId="+ClsCommon.PersonId+"&Month="+month+"&Year="+yearAndMonth[0]+ "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetAnonPersonforEmirtesId(string accountnumber)
        {
            // Looks up the anonymous person for an account number, which is appended unescaped.
            var Url = "/UpdateProfile/GetAnonPersonforEmirtesId?AccountId="+accountnumber+ "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> GetPersonEmirtesIdDetails(string emiratesId)
        {
            // Same lookup keyed by Emirates id instead of account number.
            var Url = "/UpdateProfile/GetAnonPersonByEmiratesId?emiratesId="+emiratesId+ "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> MobileVerificationUpdateProfile(string mobilenumber, string personId)
        {
            // Starts mobile verification for an anonymous person by perid and mobile, both
            // unescaped.
            var Url = "/UpdateProfile/VerifyAnonMobileEmid?perid="+personId+ "&mobile="+mobilenumber+ "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> MobileVerificationUpdateEmiratesId(string mobilenumber, string personId)
        {
            // Sends the phone update for an anonymous person, with PerID and Phone in that casing.
            var Url = "/UpdateProfile/updateanonPhone?PerID="+personId+ "&Phone="+mobilenumber+"";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> UpdateEmail(string email,string personId)
        {
            // Both values are escaped, and the language goes along for the reply text.
            var Url = "/UpdateProfile/UpdateAnonEmail?perid=" + EncodeQueryValue(personId) + "&email="+ EncodeQueryValue(email) + "&lang="+ClsCommon.Language+"";

            var result = await GetData(Url);
            return result;
        }
        public async Task<string> UpdateSmscode(string personId, string mobile, string smscode,string tablecode)
        {
            // Same confirmSMS endpoint as UpdateSmscodeWithEmiratesId but with fixed flags that
            // request the phone update, turn off Emirates-id confirmation and pass the table id.
            var Url = "/UpdateProfile/confirmSMS?perid=" + personId + "&mobile=" + mobile + "&code=" + smscode + "&PhoneUpdationRequired=true&BoolConfirmWithEMID=false&updateEmidTableID=" + tablecode + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> UpdateSmscodeWithEmiratesId(string personId, string mobile, string smscode)
        {
            // Sets BoolConfirmWithEMID=true and sends neither PhoneUpdationRequired nor a table
            // id.
            var Url = "/UpdateProfile/confirmSMS?perid=" + personId + "&mobile=" + mobile + "&code=" + smscode + "&BoolConfirmWithEMID=true";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> UpdateMyProfile(string personId, string emailId, string emiratesId,string filename,string tableId)
        {
            // All five values are escaped; the file name and table id are passed through as given.
            var Url = "/UpdateProfile/updateemiratesid?PersonId=" + EncodeQueryValue(personId) + "&EmiratesId=" + EncodeQueryValue(emiratesId) + "&Email=" + EncodeQueryValue(emailId) + "&FileName="+EncodeQueryValue(filename)+"&updateEmidTableID=" + EncodeQueryValue(tableId) + "";

            var result = await GetData(Url);
            return result;
        }

        public async Task<string> RegisterDeviceIdForApple()
        {
            // The Apple, Android and Windows variants differ only in the endpoint; each pairs
            // ClsCommon.PersonId with ClsCommon.Devicetoken, so both must be set first.
            var usrurl = "/OldServices/RegisterAppleId?personId=" + ClsCommon.PersonId + "&registrationId=" + ClsCommon.Devicetoken;

            var result = await GetData(usrurl);
            return result;
        }

        public async Task<string> RegisterDeviceIdForAndroid()
        {
            var usrurl = "/OldServices/RegisterAndroid?personId=" + ClsCommon.PersonId + "&registrationId=" + ClsCommon.Devicetoken;

            var result = await GetData(usrurl);
            return result;
        }

        public async Task<string> RegisterDeviceIdForWindows()
        {
            var usrurl = "/OldServices/RegisterWindowsId?personId=" + ClsCommon.PersonId + "&registrationId=" + ClsCommon.Devicetoken;

            var result = await GetData(usrurl);
            return result;
        }

        public async Task<string> GetComplaintDetails(string Refnumber)
        {

            // The reference number is appended unescaped.
            var usrurl = "/CommunicatewithChairman/GetCommunicatewithchairman?Referenceno=" + Refnumber;
            var result = await GetData(usrurl);
            return result;

        }
        public async Task<string> RegisterDeviceIdForAll()
        {

            // Posts the subscription for the current login user and person in one form body.
            var Url = "/LoginCredentials/UpdateNotificationSubscribers";

            string androidCurrentregistrationId = null;
            string iphoneCurrentregistrationId = null;
            // Any platform other than iOS, Windows included, is reported under AndroidId.
            if (Device.OS == TargetPlatform.iOS)
            {
                iphoneCurrentregistrationId = App.CurrentDeviceId;
            }
            else
            {
                // Only one of the two ids gets App.CurrentDeviceId; the other stays null and goes
                // out in the form without a value.
                androidCurrentregistrationId = App.CurrentDeviceId;
            }

            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("UserId", ClsCommon.LoginUser),
                    new KeyValuePair<string, string>("PersonId", ClsCommon.PersonId),
                    new KeyValuePair<string, string>("AndroidId",androidCurrentregistrationId),
                    new KeyValuePair<string, string>("IphoneId",iphoneCurrentregistrationId)
                });

            var result = await GetPostData(Url, formContent);
            return result;

        }
        public async Task<string> CreateSurvey(string surveytype,string surveycomment)
        {
            // As in RegisterDeviceIdForAll, every non-iOS platform is labelled Android.
            string phoneType = null;
            if (Device.OS == TargetPlatform.iOS)
            {
                phoneType = "iOS";
            }
            else
            {
                phoneType = "Android";
            }

            var Url = "/BiilingCase/CreateSurvey";

            // Posted as a form through GetPostData, so the shared client's Basic header applies
            // and a non-success status yields an empty string.
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("PhoneType", phoneType),
                    new KeyValuePair<string, string>("PhoneId", App.CurrentDeviceId),
                    new KeyValuePair<string, string>("SurveyResult", surveytype),
                    new KeyValuePair<string, string>("UserID", ClsCommon.LoginUser),
                    new KeyValuePair<string, string>("Comment",surveycomment)
                });

            var result = await GetPostData(Url, formContent);
            return result;
        }
        public async Task<string> CreateCommunicateWithChairman(string name,string phone,string email,string subject,string details,string type)
        {
            // Bypasses GetPostData: it posts JSON to the absolute URL, returns the body even on a
            // non-success status, and lets exceptions from the client reach the caller.
            var usrurl = Severurl + "/CommunicatewithChairman/CreateCommunicatewithchairman";


            // The JSON property names are the ones this endpoint reads; a null argument becomes a
            // JSON null.
            JObject requestBody = new JObject();

            requestBody.Add("ConsumerName", name);
            requestBody.Add("Phone", phone);
            requestBody.Add("Email", email);
            requestBody.Add("Subject", subject);
            requestBody.Add("Detail", details);
            requestBody.Add("ComplaintType", type);

            // The body is sent as UTF-8 with the application/json content type.
            var requestContent = new StringContent(requestBody.ToString(), Encoding.UTF8, "application/json");

            var response = await client.PostAsync(usrurl, requestContent);
            var content = await response.Content.ReadAsStringAsync();
            return content;

        }

        public async Task<string> UpdateCommunicateWithChairman(string Refnumber,string SenderRecivers,string Details)
        {
            var usrurl = Severurl + "/CommunicatewithChairman/UpdateCommunicatewithchairman";


            JObject requestBody = new JObject();

            requestBody.Add("ReferenceNo", Refnumber);
            // When SenderRecivers is null the property is left out of the JSON entirely rather
            // than sent as null.
            if (SenderRecivers != null)
            {
                requestBody.Add("AllSendersAndReceivers", SenderRecivers);
            }
            requestBody.Add("Detail", Details);
            
            var requestContent = new StringContent(requestBody.ToString(), Encoding.UTF8, "application/json");

            // Like the create call, the body is returned whatever the status, so callers must
            // inspect its content to detect an error.
            var response = await client.PostAsync(usrurl, requestContent);
            var content = await response.Content.ReadAsStringAsync();
  
            return content;

        }
        public async Task<string> GetServiceTokenForFaq()
        {
            // A new client without the Basic header; the token endpoint authenticates only through
            // the password-grant form below.
            var httpclient = new HttpClient();
            var usrurl = Severurl + "/new/token";

            // A password grant for a fixed service account; the reply is the raw token JSON, which
            // the caller parses before GetfaqDeatils or the PortalData calls.
            var formcontnt = new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("grant_type", "password"),
                    new KeyValuePair<string, string>("username", "mobile-app-service"),
                    new KeyValuePair<string, string>("password", "YOUR_FAQ_SERVICE_PASSWORD"),
                });

            // Only the Accept header is added; the form content type comes from
            // FormUrlEncodedContent itself.
            httpclient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/x-www-form-urlencoded"));

            var response = await httpclient.PostAsync(usrurl, formcontnt);
            var content = await response.Content.ReadAsStringAsync();
            return content;
        }

        public async Task<string> GetRefreshTokenForFaq(string token)
        {
            var httpclient = new HttpClient();
            var usrurl = Severurl + "/new/token";

            // Exchanges a refresh token at the same token endpoint, returning the new token JSON
            // as a raw string.
            var formcontnt = new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("grant_type", "refresh_token"),
                    new KeyValuePair<string, string>("refresh_token", token)

                });
            httpclient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/x-www-form-urlencoded"));

            var response = await httpclient.PostAsync(usrurl, formcontnt);
            var content = await response.Content.ReadAsStringAsync();
            return content;
        }

        public async Task<string> GetfaqDeatils(string token)
        {
            var usrurl = Severurl + "/New/api/CMS/GetFAQ";
            var httpclient = new HttpClient();

            // A POST with no body; the bearer token is set on this one message rather than on the
            // client defaults.
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, usrurl);
            httpRequestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            httpRequestMessage.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            // The body is returned regardless of status, so an expired token shows up as an error
            // body rather than an exception.
            var response = await httpclient.SendAsync(httpRequestMessage);
            var content = await response.Content.ReadAsStringAsync();
            return content;
        }

        public async Task<string> CreateAccountPersonRelation(string token, string accountId, string name, string isupdate)
        {
            // Each PortalData method builds its own client and sets the bearer token on its
            // defaults, so no token state is shared between calls.
            var httpclient = new HttpClient();
            var usrurl = Severurl + "/New/api/PortalData/CreateAccountPersonRelation";

            httpclient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            httpclient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            // The person always comes from ClsCommon.PersonId, not from a parameter; Isupdate is
            // sent as whatever text the caller passes.
            var formcontnt = new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("personId", ClsCommon.PersonId),
                    new KeyValuePair<string, string>("AccountID", accountId),
                    new KeyValuePair<string, string>("AccountPerName", name),
                    new KeyValuePair<string, string>("Isupdate", isupdate),
                });


            var response = await httpclient.PostAsync(usrurl, formcontnt);
            var content = await response.Content.ReadAsStringAsync();
            return content;
        }

        public async Task<string> GetSavedAccountByPersonId(string token)
        {
            var httpclient = new HttpClient();
            // Posts only the person id and returns the saved-account list as the raw body.
            var usrurl = Severurl + "/New/api/PortalData/GetSavedAccountByPersonIdNew";

            httpclient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            httpclient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            var formcontnt = new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("personId", ClsCommon.PersonId),
                });

            var response = await httpclient.PostAsync(usrurl, formcontnt);
            var content = await response.Content.ReadAsStringAsync();
            return content;
        }

        public async Task<string> DeleteAccountPersonRelation(string token, string accountId)
        {
            var httpclient = new HttpClient();
            // Removes the link between ClsCommon.PersonId and accountId, answering with the raw
            // body whatever the status.
            var usrurl = Severurl + "/New/api/PortalData/DeleteAccountPersonRelation";

            httpclient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            httpclient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            var formcontnt = new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("personId",ClsCommon.PersonId),
                    new KeyValuePair<string, string>("AccountID", accountId),
                });

            var response = await httpclient.PostAsync(usrurl, formcontnt);
            var content = await response.Content.ReadAsStringAsync();
            return content;
        }

        private static string EncodeQueryValue(string value)
        {
            // Null becomes an empty parameter value; otherwise characters outside the unreserved
            // set are percent-encoded, e.g. "a b&c" becomes "a%20b%26c".
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        // The origin in CYVEVEL_SERVER, when set, takes the place of the address's scheme and host.
        public static string ServerUrl(string url)
        {
            var origin = Environment.GetEnvironmentVariable("CYVEVEL_SERVER");
            // Unset or empty leaves url untouched; otherwise the trailing '/' is trimmed because
            // PathAndQuery starts with '/', so the origin plus the original path and query join
            // without a double slash and the base path segment is kept.
            return string.IsNullOrEmpty(origin) ? url : origin.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        public async Task<string> GetUaepassDetails(string url)
        {
            // string.Format with string.Empty fills any {0} placeholder; a brace in the text that
            // is not a valid placeholder makes it throw FormatException before any request is
            // sent.
            Uri dataUri = new Uri(string.Format(url, string.Empty));
            string content = "";
            try
            {
                // Uses the shared client, so the Basic header also goes to the UaePassSeverurl
                // host.
                var response = await client.GetAsync(dataUri);
                if (response.IsSuccessStatusCode)
                {
                    // The body is read only on a success status; any other status returns the
                    // initial empty string, which looks the same as a successful empty reply.
                    content = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                // Network failures and timeouts are rethrown, so callers must catch them while
                // HTTP error statuses still come back as an empty string.
                throw (ex);
            }

            return content;
        }

        public async Task<string> GetData(string url)
        {
            // The url argument is a path starting with '/' that is appended to Severurl; a full
            // address passed here would end up after the base and fail to parse.
            Uri dataUri = new Uri(string.Format(Severurl + url, string.Empty));
            string content = "";
            try
            {
                // A GET through the shared Basic-authorized client; the buffer cap from the
                // constructor applies to the response.
                var response = await client.GetAsync(dataUri);
                if (response.IsSuccessStatusCode)
                {
                    // Only a success status yields a body; a failed status leaves content as the
                    // empty string every caller receives.
                    content = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                // Exceptions reach the caller instead of becoming an empty string.
                throw (ex);
            }

            return content;
        }

        public async Task<string> GetPostData(string url, FormUrlEncodedContent formcontent)
        {
            // Same base-address rule as GetData: the path is appended to Severurl.
            Uri dataUri = new Uri(string.Format(Severurl + url, string.Empty));
            string content = "";
            try
            {
                // The form content is posted through the shared client, so the Basic header
                // accompanies the form fields.
                var response = await client.PostAsync(dataUri, formcontent);
                if (response.IsSuccessStatusCode)
                {
                    // As in GetData, a non-success status returns the empty string instead of the
                    // error body.
                    content = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                // Failures while sending are passed on to the caller.
                throw (ex);
            }

            return content;
        }
        
        
        
    }
}
