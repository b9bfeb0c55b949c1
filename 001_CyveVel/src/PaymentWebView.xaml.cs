/*
 * Shows an in-app payment web page. The constructor clears cookies through the platform's
 * IClearCookies service and shows the English or Arabic header for the current language. It sizes
 * the header and loading frame for phones, tablets and iOS screen heights, and wires the menu and
 * back taps. Its last step is CallPayment, which turns the passed array plus the stored person id,
 * device token, platform code and a random number into an encrypted query value and loads it into
 * the web view. The loading overlay is shown in OnAppearing and hidden in webOnEndNavigating.
 */
using System;
using PCLCrypto;
using CyveVel.CustomControls;
using CyveVel.Helpers;
using CyveVel.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentWebView : ContentPage
    {
        /// <summary>
        /// Needs at least four entries: entry 0 must parse as a 64-bit integer, and entries 1 to 3
        /// are joined with hyphens; fewer entries end in the alert raised by CallPayment.
        /// </summary>
        string[] paymentdata;
        public PaymentWebView(string[] data)
        {
            InitializeComponent();
            DependencyService.Get<IClearCookies>().Clear();
            ChangeDesign();
            // Stored after ChangeDesign but before the closing CallPayment, which reads it.
            paymentdata = data;
            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));

            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // The loading frame is a quarter of the screen wide and 20 less in height, e.g. width
            // 360 gives 90 by 70; tablets use a fifth instead.
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, App.screenWidth / 3, 20));

                backIconEn.HeightRequest = 33;
                menuIconEn.HeightRequest = 33;
                backIconEn.WidthRequest = 33;
                menuIconEn.WidthRequest = 33;
                headerLabelEn.HeightRequest = 40;
                headerLabelEn.FontSize = 20;
                titleViewEn.HeightRequest = 40;
                titleViewEn.Spacing = 5;

                backIconAr.HeightRequest = 33;
                menuIconAr.HeightRequest = 33;
                backIconAr.WidthRequest = 33;
                menuIconAr.WidthRequest = 33;
                headerLabelAr.HeightRequest = 40;
                headerLabelAr.FontSize = 20;
                titleViewAr.HeightRequest = 40;
                titleViewAr.Spacing = 5;

                ActivityFrame.WidthRequest = App.screenWidth / 5;
                ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;

            }
            myWebview.WidthRequest = App.screenWidth;
            myWebview.VerticalOptions = LayoutOptions.FillAndExpand;
            myWebview.HorizontalOptions = LayoutOptions.FillAndExpand;

            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens at least 812 tall get a white 35-high spacer above the header, and
                // shorter ones a 20-high spacer.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
            }

            var menuIconEnTapped = new TapGestureRecognizer();
            // Both language variants get identical handlers, because ChangeDesign shows only one
            // header at a time.
            menuIconEnTapped.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var menuIconArTapped = new TapGestureRecognizer();
            menuIconArTapped.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var backIconEnTapped = new TapGestureRecognizer();
            backIconEnTapped.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            var backIconArTapped = new TapGestureRecognizer();
            backIconArTapped.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuIconArTapped);
            menuIconEn.GestureRecognizers.Add(menuIconEnTapped);
            backIconEn.GestureRecognizers.Add(backIconEnTapped);
            backIconAr.GestureRecognizers.Add(backIconArTapped);
            // Runs last, so the web view is sized and the taps are wired before the page loads.
            CallPayment(paymentdata);
        }
        public void ChangeDesign()
        {
            // Any language value other than "en" shows the Arabic header.
            titleViewEn.IsVisible = Helpers.ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = Helpers.ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = AppResources.payment;
            headerLabelAr.Text = AppResources.payment;
        }
        protected override void OnAppearing()
        {
            ClsCommon.CurrentPage = "PaymentPage";
            ClsCommon.CurrentObject = this;
            // Runs on every appearance, so the spinner restarts until the next navigated event
            // hides it.
            activityIndicator.IsVisible = true;
            activityIndicator.IsRunning = true;
        }

        /// <summary>
        /// Hides the overlay on every navigated event without checking whether the load succeeded.
        /// </summary>
        private void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
            activityIndicator.IsVisible = false;
            activityIndicator.IsRunning = false;
        }
        public void CallPayment(string[] data)
        {
            try
            {
                // Throws FormatException if entry 0 is not numeric; the catch below turns that
                // into an alert.
                Int64 paymentId = Convert.ToInt64(data[0]);
                string devicetoken = ClsCommon.Devicetoken;
                string personId = ClsCommon.PersonId;
                // The platform code is 1 for iOS, 2 for Android and 3 for any other platform.
                string deviceType = "1";
                if (Device.OS == TargetPlatform.iOS)
                {
                    deviceType = "1";
                }
                else if (Device.OS == TargetPlatform.Android)
                {
                    deviceType = "2";
                }
                else
                {
                    deviceType = "3";
                }

                string DeviceSource = "M";
                // Gives a value from 0 to 9998, sent as the rand field so the plaintext varies
                // between calls for the same payment.
                int random = (int)(WinRTCrypto.CryptographicBuffer.GenerateRandomNumber() % 9999);
                string encodedPaymentId = IXRINEXAppWebApis.PaymentConfirm.Crypto.base64Encode(paymentId.ToString());
                // For example, entries "A", "B" and "C" are base64-encoded as "A-B-C".
                string encodedFieldAmount = IXRINEXAppWebApis.PaymentConfirm.Crypto.base64Encode(data[1] + "-" + data[2] + "-" + data[3]);
                // The whole query string is base64-encoded first and only then passed to
                // SymmetricEncrypt.
                string pdata = IXRINEXAppWebApis.PaymentConfirm.Crypto.SymmetricEncrypt(IXRINEXAppWebApis.PaymentConfirm.Crypto.base64Encode("PersonID=" + personId + "&Key=" + devicetoken + "&s=" + deviceType + "&SessionPaymentID=" + encodedPaymentId + "&SessionFildNameAmount=" + encodedFieldAmount + "&rand=" + random.ToString()));
                // URL-encoding keeps characters that are reserved in a query string from splitting
                // the Input parameter.
                pdata = System.Net.WebUtility.UrlEncode(pdata);
                // The page name comes from the language, so "en" loads en.aspx.
                myWebview.Source = "https://eservices.utility.example/appwebapis/pay/" + CyveVel.Helpers.ClsCommon.Language + ".aspx?Input=" + pdata + "&DeviceSource=" + DeviceSource;
            }
            catch(Exception ex)
            {
                // Any failure, including an array that is too short, shows the exception message
                // and loads nothing; the alert is not awaited.
                DisplayAlert(AppResources.error, ex.Message, AppResources.OK);
            }
        }
    }
}
