/*
 * Exercises the bill, payment, saved-account, carbon footprint, smart-service and survey pages end
 * to end through Phone, against the in-process server data in Data and Store. Most tests start the
 * app, log in as the test user, tap named views, and then check labels, chart item counts, opened
 * links, dialogs and the rows the server recorded. The helpers read views either by name or
 * through Phone.Describe, a text listing in which each line begins with a tappable id. Some tests
 * change process-wide state, such as the default culture or an environment variable, before the
 * app reads it.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Threading;
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.Server;
using CyveVel.Stubs;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xunit;

namespace CyveVel.Tests
{
    public class BillsTests : AppTest
    {
        /// <summary>
        /// Credentials of the test user; most tests below log in with them.
        /// </summary>
        const string Ahmed = "ahmed.k", AhmedPassword = "Ahm@d#2026";

        /// <summary>
        /// Text of a named Entry on the showing page. The paying theory uses it as the selector
        /// that reads its four totals.
        /// </summary>
        static string Entry(string name) => Phone.Find<Entry>(name).Text;

        /// <summary>
        /// Number of points in the first series of the chart named Chart, read on the UI thread. An
        /// account with history charts 6 here.
        /// </summary>
        static int ChartItems => Phone.Run(() => ((IList)Phone.Find<SfChart>("Chart").Series[0].ItemsSource).Count);

        /// <summary>
        /// Visibility of a named view on the page showing now. The histories hide SfgraphLayout
        /// when an account has nothing to chart.
        /// </summary>
        static bool Shows(string view) => Phone.Run(() => Phone.Showing.FindByName<View>(view).IsVisible);

        /// <summary>The connectivity check now finds no network.</summary>
        static void GoOffline() => Environment.SetEnvironmentVariable("CYVEVEL_HOSTS", "www.google.com=127.0.0.1:9");

        /// <summary>Taps the element showing this text (an image's file) on the row of the account, as listed by Describe.</summary>
        static void TapInRow(string accountId, string text)
        {
            // Describe gives one view per line. The row starts at the line ending with the
            // account's label, and the first line from there that contains the text is tapped. Its
            // id is the text before the first space, e.g. a line "#23 label …" taps "#23".
            var lines = Phone.Describe().Split('\n');
            var row = Array.FindIndex(lines, l => l.EndsWith($"label \"{accountId}\""));
            var line = lines.Skip(row).First(l => l.Contains(text));
            Phone.Tap(line.Substring(0, line.IndexOf(' ')));
        }

        /// <summary>Logs in and opens the pay bills page from the profile.</summary>
        static void OpenPayBills()
        {
            Start();
            LogIn(Ahmed, AhmedPassword);
            Phone.Tap("payBillLayout");
            Assert.IsType<PayBillsPage>(Current);
        }

        [Fact]
        public void GuestEnquiresABillByAccountNumber()
        {
            Start();
            Phone.Tap("paymentHistoryView");
            // A ten-digit account known to the server. The enquiry then shows its balance and last
            // receipt date.
            Phone.Type("accountNumberEntry", "1000000011");
            Phone.Tap("goButtonAr");

            Assert.IsType<BillEnquiryView>(Current);
            Assert.Equal("50.00", Text("balanceValueLabel"));
            Assert.Equal("18/11/2026", Text("lastReceiptValueLabel"));
            Phone.Tap("downloadButton");
            // Opened records each URI handed to the browser; Single also proves that only the bill
            // was opened.
            Assert.Equal("https://eservices.utility.example/_layouts/15/eService-Portal/Pages/BillForAccount.aspx?ACCT_ID=1000000011", Phone.Opened.Single().ToString());
        }

        /// <summary>
        /// Nine digits fail the length check. Ten digits unknown to the server give the
        /// wrong-number alert instead.
        /// </summary>
        [Theory]
        [InlineData("123456789", nameof(AppResources.accountnumber_should_be_10_digits))]
        [InlineData("1234567890", nameof(AppResources.wrong_account_number))]
        public void BillEnquiryRefusesAWrongAccountNumber(string account, string message)
        {
            Start();
            Phone.Tap("paymentHistoryView");
            Phone.Type("accountNumberEntry", account);
            Phone.Tap("goButtonAr");

            Assert.Equal(AppResources.ResourceManager.GetString(message), LastAlert);
            // The balance label stays unset, so no enquiry result was shown.
            Assert.Null(Phone.Showing.FindByName<Label>("balanceValueLabel").Text);
        }

        [Fact]
        public void LoggedInUserSeesTheBillHistoryOfEachAccount()
        {
            // Empties the third account's bills so that the last step finds the graph hidden.
            Data.Account("1000000013").Bills.Clear();
            Start();
            LogIn(Ahmed, AhmedPassword);
            Phone.Tap("billHistoryViewEn");
            Assert.IsType<BillHistory>(Current);
            Assert.Equal(6, ChartItems);

            // Answerer chooses the item for the next dialog. Tapping the drop-down shows the
            // account list and picks 1000000012.
            Phone.Answerer = d => "1000000012";
            Phone.Tap("dropDownLayout");

            Assert.Equal("1000000012", Text("accountNumberLabel"));
            Assert.Equal(6, ChartItems);
            // A bill row is tapped by its date and bill id. The opened link carries that bill id
            // with its month and year.
            Phone.Tap("28/11/2026/B2611012");
            Assert.Equal("https://eservices.example/AppWebApis/Account/billDisplay?billid=B2611012&month=11&year=2026", Phone.Opened.Single().ToString());

            Phone.Answerer = d => "1000000013";
            Phone.Tap("dropDownLayout");
            Assert.False(Shows("SfgraphLayout"));
        }

        [Fact]
        public void GuestSeesThePaymentHistoryWithoutCancelledPayments()
        {
            // Empties the receipts of 1000000022 so the second enquiry has nothing to chart.
            Data.Account("1000000022").Receipts.Clear();
            Start();
            Phone.Tap("updateProfileView");
            Phone.Type("accountNumberEntry", "1000000011");
            Phone.Tap("goButtonAr");

            var page = Phone.Describe();
            // R7006 is listed and R7003 is not: the history leaves out cancelled payments.
            Assert.Contains("label \"R7006\"", page);
            Assert.DoesNotContain("R7003", page);
            Assert.Equal(6, ChartItems);

            Phone.Type("accountNumberEntry", "1000000022");
            Phone.Tap("goButtonAr");
            Assert.False(Shows("SfgraphLayout"));
        }

        [Fact]
        public void HistoriesProfileCarbonFootprintAndPayingReadTheServiceAmountsInCommaCultures()
        {
            // The default culture is saved here and restored in finally, because later tests run
            // under it.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            try
            {
                // The main thread sets no culture of its own: it takes the default.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
                Start();
                // Under fr-FR, each history must still chart all six service amounts.
                foreach (var history in new[] { "Bill History", "Payment History" })
                {
                    PickMenu(history);
                    Phone.Type("accountNumberEntry", "1000000011");
                    Phone.Tap("goButtonAr");
                    Assert.Equal(6, ChartItems);
                }

                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
                PickMenu("Home");
                LogIn(Ahmed, AhmedPassword);
                // Under de-DE, the shown values use the culture's comma (58,1%, 2,29) while the
                // service's amounts are still read correctly.
                Assert.Equal("58,1%", Text("electricityValueLabel"));
                Phone.Tap("carbonFootprintLayout");
                Assert.Equal("2,29 " + AppResources.tonnes, Text("sustainabilityResultLable"));

                Phone.Back();
                Phone.Tap("payBillLayout");
                TapInRow("1000000012", "Checkbox_Empty.png");
                Phone.Tap("payButton");
                // Store.Money writes the stored total with a dot, so a misread amount would show
                // up here as a wrong total.
                Assert.Equal("132.03", Store.Money(Data.Payments.Single().Total));
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }

        [Fact]
        public void AccountPagesOpenForAPersonWithoutAccounts()
        {
            Start();
            LogIn(Ahmed, AhmedPassword);
            // Accounts are removed after login, so Home has already loaded. The carbon and history
            // pages then open with no account to show.
            Data.Accounts.RemoveAll(a => a.PersonID == "2000000101");
            Phone.Tap("carbonFootprintLayout");
            // With no account, the result label holds only the unit and the account label keeps
            // its placeholder text.
            Assert.Equal(AppResources.tonnes, Text("sustainabilityResultLable"));
            PickMenu("Bill History");
            Assert.Equal(AppResources.account_number, Text("accountNumberLabel"));
        }

        [Fact]
        public void AccountPagesAndTheirDropDownsStayWithoutAConnection()
        {
            Start();
            LogIn(Ahmed, AhmedPassword);
            // Offline after login, the pay bills page still opens. Each drop-down tap gives the
            // connection alert instead of an account list.
            GoOffline();
            Phone.Tap("payBillLayout");
            Assert.IsType<PayBillsPage>(Current);
            Phone.Back();
            Phone.Tap("carbonFootprintLayout");
            Phone.Tap("dropDownLayout");
            foreach (var history in new[] { "Bill History", "Payment History" })
            {
                PickMenu(history);
                Phone.Tap("dropDownLayout");
            }
            // None of the three drop-downs showed an action sheet.
            Assert.DoesNotContain(Phone.Dialogs, d => d.Kind == "action sheet");
            Assert.Equal(AppResources.internet_connection_required, LastAlert);
        }

        [Fact]
        public void MyAccountsListsTheBalances()
        {
            Start();
            LogIn(Ahmed, AhmedPassword);
            Phone.Tap("totalAmountLayout");

            Assert.IsType<AccountsView>(Current);
            // In Describe, an account's balance is on the line after its account label.
            Assert.Contains("label \"1000000012\"\n#11 label \"120.40\"", Phone.Describe());
            Phone.Tap("1000000013");
            Assert.Equal("https://eservices.example/_layouts/15/Billing-eService-Portal/Pages/BillForAccount.aspx?ACCT_ID=1000000013", Phone.Opened.Single().ToString());
        }

        [Fact]
        public void SavedAccountsAreAddedRenamedAndDeleted()
        {
            OpenPayBills();
            // A valid new account opens a popup asking for its name. After submit it is listed
            // under that name, above its number.
            Phone.Type("addEntry", "1000000013");
            Phone.Tap("addButtonEn");
            Phone.Type("popupNameEntry", "Flat");
            Phone.Tap("popupSubmitButton");
            Assert.Contains("label \"Flat\"\n#23 label \"1000000013\"", Phone.Describe());

            // The edit icon opens an action sheet. The answerer picks edit name, types My flat at
            // the prompt, and takes the first button of any other dialog.
            Phone.Answerer = d => d.Kind == "prompt" ? "My flat" : d.Kind == "action sheet" ? AppResources.edit_name : d.Buttons[0];
            TapInRow("1000000013", "edit.png");
            Assert.Equal("My flat", Data.SavedAccounts.Single(x => x.AccountID == "1000000013").Name);
            Assert.Contains("label \"My flat\"", Phone.Describe());

            // Delete, confirmed with Yes, removes the saved account from the server and from the
            // list.
            Phone.Answerer = d => d.Kind == "action sheet" ? AppResources.delete_account : AppResources.Yes;
            TapInRow("1000000013", "edit.png");
            Assert.DoesNotContain(Data.SavedAccounts, x => x.AccountID == "1000000013");
            Assert.DoesNotContain("label \"1000000013\"", Phone.Describe());
        }

        [Fact]
        public void AddingAnAccountRefusesADuplicateAWrongAndANineDigitNumber()
        {
            OpenPayBills();
            // An already saved number, an unknown one and a nine-digit one are each refused with
            // their own alert. Nothing is saved: the user keeps two saved accounts and no name
            // popup opens.
            foreach (var (account, message) in new[]
            {
                ("1000000012", AppResources.this_account_number_already_added),
                ("1234567890", AppResources.wrong_account_number),
                ("100000001", AppResources.accountnumber_should_be_10_digits)
            })
            {
                Phone.Type("addEntry", account);
                Phone.Tap("addButtonEn");
                Assert.Equal(message, LastAlert);
            }
            Assert.Equal(2, Data.SavedAccounts.Count(x => x.PersonID == "2000000101"));
            Assert.DoesNotContain("popupNameEntry", Phone.Describe());
        }

        /// <summary>
        /// Each row gives the four totals after the first account is ticked, then after both are.
        /// At exactly 50.00 no knowledge fee is charged; at 50.01 a 10.00 fee is, e.g. 50.01 +
        /// 10.00 + 0.75 = 60.76. The second account adds 120.40 and a 10.00 fee, e.g. 170.41 +
        /// 20.00 + 2.38 = 192.79.
        /// </summary>
        [Theory]
        [InlineData(50.00, "50.00", "0.00", "0.63", "50.63", "170.40", "10.00", "2.26", "182.66")]
        [InlineData(50.01, "50.01", "10.00", "0.75", "60.76", "170.41", "20.00", "2.38", "192.79")]
        public void PayingChargesTheKnowledgeFeeOnBalancesOver50AndRecordsThePayment(double balance, params string[] totals)
        {
            // Set in the server's store before the app loads it. The cast to decimal keeps the two
            // decimal places of the inline data.
            Store.Current.Accounts.Single(a => a.AccountID == "1000000011").Balance = (decimal)balance;
            OpenPayBills();
            // Reads amount, knowledge fee, service charge and total in the order of the theory's
            // data.
            string[] Totals() => new[] { "amountEntry", "knowledgeFeeEntry", "serviceChargeEntry", "totalEntry" }.Select(Entry).ToArray();

            TapInRow("1000000011", "Checkbox_Empty.png");
            Assert.Equal(totals.Take(4), Totals());
            TapInRow("1000000012", "Checkbox_Empty.png");
            Assert.Equal(totals.Skip(4), Totals());
            Phone.Tap("payButton");

            var payment = Data.Payments.Single();
            // Paying records an Unpaid payment whose total is the eighth value. It also records
            // one line per account with its amount and knowledge fee.
            Assert.Equal(("Unpaid", totals[7]), (payment.Status, Store.Money(payment.Total)));
            Assert.Equal(new[] { "1000000011:" + totals[0] + ":" + (balance > 50 ? 10 : 0), "1000000012:120.40:10" },
                payment.Lines.Select(l => $"{l.AccountID}:{Store.Money(l.Amount)}:{l.KnowledgeFee}"));
            Assert.IsType<PaymentWebView>(Current);
            var url = ((UrlWebViewSource)Phone.Find<WebView>("myWebview").Source).Url;
            // The app then shows the payment web view on the gateway URL, with an Input query and
            // the mobile device source.
            Assert.StartsWith("https://eservices.utility.example/appwebapis/pay/en.aspx?Input=", url);
            Assert.EndsWith("&DeviceSource=M", url);
        }

        [Fact]
        public void PayingIsRefusedWithNothingSelectedOrAWrongTotal()
        {
            OpenPayBills();
            Phone.Tap("payButton");
            Assert.Equal(AppResources.please_select_any_account, LastAlert);

            TapInRow("1000000012", "Checkbox_Empty.png");
            // A typed total that disagrees with the selection is refused. No payment is recorded
            // and the page stays.
            Phone.Type("totalEntry", "1.00");
            Phone.Tap("payButton");

            Assert.Equal(("Incorrect calculation", "Please refresh your page"), (Phone.Dialogs.Last().Title, Phone.Dialogs.Last().Message));
            Assert.Empty(Data.Payments);
            Assert.IsType<PayBillsPage>(Current);
        }

        [Fact]
        public void CarbonFootprintOfEachAccount()
        {
            Start();
            LogIn(Ahmed, AhmedPassword);
            Phone.Tap("carbonFootprintLayout");
            // The default account's footprint. Picking 1000000013 replaces it.
            Assert.Equal("2.29 " + AppResources.tonnes, Text("sustainabilityResultLable"));

            Phone.Answerer = d => "1000000013";
            Phone.Tap("dropDownLayout");
            Assert.Equal("0.23 " + AppResources.tonnes, Text("sustainabilityResultLable"));

            GoOffline();
            // Picks 1000000011 from the action sheet and the first button of the alert that
            // follows.
            Phone.Answerer = d => d.Kind == "action sheet" ? "1000000011" : d.Buttons[0];
            Phone.Tap("dropDownLayout");
            Assert.Equal(AppResources.internet_connection_required, LastAlert);
            // The failed change leaves the earlier result and does not leave the busy indicator
            // showing.
            Assert.Equal("0.23 " + AppResources.tonnes, Text("sustainabilityResultLable"));
            Assert.False(Shows("ActivityView"));
        }

        [Fact]
        public void GasConversionIsRequestedAndConfirmedWithTheSmsCode()
        {
            Start();
            Phone.Tap("smartServicesView");
            // Smart services are tapped by their index id; 4 opens the gas conversion request.
            Phone.Tap("4");
            Assert.IsType<GasConversionRequestPage>(Current);
            Phone.Type("accountNumberEntry", "1000000011");
            Phone.Type("emiratesIdEntry", "784198012345671");
            // Searching by account and ID number fills in the owner's name before submitting.
            Phone.Tap("searchButton");
            Assert.Equal("Ahmed Khalid Al Mansoori", Text("nameValueLabel"));
            Phone.Tap("submitButton");

            // A wrong code shows the server's error and keeps the request page.
            Phone.Type("smsEntry", "000000");
            Phone.Tap("popupSubmitButton");
            Assert.Equal((AppResources.error, "The verification code is not correct."), (Phone.Dialogs.Last().Title, Phone.Dialogs.Last().Message));
            Assert.IsType<GasConversionRequestPage>(Current);

            // SmsGateway keeps the last code sent to each mobile. The right code verifies the
            // request, returns to the services and stores a verified request.
            Phone.Type("smsEntry", SmsGateway.LastCode("050-1234567"));
            Phone.Tap("popupSubmitButton");
            Assert.Equal(AppResources.success, Phone.Dialogs.Last().Title);
            Assert.IsType<SmartServices>(Current);
            var request = Data.GasRequests.Single();
            Assert.Equal(("2000000101", "1000000011", true), (request.PersonID, request.AccountID, request.Verified));
        }

        [Fact]
        public void SmartServicesOpenTheirPagesLinksAndCrmForms()
        {
            Start();
            Phone.Tap("smartServicesView");
            // Index 3 has no page yet and 6 opens an external link. Then 0 followed by 2 opens a
            // CRM web form.
            Phone.Tap("3");
            Assert.Equal(AppResources.coming_soon, LastAlert);
            Phone.Tap("6");
            Assert.EndsWith("/Careers/english/CurrentVacancies.aspx", Phone.Opened.Single().ToString());

            Phone.Tap("0");
            Phone.Tap("2");
            Assert.IsType<CRMWebPage>(Current);
            // Go lets the web view load. The listing then shows the form URL with language 0 and
            // form id 2, and no busy marker.
            Phone.Go();
            Assert.Contains("web myHybridWebview https://www.utility-portal.example/en/CRMV1/CRM/CRMCommenPage?Lan=0&FormID=2&Path=/en/crm.aspx (cookies: ", Phone.Describe());
            Assert.DoesNotContain("busy", Phone.Describe());
        }

        [Fact]
        public void SustainabilityReportOpens()
        {
            Start();
            Phone.Tap("sustainabilityView");
            Phone.Tap("downloadImageEn");
            Assert.Equal("https://reports.example/uploads/pdfs/SustainabilityReport2016En.PDF", Phone.Opened.Single().ToString());
        }

        [Fact]
        public void SurveyIsAskedOnHomeAndNotAgainFor30Days()
        {
            Start();
            // The survey appears on Home after a delay, so the test polls for its button for up to
            // 30 seconds.
            Assert.True(SpinWait.SpinUntil(() => Phone.Describe().Contains("SurveyButton"), TimeSpan.FromSeconds(30)));
            Phone.Tap("SurveyButton");
            // Submitting without picking a face is refused.
            Assert.Equal(AppResources.please_rate_us_by_selecting_a_face_that_matches_your_sentiment, LastAlert);

            Phone.Tap("HappyImageLayout");
            Phone.Type("SurveyCommentBox", "Quick and easy");
            Phone.Tap("SurveyButton");

            Assert.Equal(AppResources.thank_you, LastAlert);
            // The happy face is stored as result 2 with its comment. The survey then disappears,
            // and the next date it may be asked is set 30 days ahead.
            Assert.Equal(("2", "Quick and easy"), (Data.Surveys.Single().SurveyResult, Data.Surveys.Single().Comment));
            Assert.DoesNotContain("SurveyButton", Phone.Describe());
            Assert.InRange(Settings.Currentdate, DateTime.Now.AddDays(29.9), DateTime.Now.AddDays(30));
        }
    }
}
