/*
 * Covers fault reporting and history, nearby outlets, site offices, news, notifications, contacts,
 * FAQ and complaints to the chairman, driven through Phone against the in-process server Data.
 * Rows counts regex matches in the Describe listing, so list lengths are checked through the text
 * of their rows. Outlet tests set CYVEVEL_POSITION before Start to give the phone a position fix;
 * without one, the outlets page alerts and stays on Home. Tests that change server data, the
 * language or the culture do it in mid-test so that the next step sees the change.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CyveVel.Server;
using CyveVel.Stubs;
using Xamarin.Forms;
using Xunit;

namespace CyveVel.Tests
{
    public class FaultOutletInfoTests : AppTest
    {
        /// <summary>
        /// Counts matches across the whole listing, e.g. "Ref.No:" once per fault row.
        /// </summary>
        static int Rows(string pattern) => Regex.Matches(Phone.Describe(), pattern).Count;

        /// <summary>Fault history from Home as a guest: the login it asks for, then the list.</summary>
        static void OpenFaultHistory()
        {
            Start();
            Phone.Tap("faultReportView");
            // History asks a guest to log in first and shows the list once the login succeeds.
            Phone.Tap("historyButton");
            Phone.Type("userNameEntry", "ahmed.k");
            Phone.Type("passwordEntry", "Ahm@d#2026");
            Phone.Tap("loginButtonEn");
        }

        /// <summary>The name, email and mobile of the fault and chairman forms.</summary>
        static void TypeContact(string email)
        {
            Phone.Type("nameEntry", "Sara Ali");
            Phone.Type("emailEntry", email);
            Phone.Type("mobileNumberEntry", "0501234567");
        }

        static void OpenOutlets()
        {
            Environment.SetEnvironmentVariable("CYVEVEL_POSITION", "25.33,55.39");
            Start();
            Phone.Tap("payBillView");
        }

        [Fact]
        public void ReportAFaultWithAPhotoGivesATicket()
        {
            Start();
            LogIn("ahmed.k", "Ahm@d#2026");
            PickMenu("Fault Reporting");
            Phone.Tap("reportButton");
            // The name is prefilled from the logged-in profile.
            Assert.Equal("Ahmed Khalid Al Mansoori", Phone.Find<Entry>("nameEntry").Text);

            // A photo over the server's 30 MB request limit is refused; the preview stays as it was.
            GalleryPhoto(new byte[30000001]);
            Phone.Tap("uploadButton_En");
            Assert.Equal("Please try again later.", LastAlert);
            // The failed upload leaves the file image in place, so the small photo that follows is
            // the one the ticket stores.
            Assert.IsType<FileImageSource>(Phone.Find<Image>("uploadImage").Source);
            GalleryPhoto(new byte[] { 0x89, 0x50, 0x4E, 0x47 });

            // Each action sheet is answered with its first item.
            foreach (var picker in new[] { "accountNumberLayout", "faultLocationDropDown", "areaDropDown", "departmentDropDown", "uploadButton_En" })
                Phone.Tap(picker);
            // The pickers were tapped first, the last tap being a second upload, then the
            // complaint text is typed.
            Phone.Type("complaintEditor", "The street light is out.");
            Phone.Tap("submitButton");

            Assert.Equal("Your ticket has been submitted successfully.", LastAlert);
            // The ticket keeps the first item of each picker (ids 1, 11 and 1), the profile's
            // email, and the key of the uploaded file in Data.Files.
            var fault = Data.Faults.Last();
            Assert.Equal(("2000000101", "1000000011", "1", "11", "1", "ahmed.mansoori@example.ae"),
                (fault.PersonID, fault.AccountID, fault.LocationId, fault.AreaId, fault.DepartmentId, fault.Email));
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, Data.Files[fault.Image]);
        }

        [Fact]
        public void FaultWithoutADepartmentIsNotSent()
        {
            Start();
            Phone.Tap("faultReportView");
            Phone.Tap("reportButton");
            TypeContact("sara@example.com");
            Phone.Type("complaintEditor", "Water leak in the street.");
            Phone.Tap("submitButton");

            Assert.Equal("Please select the department.", LastAlert);
            // Nothing is sent, so the server still holds 3 faults.
            Assert.Equal(3, Data.Faults.Count);
        }

        [Fact]
        public void FaultHistoryLoadsItsSecondPageAndShowsTheArabicStatus()
        {
            // Adds 15 closed faults for the user on top of their existing ones, so the history
            // needs a second page.
            Data.Faults.AddRange(Enumerable.Range(1, 15).Select(i => new Fault
            {
                FAULT_ID = (20000 + i).ToString(), PersonID = "2000000101", Status = "Closed", StatusAr = "مغلق", Date = new DateTime(2025, 1, i)
            }));
            OpenFaultHistory();
            // The first page holds 15 rows. Scrolling loads the rest, 18 in all, so the user has 3
            // faults besides the added ones.
            Assert.Equal(15, Rows("Ref.No:"));

            Phone.Scroll();
            Assert.Equal(18, Rows("Ref.No:"));

            // In Arabic, statuses show their Arabic text; 10002 is the in-progress fault. The
            // language is set back to English at the end.
            Phone.Language("ar");
            Assert.Contains("Ref.No:10002", Phone.Describe());
            Assert.Contains("قيد المعالجة", Phone.Describe());
            Phone.Language("en");
        }

        [Fact]
        public void FaultDetailsShowItsStatusAndPlace()
        {
            OpenFaultHistory();
            Phone.Tap("10002");

            Assert.Equal(("In progress", "Al Nahda", "Water Distribution", "Low water pressure at the shop."),
                (Text("statusValueLabel"), Text("areaValuelabel"), Text("departmentValuelable"), Text("complaintValueLable")));
        }

        [Fact]
        public void OutletsWithoutAPositionFixGoBackHome()
        {
            Start();
            Phone.Tap("payBillView");

            // Without a position fix, the app says how to turn location on and stays on Home.
            Assert.Equal("To turn it on, go to Settings > Privacy > Location Services > IXRINEX.", LastAlert);
            Assert.IsType<HomePage>(Current);
        }

        [Fact]
        public void OutletCategoriesNearMe()
        {
            OpenOutlets();

            var page = Phone.Describe();
            // Each category shows its outlet count in parentheses.
            Assert.All(new[] { "Customer Happiness Centres  (3)", "Payment Partners  (7)", "Smart Payment Kiosks  (16)", "Find your related site office" },
                row => Assert.Contains(row, page));
        }

        [Fact]
        public void OutletsOfACategoryComeByDistanceInPages()
        {
            OpenOutlets();
            Phone.Tap("Smart Payment Kiosks");
            // Kiosks come 15 per page, nearest first: 303 is 0.5 km away. Scrolling adds the
            // sixteenth.
            Assert.Equal(15, Rows("Kiosk - "));
            Assert.Contains("#4 tap 303 \"Kiosk - Mega Mall - (0.5km)\"", Phone.Describe());

            Phone.Scroll();
            Assert.Equal(16, Rows("Kiosk - "));
        }

        [Fact]
        public void SubCategoryOutletsByLocation()
        {
            OpenOutlets();
            Phone.Tap("Payment Partners");
            // Category, sub-category, emirate and then outlet name narrow the list to one row with
            // its street.
            Phone.Tap("Banks");
            Phone.Tap("Sharjah");
            Phone.Tap("Gulf National Bank");

            Assert.Contains("tap 401 \"Gulf National Bank - Al Wahda Street", Phone.Describe());
        }

        [Fact]
        public void OneOutletWithItsRoute()
        {
            // The phone's region settings: de-DE writes 25.33 as 25,33.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                OpenOutlets();
                Phone.Tap("Smart Payment Kiosks");
                Phone.Tap("303");

                Assert.Equal(("Kiosk - Mega Mall", "0.5 km"), (Text("NameLabel"), Text("Distancelabel")));
                // Despite de-DE, the route writes the phone's position with dots, as
                // saddr=25.33,55.39, and the distance label reads 0.5 km.
                Assert.Contains("saddr=25.33,55.39&daddr=", ((HtmlWebViewSource)Phone.Find<WebView>("myWebview").Source).Html);

                // An outlet withdrawn since the list was loaded.
                Phone.Back();
                // The outlet is removed from the server after the list loaded, so tapping its row
                // finds nothing.
                Data.Outlets.RemoveAll(o => o.Id == "304");
                Phone.Tap("304");
                Assert.Equal("No results found", LastAlert);
            }
            finally
            {
                // Null lets threads fall back to the system culture again.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Fact]
        public void SiteOfficeOfAnAccountAndOfAnUnknownOne()
        {
            OpenOutlets();
            Phone.Tap("Find your related site office");
            Phone.Type("accountNumberEntry", "1000000013");
            Phone.Tap("goButtonAr");
            // Account 1000000013 resolves to its site office name and phone. An unknown account
            // gets the wrong-number alert.
            Assert.Equal(("Khor Fakkan Site Office, Corniche Road, Khor Fakkan", "Ph: 09-2380200"), (Text("NameLabel"), Text("PhoneLabel")));

            Phone.Type("accountNumberEntry", "1000009999");
            Phone.Tap("goButtonAr");
            Assert.Equal("Wrong account number", LastAlert);
        }

        [Fact]
        public void NewsListLoadsItsSecondPage()
        {
            Start();
            PickMenu("News");
            // News rows have ids in the 1xx range, and the first page holds ten.
            Assert.Equal(10, Rows("tap 1\\d\\d "));

            Phone.Scroll();
            // Scrolling loads the second page, which includes item 111.
            Assert.Contains("tap 111 \"Rooftop solar pilot begins", Phone.Describe());

            // A scroll while the list reloads its first page does not load that page twice.
            var news = (News)Current;
            var scrollView = Phone.Find<ScrollView>("scrollView");
            // The reload and the scroll to the top happen in the same UI turn. The list ends up
            // with only the first page's ten rows.
            Phone.Run(() => { news.ChangeLanguage(); scrollView.SetScrolledPosition(0, 0); });
            Assert.Equal(10, Rows("tap 1\\d\\d "));

            // A page that the server fails to give adds nothing.
            Data.News = null;
            // With Data.News null, the server's page request fails.
            Phone.Scroll();
            Assert.Equal(10, Rows("tap 1\\d\\d "));
        }

        [Fact]
        public void NewsItemStepsToTheNextAndPrevious()
        {
            Start();
            PickMenu("News");
            // Item 102 opens. The arrows step through its neighbours: right once, then left twice,
            // ending one item before 102.
            Phone.Tap("102");
            Assert.Equal("Winter maintenance schedule announced", Text("headerLabelEn"));

            Phone.Tap("rightArrow");
            Assert.Equal("New happiness centre opens in Kalba", Text("headerLabelEn"));
            Phone.Tap("leftArrow");
            Phone.Tap("leftArrow");
            Assert.StartsWith("The smart meter programme has reached 100,000 homes.", Text("bodyLabel"));
        }

        [Fact]
        public void MyNotifications()
        {
            Start();
            LogIn("ahmed.k", "Ahm@d#2026");
            PickMenu("Notifications");

            var page = Phone.Describe();
            // Only the English text of each notification is shown.
            Assert.Contains("Your bill for account 1000000011 is ready.", page);
            Assert.Contains("We received your payment of 283.00 AED.", page);
            Assert.DoesNotContain("فاتورتك", page);
        }

        [Fact]
        public void ContactDetailsAndEmergencyNumbers()
        {
            Start();
            Phone.Tap("contactView");

            var page = Phone.Describe();
            Assert.All(new[] { "Khor Fakkan Office", "09-2380000", "Electricity Emergency", "06-5150991", "Eastern Region", "09-2380993" },
                text => Assert.Contains(text, page));
        }

        [Fact]
        public void FaqAndOneAnswer()
        {
            Start();
            PickMenu("FAQ");
            // FAQ rows are tapped by a single-digit index; there are four questions at first.
            Assert.Equal(4, Rows("tap \\d \""));

            Phone.Tap("How do I report a fault?");
            Assert.Equal("How do I report a fault?", Text("headerLabelEn"));
            Assert.Contains("<p>Use fault reporting in the app", ((HtmlWebViewSource)Phone.Find<WebView>("myWebview").Source).Html);

            // Opened again, the list holds each question once, a new one included.
            Data.Faqs.Add(new Faq { Question = "Can I get my bill by email?", QuestionAr = "هل يمكنني استلام فاتورتي بالبريد الإلكتروني؟", Answer = "<p>Yes.</p>", AnswerAr = "<p>نعم.</p>" });
            // Reopening FAQ lists five rows: the new question at index 4, with the earlier four
            // not repeated.
            PickMenu("FAQ");
            Assert.Equal(5, Rows("tap \\d \""));
            Assert.Contains("tap 4 \"Can I get my bill by email?\"", Phone.Describe());
        }

        [Fact]
        public void ComplaintToTheChairmanNeedsAValidEmailAndGivesAReference()
        {
            Start();
            Phone.Tap("alertNotificationView");
            Phone.Tap("NewComplaintButton");
            // An email with no part after the domain's dot is refused before anything is sent.
            TypeContact("sara@example");
            Phone.Tap("TypeDropDown");
            Phone.Type("SubjectEntry", "Opening hours");
            Phone.Type("complaintEditor", "Please open the centres on Saturdays.");
            Phone.Tap("submitButton");
            Assert.Equal("Please enter a valid email.", LastAlert);

            Phone.Type("emailEntry", "sara@example.com");
            Phone.Tap("submitButton");
            var complaint = Data.Complaints.Last();
            // The success alert ends with the new reference. The complaint stores the name, type 1
            // from the first drop-down item, and the first message.
            Assert.EndsWith(" - " + complaint.ReferenceNo, LastAlert);
            Assert.Equal(("Sara Ali", "1", "Please open the centres on Saturdays."), (complaint.ConsumerName, complaint.ComplaintType, complaint.Messages[0].Text));
            Assert.IsType<ComplaintsToChairman>(Current);
        }

        [Fact]
        public void ChairmanComplaintIsFoundByReferenceAndAnswered()
        {
            Start();
            Phone.Tap("alertNotificationView");
            Phone.Type("RefEntry", "CH-2026-0099");
            Phone.Tap("OldComplaintButton");
            // An unknown reference is refused. A known one loads the complaint's subject so that a
            // reply can be added.
            Assert.Equal("Please enter a valid reference ID.", LastAlert);

            Phone.Type("RefEntry", "CH-2026-0001");
            Phone.Tap("OldComplaintButton");
            Assert.Equal("High bill in August", Phone.Find<Entry>("SubjectEntry").Text);
            Phone.Type("NewcomplaintEditor", "Thank you, understood.");
            Phone.Tap("updateButton");

            Assert.Equal("Your feedback has been submitted successfully. We will get back to you soon.", LastAlert);
            // The reply is appended as the last message of the first complaint.
            Assert.Equal("Thank you, understood.", Data.Complaints[0].Messages.Last().Text);
        }
    }
}
