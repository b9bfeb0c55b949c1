using System;
using System.Reflection;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace CyveVel.Helpers
{
    /// <summary>
    /// State that the pages share, and the input rules that the view models check.
    /// </summary>
    public static class ClsCommon
    {
        // Basic-auth credentials of the web API's HttpClient.
        public static string Username = "";
        public static string Password = "";

        public static string Version = typeof(ClsCommon).GetTypeInfo().Assembly.GetName().Version.ToString();

        public static string Language;
        public static string CurrentLanguage;
        public static string CountryCode;
        public static string MenuEventValue;

        /// <summary>
        /// The page showing: its name, and the page itself, whose ChangeLanguage re-texts it.
        /// </summary>
        public static string CurrentPage;
        public static object CurrentObject;

        public static string PersonId;
        public static string LoginUser;
        public static string LoginUserPassword;
        public static bool IsLoginWithUaepass;

        /// <summary>
        /// "1" when login was opened from a fault report, "2" to show the fault history after it.
        /// </summary>
        public static string isReportPage;

        /// <summary>
        /// The menu's Login/Logout label, shared so that login and logout can re-text it.
        /// </summary>
        public static Label loginLabel;

        public static string Devicetoken;
        public static bool firstlanch = true;

        public static string Uaepass_Mode;
        public static string UAEPASS_SuceessUrl;
        public static string UAEPASS_FailureUrl;
        public static string UAEPASS_State;
        public static string RedirectURI;

        /// <summary>
        /// Re-texts the page showing in the language now chosen.
        /// </summary>
        public static void ChangeLanguage()
        {
            if (CurrentObject == null)
                return;
            var method = CurrentObject.GetType().GetTypeInfo().GetDeclaredMethod("ChangeLanguage");
            method?.Invoke(CurrentObject, null);
        }

        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool IsValidAccountNumber(string accountNumber)
        {
            return !string.IsNullOrEmpty(accountNumber) && Regex.IsMatch(accountNumber, @"^\d{10}$");
        }

        public static bool IsValidEmiratesId(string emiratesId)
        {
            return !string.IsNullOrEmpty(emiratesId) && Regex.IsMatch(emiratesId, @"^\d{15}$");
        }

        public static bool IsValidPersonId(string personId)
        {
            return !string.IsNullOrEmpty(personId) && Regex.IsMatch(personId, @"^\d{10}$");
        }

        /// <summary>
        /// At least 8 characters, with a letter and a digit.
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            return !string.IsNullOrEmpty(password) && password.Length >= 8 && Regex.IsMatch(password, "[A-Za-z]") && Regex.IsMatch(password, @"\d");
        }

        /// <summary>
        /// True when the user name breaks the rule (4 to 20 letters, digits, '.' or '_'): the
        /// callers reject the name then.
        /// </summary>
        public static bool IsInvalidUserName(string userName)
        {
            return !Regex.IsMatch(userName ?? "", @"^[A-Za-z0-9._]{4,20}$");
        }
    }
}
