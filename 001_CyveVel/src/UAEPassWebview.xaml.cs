/*
 * Runs a sign-in flow inside two web views that share one navigation handler, which inspects each
 * URL before it loads. Error callbacks close the page, and so do logout callbacks. An app deep
 * link has its success and failure URLs stored in ClsCommon and is reopened outside the app. An
 * authorization code with a matching state is exchanged for identity details, looked up as a
 * person and stored as the logged-in PersonId. When verification or the lookup fails, the first
 * view is hidden and the second loads a logout page.
 */
using Newtonsoft.Json;
using CyveVel.Entity;
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace CyveVel
{
    public partial class UAEPassWebview : ContentPage
    {
     
        public UAEPassWebview(string url)
        {
            InitializeComponent();
            MyWebview.Source = url;
            MyWebview.Cookies = null;
            MyWebview.Navigating += WebView_Navigating;
            MyWebview2.Navigating += WebView_Navigating;
            MyWebview.HeightRequest = App.screenHeight;
            MyWebview.WidthRequest = App.screenWidth;
            MyWebview2.HeightRequest = App.screenHeight;
            MyWebview2.WidthRequest = App.screenWidth;
            ClsCommon.RedirectURI = "";
        }
        /// <summary>
        /// The handler is async void, so the WebView sees e.Cancel as it stands when the handler
        /// reaches its first await. Every cancelling branch therefore sets Cancel before awaiting
        /// anything.
        /// </summary>
        private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.ToString().Contains("error=login_required") || e.Url.ToString().Contains("error=access_denied") || e.Url.ToString().Contains("error=cancelledOnApp"))
            {
                e.Cancel = true;
                await DisplayAlert(AppResources.login_failed, AppResources.user_cancelled_login, AppResources.OK);
                await Navigation.PopAsync();
            }
            else if (e.Url.ToString().StartsWith("uaepass://"))
            {
                e.Cancel = true;
                // Indexing throws KeyNotFoundException if the link lacks successurl or failureurl.
                // Both values are fully unescaped before being kept in ClsCommon.
                Dictionary<string, string> queryString = ParseQueryString(new Uri(e.Url, UriKind.Absolute));
               ClsCommon.UAEPASS_SuceessUrl= DecodeUrlString(queryString["successurl"]);
               ClsCommon.UAEPASS_FailureUrl= DecodeUrlString(queryString["failureurl"]);
                // The link is reopened with fixed callbacks from CreateDeeplink, and then this
                // page is popped.
                ShouldStartLoadWithRequest(e.Url.ToString());
                await Navigation.PopAsync();
            }
            else if (e.Url.ToString().Contains("code="))
            {
                Dictionary<string, string> queryString = ParseQueryString(new Uri(e.Url, UriKind.Absolute));
                ClsCommon.isReportPage = "1";
                e.Cancel = true;
                UaePassEntity uaepassdetails = null;
                // The code is exchanged only when a state parameter is present and equals
                // ClsCommon.UAEPASS_State. Otherwise uaepassdetails stays null and the
                // unverified-user branch runs.
                if (queryString.TryGetValue("code", out string code) && queryString.TryGetValue("state", out string state) && state == ClsCommon.UAEPASS_State)
                {
                    uaepassdetails = await App.Locator.LoginScreen.GetEmiratesIDByCode(code);
                }
                if (string.IsNullOrEmpty(uaepassdetails?.idn))
                {
                    await DisplayAlert(AppResources.login_failed, AppResources.unverified_user_restriction, AppResources.OK);
                    MyWebview.IsVisible = false;
                    MyWebview2.Source = "https://id.uaepass.ae/idshub/logout?redirect_uri=https://eservices.utility-portal.example/sites/anon/en/pages/LoginUAEPass.aspx";
                    MyWebview2.IsVisible = true;
                }
                else
                {
                    PersonDetailsEntity personDetails = await App.Locator.RegistrationPage.LoadIdentityDetailsListCommand("EMID", uaepassdetails.idn,true);
                    // A non-empty PersonID marks an existing account. It is saved in both Settings
                    // and ClsCommon, the shared login label switches to the logout text, and the
                    // English name and email are passed on.
                    if (!string.IsNullOrEmpty(personDetails.PersonID))
                    {
                        Settings.PersonId = personDetails.PersonID;
                        ClsCommon.PersonId = personDetails.PersonID;
                        ClsCommon.loginLabel.Text = AppResources.logout;
                        await App.Locator.LoginScreen.getUserNameByPersonId(personDetails.PersonID, uaepassdetails.fullnameEN, uaepassdetails.email);
                    }
                    else
                   {
                        await DisplayAlert(AppResources.login_failed, AppResources.user_not_have_account, AppResources.OK);
                        MyWebview.IsVisible = false;
                        MyWebview2.Source = "https://id.uaepass.ae/idshub/logout?redirect_uri="+ ClsCommon.RedirectURI;
                        MyWebview2.IsVisible = true;
                    }
                }
            }
            else if (e.Url.ToString().Contains("commonAuthLogout=true"))
            {
                await Navigation.PopAsync();
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Unescapes repeatedly until the string stops changing, so multiply encoded values come
        /// out plain. For example, "%2541" becomes "%41", then "A", and the third pass leaves it
        /// unchanged.
        /// </summary>
        static string DecodeUrlString(string url)
        {
            string newUrl;
            while ((newUrl = Uri.UnescapeDataString(url)) != url)
                url = newUrl;
            return newUrl;
        }
        /// <summary>
        /// Collects each ?key= or &amp;key= pair from the path and query, leaving values escaped.
        /// For "?a=1&amp;b.c=x%20y" the result is a→1 and b.c→x%20y. Pairs with an empty value are
        /// skipped, and a repeated key makes Add throw.
        /// </summary>
        public static Dictionary<string, string> ParseQueryString(Uri uri)
        {
            var match = Regex.Match(uri.PathAndQuery, @"[?&](\w[\w.]*)=([^?&]+)");
            var paramaters = new Dictionary<string, string>();
            while (match.Success)
            {
                paramaters.Add(match.Groups[1].Value, match.Groups[2].Value);
                match = match.NextMatch();
            }
            return paramaters;
        }

        private void ShouldStartLoadWithRequest(string url)
        {
            Device.OpenUri(new Uri(CreateDeeplink(url)));
        }

        /// <summary>
        /// Drops the incoming query string and appends fixed successurl and failureurl callbacks;
        /// on iOS, closeondone=true is added as well.
        /// </summary>
        private static string CreateDeeplink(string url)
        {
            var urlWithoutQueryParams = url.Split('?')[0];
            string deepLinkUri;
            if (Device.OS == TargetPlatform.iOS)
            {
                deepLinkUri = urlWithoutQueryParams + @"?successurl=uaepassdemoapp://uaePassSuccess&failureurl=uaepassdemoapp://uaePassFail&closeondone=true";
            }
            else
            {
                deepLinkUri = urlWithoutQueryParams + @"?successurl=uaepassdemoapp://uaePassSuccess&failureurl=uaepassdemoapp://uaePassFail";
            }
            return deepLinkUri;
        }
    }
}
