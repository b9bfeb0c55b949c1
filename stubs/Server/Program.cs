// Stand-in for the utility's web API: the paths under /IXRINEXAppWebApis that DataModel calls, the
// UAE Pass code exchange under /UAEPASSAUTHLIVE and the photo upload under /AppWebApis, answered
// from Store.Current. Query values are read as ASP.NET reads them (decoded once).
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http.Features;

namespace CyveVel.Server;

/// <summary>
/// Every endpoint closes over the same Store instance s, so handlers read and change its lists and
/// dictionaries directly, and the request gate in Build keeps those changes from overlapping.
/// </summary>
public static class Program
{
    /// <summary>
    /// Receipt description that marks a canceled payment: GetAccountBillDetails leaves such
    /// receipts out of the month's paid amount and the last receipt date, while GetPaymentHistory
    /// still lists them.
    /// </summary>
    const string Canceled = "Canceled";

    /// <summary>
    /// Build returns the app configured but not started, so Main only adds Run.
    /// </summary>
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>
    /// Loads the store once, publishes it as Store.Current and maps every route onto that one
    /// instance.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        // Keeps ASP.NET Core's own log messages to warnings and above.
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        // Handlers capture the local s, not Store.Current, so assigning Store.Current again later
        // would not reach them.
        var s = Store.Current = Store.Load();
        // A one-slot semaphore rather than a lock, because the middleware awaits the rest of the
        // pipeline while holding it, and a lock cannot be held across an await.
        var gate = new SemaphoreSlim(1);
        // One request at a time: every handler works on the same in-memory store.
        app.Use(async (context, next) => { await gate.WaitAsync(); try { await next(); } finally { gate.Release(); } });
        var api = app.MapGroup("/IXRINEXAppWebApis");

        // ---------- Log in, notifications ----------
        api.MapPost("/LoginCredentials/ValidateLogin", async (HttpRequest r) =>
        {
            // Form fields, not query values; an unknown user and a wrong password both give the
            // same reply with Status false.
            var f = await r.ReadFormAsync();
            var user = s.User(f["UserName"]);
            // The password is compared exactly, case included.
            return user != null && user.Password == f["Password"].ToString()
                ? J(new { Status = true, PersonId = user.PersonID, user.UserName, user.Password })
                : J(new { Status = false });
        });
        api.MapGet("/LoginCredentials/GetUserNameForUAEPassLogin", (HttpRequest r) =>
        {
            // Status tells whether any online account belongs to this person id; UserName is null
            // when none does.
            var user = s.Users.FirstOrDefault(u => u.PersonID == r.Q("PersonID"));
            return J(new { Status = user != null, UserName = user?.UserName });
        });
        api.MapPost("/LoginCredentials/UpdateNotificationSubscribers", async (HttpRequest r) =>
        {
            var f = await r.ReadFormAsync();
            // A non-empty AndroidId marks an Android device and serves as its device id; otherwise
            // the device is taken as iOS with IphoneId, even when that is empty too.
            var android = f["AndroidId"].ToString();
            Subscribe(s, f["PersonId"], f["UserId"], android != "" ? "Android" : "iOS", android != "" ? android : f["IphoneId"].ToString());
            return Reply(true, "", "");
        });
        // Three older routes share one handler, each lambda keeping its own platform from the
        // foreach; they carry no user id, so Subscribe records null for it.
        foreach (var (path, platform) in new[] { ("RegisterAppleId", "iOS"), ("RegisterAndroid", "Android"), ("RegisterWindowsId", "Windows") })
            api.MapGet("/OldServices/" + path, (HttpRequest r) =>
            {
                Subscribe(s, r.Q("personId"), null, platform, r.Q("registrationId"));
                return Reply(true, "", "");
            });
        api.MapGet("/LoginCredentials/GetNotificationListByUser", (HttpRequest r) =>
        {
            // The first non-empty device id, Android before iPhone, or null when both are empty.
            var device = new[] { r.Q("AndroidId"), r.Q("IphoneId") }.FirstOrDefault(d => d != "");
            // A known user name decides the person; failing that, the person of the latest
            // subscription made from this device is used.
            var personId = s.User(r.Q("UserId"))?.PersonID ?? s.Subscribers.LastOrDefault(d => d.DeviceId == device)?.PersonId;
            // Each notification becomes two entries, English (E) then Arabic (A), newest
            // notification first; two notifications give four entries.
            return J(s.Notifications.Where(n => n.PersonID == personId).OrderByDescending(n => n.Date).SelectMany(n => new[]
            {
                Notice(n, "E", n.TypeNameEn, n.TextEn), Notice(n, "A", n.TypeNameAr, n.TextAr)
            }));
        });

        // ---------- Registration ----------
        api.MapGet("/Register/PopulateIdTypes", () => J(new { ListIdType = s.IdTypes }));
        // Ar(r) picks the Arabic text only when lang is exactly "ar"; the text goes back as plain
        // text, not JSON.
        api.MapGet("/Register/GetRegisterDisclaimer", (HttpRequest r) => Results.Text(s.Texts[Ar(r) ? "DisclaimerAr" : "DisclaimerEn"]));
        api.MapGet("/Register/GetRegisterTerms", (HttpRequest r) => Results.Text(s.Texts[Ar(r) ? "TermsAr" : "TermsEn"]));
        api.MapGet("/Register/searchPersonID", (HttpRequest r) =>
        {
            // A person matches when their Ids map holds the asked id type with exactly the given
            // value.
            var person = s.Persons.FirstOrDefault(p => p.Ids.TryGetValue(r.Q("idType"), out var id) && id == r.Q("idValue"));
            if (person == null)
                return Reply(false, "No customer was found with this identity number.", "لم يتم العثور على عميل برقم الهوية هذا.");
            // A customer who already has an online account is refused, with the record attached.
            var registered = s.Users.Any(u => u.PersonID == person.PersonID);
            // The stored person record is serialized with the store's JSON options and then
            // extended with Status and the error texts, so the client gets both in one object.
            var reply = JsonSerializer.SerializeToNode(person, Store.Json).AsObject();
            reply["Status"] = !registered;
            reply["ErrorEn"] = registered ? "This customer already has an online account." : "";
            reply["ErrorAr"] = registered ? "لدى هذا العميل حساب إلكتروني بالفعل." : "";
            return J(reply);
        });
        // An empty user name is refused with the same message as a taken one.
        api.MapGet("/Register/ValidateUsername", (HttpRequest r) => r.Q("Username") != "" && s.User(r.Q("Username")) == null
            ? Reply(true, "The user name is available.", "اسم المستخدم متاح.")
            : Taken());
        api.MapGet("/Register/SendVerificationOnRegistration", (HttpRequest r) =>
        {
            var person = s.Person(r.Q("perID"));
            // The password is passed as both the password and its retyped copy, so at this step
            // only its being non-empty is checked.
            var refusal = Refuse(s, person, r.Q("username"), r.Q("password"), r.Q("password"));
            if (refusal != null)
                return refusal;
            // The code is kept under register:<person id>, replacing any earlier one;
            // RegisterWithSMSCode checks that same key.
            s.SmsCodes["register:" + person.PersonID] = SmsGateway.SendCode(person.Mobile);
            return CodeSent();
        });
        api.MapGet("/Register/RegisterWithSMSCode", (HttpRequest r) => Register(s, r, true));
        // Same as the route above but without the SMS code check; the mobile number sent must
        // still match the stored one.
        api.MapGet("/Register/RegisterWithoutSMSCode", (HttpRequest r) => Register(s, r, false));

        // ---------- Profile ----------
        api.MapGet("/Profile/ResetPassword", (HttpRequest r) =>
        {
            var user = s.User(r.Q("login"));
            var person = s.Person(user?.PersonID);
            // An unknown user and an email that differs from the record give the same reply; the
            // email is compared ignoring case.
            if (person == null || !SameText(person.Email, r.Q("email")))
                return Reply(false, "The user name and email do not match our records.", "اسم المستخدم والبريد الإلكتروني لا يطابقان سجلاتنا.");
            // The new password is Cv, a six-digit number and @, such as Cv123456@; GetInt32's
            // upper bound is exclusive, so the number runs 100000 to 999999. The value stored is
            // what SmsGateway.Send returns for that text.
            user.Password = SmsGateway.Send(person.Mobile, "Cv" + RandomNumberGenerator.GetInt32(100000, 1000000) + "@");
            // Ar(r) is passed so the single Error field comes in the asked language.
            return Reply(true, "A new password has been sent to your registered mobile number.", "تم إرسال كلمة مرور جديدة إلى رقم هاتفك المتحرك المسجل.", Ar(r));
        });
        api.MapGet("/Profile/ForgetUsername", (HttpRequest r) =>
        {
            var person = s.Person(r.Q("perID"));
            // An unknown person leaves user null, so the check below stops at user == null and
            // never reads person.Email through a null person.
            var user = s.Users.FirstOrDefault(u => person != null && u.PersonID == person.PersonID);
            if (user == null || !SameText(person.Email, r.Q("email")))
                return Reply(false, "The customer id and email do not match an online account.", "رقم العميل والبريد الإلكتروني لا يطابقان أي حساب إلكتروني.");
            SmsGateway.Send(person.Mobile, user.UserName);
            return Reply(true, "Your user name has been sent to your registered mobile number.", "تم إرسال اسم المستخدم إلى رقم هاتفك المتحرك المسجل.");
        });
        // All four address lines and the PO box are overwritten together; a field left out of the
        // query becomes an empty string.
        api.MapGet("/Profile/UpdateAddress", (HttpRequest r) =>
        {
            var person = s.Person(r.Q("perid"));
            if (person == null)
                return NoPerson();
            (person.Address1, person.Address2, person.Address3, person.Address4, person.PoBox) =
                (r.Q("address1"), r.Q("address2"), r.Q("address3"), r.Q("address4"), r.Q("pobox"));
            return Reply(true, "Your address has been updated.", "تم تحديث عنوانك.");
        });
        api.MapGet("/Profile/UpdateEmail", (HttpRequest r) =>
        {
            var person = s.Person(r.Q("perid"));
            if (person == null)
                return NoPerson();
            // The old email is replaced only after the new one passes IsEmail.
            if (!IsEmail(r.Q("email")))
                return BadEmail();
            person.Email = r.Q("email");
            return Reply(true, "Your email address has been updated.", "تم تحديث بريدك الإلكتروني.", Ar(r));
        });
        api.MapGet("/Profile/sendMobileUpdateSMS", (HttpRequest r) =>
        {
            var person = s.Person(r.Q("perid"));
            if (person == null)
                return NoPerson();
            if (!IsMobile(r.Q("mobile")))
                return BadMobile();
            // The key joins person id and the new number, as mobile:<person id>:<number>, so the
            // code only confirms that same number for that same person.
            s.SmsCodes["mobile:" + person.PersonID + ":" + r.Q("mobile")] = SmsGateway.SendCode(r.Q("mobile"));
            return CodeSent();
        });
        api.MapGet("/Profile/confirmMobileUpdate", (HttpRequest r) =>
        {
            var person = s.Person(r.Q("perid"));
            if (person == null)
                return NoPerson();
            // Verify removes the code when it matches, so a second confirm with the same code
            // fails.
            if (!Verify(s, "mobile:" + person.PersonID + ":" + r.Q("mobile"), r.Q("code")))
                return WrongCode();
            person.Mobile = r.Q("mobile");
            return Reply(true, "Your mobile number has been updated.", "تم تحديث رقم هاتفك المتحرك.");
        });
        api.MapGet("/Profile/ChangePassword", (HttpRequest r) =>
        {
            var user = s.User(r.Q("Username"));
            // Needs the current password to match exactly and a non-empty new one; nothing else
            // about the new password is checked, and an unknown user also gives Status false.
            var changed = user != null && user.Password == r.Q("oldpassword") && r.Q("password") != "";
            if (changed)
                user.Password = r.Q("password");
            return J(new { Status = changed });
        });

        // ---------- Anonymous profile update (Emirates ID) ----------
        api.MapGet("/UpdateProfile/GetAnonPersonforEmirtesId", (HttpRequest r) => J(s.Accounts
            .Where(a => a.AccountID == r.Q("AccountId")).Select(a => s.Person(a.PersonID)).Where(p => p != null)
            .Select(p => IdRecord(p, r.Q("AccountId")))));
        // Lists every person whose EMID equals the query value, each with the first account found
        // for them, or a null account id when they have none; a person with no EMID gives null,
        // which never equals the query string.
        api.MapGet("/UpdateProfile/GetAnonPersonByEmiratesId", (HttpRequest r) => J(s.Persons
            .Where(p => p.Ids.GetValueOrDefault("EMID") == r.Q("emiratesId"))
            .Select(p => IdRecord(p, s.Accounts.FirstOrDefault(a => a.PersonID == p.PersonID)?.AccountID))));
        // Two routes for the same step with differently named parameters; both reuse the person's
        // open update or start one, then send a code for it.
        api.MapGet("/UpdateProfile/VerifyAnonMobileEmid", (HttpRequest r) => VerifyMobile(s, r.Q("perid"), r.Q("mobile")));
        api.MapGet("/UpdateProfile/updateanonPhone", (HttpRequest r) => VerifyMobile(s, r.Q("PerID"), r.Q("Phone")));
        api.MapGet("/UpdateProfile/confirmSMS", (HttpRequest r) =>
        {
            var update = Pending(s, r.Q("perid"), r.Q("updateEmidTableID"));
            // The code is accepted only for the pending update and the mobile that VerifyMobile
            // recorded; an empty table id falls back to the person's latest open update.
            if (update == null || update.Mobile != r.Q("mobile") || !Verify(s, "update:" + update.TableId, r.Q("code")))
                return WrongCode();
            // updateemiratesid refuses to submit until this flag is set.
            update.MobileVerified = true;
            return Reply(true, "Your mobile number has been verified.", "تم التحقق من رقم هاتفك المتحرك.");
        });
        api.MapGet("/UpdateProfile/UpdateAnonEmail", (HttpRequest r) =>
        {
            // Only the pending update records the email, reusing the latest open one or starting
            // one; the person's own record is left as it is.
            if (s.Person(r.Q("perid")) == null)
                return NoPerson();
            if (!IsEmail(r.Q("email")))
                return BadEmail();
            (Pending(s, r.Q("perid"), "") ?? NewUpdate(s, r.Q("perid"))).Email = r.Q("email");
            return Reply(true, "Please check your email for verification.", "يرجى التحقق من بريدك الإلكتروني.");
        });
        api.MapGet("/UpdateProfile/updateemiratesid", (HttpRequest r) =>
        {
            // Needs the open update from the mobile step with its verified flag set.
            var update = Pending(s, r.Q("PersonId"), r.Q("updateEmidTableID"));
            if (update == null || !update.MobileVerified)
                return Reply(false, "Please verify your mobile number first.", "يرجى التحقق من رقم هاتفك المتحرك أولاً.");
            // The Emirates ID must be exactly 15 digits, and FileName must name a file PostFile
            // has already stored.
            if (!Regex.IsMatch(r.Q("EmiratesId"), @"^\d{15}$") || !s.Files.ContainsKey(r.Q("FileName")))
                return Reply(false, "Please upload a copy of a valid Emirates ID.", "يرجى تحميل نسخة من هوية إماراتية سارية.");
            if (!IsEmail(r.Q("Email")))
                return BadEmail();
            (update.EmiratesId, update.Email, update.FileName, update.Submitted) = (r.Q("EmiratesId"), r.Q("Email"), r.Q("FileName"), true);
            // Submitted closes the update: Pending skips it from now on, so the person's next
            // mobile or email step starts a new one.
            return Reply(true, "Your request has been sent for approval.", "تم إرسال طلبك للاعتماد.");
        });

        // ---------- Persons and accounts ----------
        api.MapGet("/Person/GetPersonDetails", (HttpRequest r) => s.Person(r.Q("PersonID")) is { } p ? J(p) : Results.NotFound());
        api.MapGet("/Person/GetAccountsList", (HttpRequest r) =>
        {
            // Account ids only; Status is false when the person has none or is unknown.
            var accounts = s.Accounts.Where(a => a.PersonID == r.Q("PersonID")).Select(a => a.AccountID).ToList();
            return J(new { Status = accounts.Count > 0, Accounts = accounts });
        });
        api.MapGet("/Person/getAccountsForPayment", (HttpRequest r) =>
        {
            var accounts = s.Accounts.Where(a => a.PersonID == r.Q("PersonID")).Select(a => new
            {
                a.AccountID, Balance = Store.Money(a.Balance), Name = a.EntityName, ENTITY_NAME = a.EntityName, PREM_DETAILS = a.Premise
            }).ToList();
            // No match gives 204 with no body rather than an empty array; Name and ENTITY_NAME
            // carry the same value.
            return accounts.Count > 0 ? J(accounts) : Results.NoContent();
        });
        api.MapGet("/Person/GetMonthlyBillAmount", (HttpRequest r) =>
        {
            // Month and Year must parse as integers; an unknown person or an unparsable value
            // gives 404.
            if (s.Person(r.Q("PersonId")) == null || !int.TryParse(r.Q("Month"), out var month) || !int.TryParse(r.Q("Year"), out var year))
                return Results.NotFound();
            // The month's bill of each account is the latest one issued up to the end of that month.
            var end = new DateTime(year, month, 1).AddMonths(1);
            // For Month 3 the cut-off end is the first day of month 4, and each account gives its
            // latest bill dated before it; accounts with no such bill drop out.
            var bills = s.Accounts.Where(a => a.PersonID == r.Q("PersonId"))
                .Select(a => a.Bills.Where(b => b.Date < end).MaxBy(b => b.Date)).Where(b => b != null).ToList();
            decimal e = bills.Sum(b => b.E), w = bills.Sum(b => b.W), g = bills.Sum(b => b.G), sewerage = bills.Sum(b => b.S), total = e + w + g + sewerage;
            // Each part as a percentage of the total with one decimal: e 30 of a total 120 gives
            // "25.0". A zero total gives "0.0" for every part instead of dividing by zero.
            string Share(decimal part) => (total == 0 ? 0 : part * 100 / total).ToString("0.0", CultureInfo.InvariantCulture);
            return J(new { E_PER = Share(e), W_PER = Share(w), G_PER = Share(g), S_PER = Share(sewerage), TotalAmount = Store.Money(total) });
        });
        // The account id picks the person and their EMID must also match; a mismatch gives an
        // empty array rather than an error.
        api.MapGet("/Person/GetPersonByEmiratesIdandAccountID", (HttpRequest r) => J(s.Accounts
            .Where(a => a.AccountID == r.Q("Accountid")).Select(a => s.Person(a.PersonID))
            .Where(p => p != null && p.Ids.GetValueOrDefault("EMID") == r.Q("emiratesId")).Select(p => IdRecord(p, r.Q("Accountid")))));
        api.MapGet("/Account/GetAccountBillDetails", (HttpRequest r) =>
        {
            var a = s.Account(r.Q("AccountID"));
            // An unknown account still answers 200, echoing the id with an Error text.
            if (a == null)
                return J(new { AccountID = r.Q("AccountID"), Error = "Invalid account number" });
            var receipts = a.Receipts.Where(p => p.Description != Canceled).ToList();
            // Only receipts from the first day of the current month onward count; on the 20th,
            // that is receipts from the 1st to the 20th.
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            return J(new
            {
                a.AccountID, Balance = Store.Money(a.Balance),
                CurrentMonthPaidAmount = Store.Money(receipts.Where(p => p.Date >= month).Sum(p => p.Amount)),
                LastReceiptDate = receipts.Count > 0 ? Store.Day(receipts.Max(p => p.Date)) : "",
                Error = "", ENTITY_NAME = a.EntityName, PREM_DETAILS = a.Premise
            });
        });
        // Bills oldest first; an unknown account gives Status false instead of 404.
        api.MapGet("/Account/GetBillHistory", (HttpRequest r) => s.Account(r.Q("AccountID")) is { } a
            ? J(new
            {
                Status = true,
                AccountBillHistoryDetails = a.Bills.OrderBy(b => b.Date).Select(b => new
                {
                    billIDField = b.Id, billDateField = Store.Day(b.Date), endingBalanceField = Store.Money(b.Balance)
                })
            })
            : J(new { Status = false }));
        // Every receipt oldest first, canceled ones included, with their description.
        api.MapGet("/Account/GetPaymentHistory", (HttpRequest r) => s.Account(r.Q("AccountID")) is { } a
            ? J(new
            {
                Status = true,
                AccountPaymentHistoryDetails = a.Receipts.OrderBy(p => p.Date).Select(p => new
                {
                    paymentIDField = p.Id, paymentDateField = Store.Day(p.Date), paymentAmountField = Store.Money(p.Amount), descriptionField = p.Description
                })
            })
            : J(new { Status = false }));
        // Tonnes of CO2 from the electricity of the last twelve bills.
        api.MapGet("/Account/GetCarbon", (HttpRequest r) => s.Account(r.Q("AccountID")) is { } a
            ? J(Math.Round(a.Bills.OrderByDescending(b => b.Date).Take(12).Sum(b => b.Kwh) * s.CarbonKgPerKwh / 1000, 3))
            : Results.NotFound());

        // ---------- Payments (recorded; they stay unpaid, the card gateway is not rebuilt) ----------
        api.MapGet("/Payment/InsertInitialPaymentNew", (HttpRequest r) =>
        {
            // Dec gives -1 for a missing or unparsable value, so a bad Amount fails amount > 0 and
            // a bad fee fails fee >= 0 below.
            decimal amount = Dec(r.Q("Amount")), charge = Dec(r.Q("CardCharge")), total = Dec(r.Q("Total")), fee = Dec(r.Q("KnowledgeFee"));
            if (s.Person(r.Q("PersonID")) == null)
                return NoPerson();
            // The card charge is 1.25% of the amount and the knowledge fees, rounded to fils.
            if (amount <= 0 || fee < 0 || Math.Abs(charge - (amount + fee) * 0.0125m) > 0.006m || total != amount + fee + charge)
                return Reply(false, "The payment amounts are not correct.", "مبالغ الدفع غير صحيحة.");
            // Traced: amount 100 and fee 10 call for a charge within 0.006 of 1.375, so 1.37 and
            // 1.38 both pass, and with 1.38 the total must be exactly 111.38. Ids count from
            // 500001 by list size, so the first payment is 500001.
            var payment = new OnlinePayment
            {
                PaymentId = 500001 + s.Payments.Count, PersonID = r.Q("PersonID"), Version = r.Q("Version"), Date = DateTime.Now,
                Amount = amount, CardCharge = charge, Total = total, KnowledgeFee = fee
            };
            s.Payments.Add(payment);
            return J(new { Status = true, SavedPaymentID = payment.PaymentId, ErrorEn = "", ErrorAr = "" });
        });
        api.MapGet("/Payment/InsertPaymentLine", (HttpRequest r) =>
        {
            // The payment is matched by its id written as text.
            var payment = s.Payments.FirstOrDefault(p => p.PaymentId.ToString() == r.Q("PaymentId"));
            // SlNo, Amount and KnowledgeFee are parallel comma lists read by position against
            // AcctID; a shorter list leaves null entries, which Dec turns into -1, failing the
            // checks.
            string[] numbers = r.Q("SlNo").Split(','), amounts = r.Q("Amount").Split(','), fees = r.Q("KnowledgeFee").Split(',');
            var lines = r.Q("AcctID").Split(',').Select((id, i) => new PaymentLine
            {
                SlNo = numbers.ElementAtOrDefault(i), AccountID = id, Amount = Dec(amounts.ElementAtOrDefault(i)), KnowledgeFee = Dec(fees.ElementAtOrDefault(i))
            }).ToList();
            // Each account over 50 carries a knowledge fee of 10, and the lines add up to the payment.
            var valid = payment != null && payment.Lines.Count == 0 && lines.Select(l => l.AccountID).Distinct().Count() == lines.Count
                && lines.All(l => s.Account(l.AccountID) != null && l.Amount > 0 && l.KnowledgeFee == (l.Amount > 50 ? 10 : 0))
                && lines.Sum(l => l.Amount) == payment.Amount && lines.Sum(l => l.KnowledgeFee) == payment.KnowledgeFee;
            // Traced: accounts paying 120 and 40 need fees 10 and 0, and the payment must then
            // hold Amount 160 and KnowledgeFee 10. A repeated account or a payment that already
            // has lines is refused, so lines are added once.
            if (valid)
                payment.Lines.AddRange(lines);
            // Answers plain text "1" or "0", not JSON.
            return Results.Text(valid ? "1" : "0");
        });

        // ---------- Billing cases: gas conversion, survey ----------
        api.MapGet("/BiilingCase/CreateGasConversion", (HttpRequest r) =>
        {
            var person = s.Person(r.Q("PersonId"));
            // The account must belong to that person and the person's EMID must equal the one
            // sent.
            if (person == null || s.Account(r.Q("AccountId"))?.PersonID != person.PersonID || person.Ids.GetValueOrDefault("EMID") != r.Q("EmiratesId"))
                return Reply(false, "The account and Emirates ID do not belong to the same customer.", "الحساب ورقم الهوية لا يعودان للعميل نفسه.");
            // The date is only checked for being readable, first in the listed day-first forms,
            // then by general invariant-culture parsing; it is stored as the text sent.
            if (!DateTime.TryParseExact(r.Q("ConnectionDate"), new[] { "dd/MM/yyyy", "d/M/yyyy", "dd-MM-yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out _)
                && !DateTime.TryParse(r.Q("ConnectionDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                return Reply(false, "Please enter a valid connection date.", "يرجى إدخال تاريخ توصيل صحيح.");
            // Ids count from the number of earlier requests: the first request is GC1001 with case
            // 700001.
            var request = new GasRequest
            {
                RequestId = "GC" + (1001 + s.GasRequests.Count), ToDoCaseId = (700001 + s.GasRequests.Count).ToString(),
                PersonID = person.PersonID, AccountID = r.Q("AccountId"), EmiratesId = r.Q("EmiratesId"), ConnectionDate = r.Q("ConnectionDate")
            };
            s.GasRequests.Add(request);
            // The code is keyed by request id, and VerifyGasConversion removes it once it matches.
            s.SmsCodes["gas:" + request.RequestId] = SmsGateway.SendCode(person.Mobile);
            // The success reply also carries the code-sent text in ErrorEn and ErrorAr.
            return J(new
            {
                Status = true, request.RequestId, toDoCaseId = request.ToDoCaseId,
                ErrorEn = "A verification code has been sent to your registered mobile number.", ErrorAr = "تم إرسال رمز التحقق إلى رقم هاتفك المتحرك المسجل.", Error = ""
            });
        });
        api.MapGet("/BiilingCase/VerifyGasConversion", (HttpRequest r) =>
        {
            var request = s.GasRequests.FirstOrDefault(g => g.RequestId == r.Q("RequestId"));
            if (request == null || !Verify(s, "gas:" + request.RequestId, r.Q("code")))
                return WrongCode();
            request.Verified = true;
            return Reply(true, $"Your gas conversion request {request.RequestId} has been registered.", $"تم تسجيل طلب تحويل الغاز رقم {request.RequestId}.");
        });
        api.MapPost("/BiilingCase/CreateSurvey", async (HttpRequest r) =>
        {
            var f = await r.ReadFormAsync();
            // Stored as sent with no checks; a missing form field becomes null when its
            // StringValues converts to string.
            s.Surveys.Add(new Survey { PhoneType = f["PhoneType"], PhoneId = f["PhoneId"], SurveyResult = f["SurveyResult"], UserID = f["UserID"], Comment = f["Comment"], Date = DateTime.Now });
            return Reply(true, "", "");
        });

        // ---------- Chairman ----------
        api.MapGet("/CommunicatewithChairman/GetComplaintType", () => J(s.ComplaintTypes));
        api.MapPost("/CommunicatewithChairman/CreateCommunicatewithchairman", async (HttpRequest r) =>
        {
            // A JSON body, unlike the form posts above; Body turns absent or null keys into empty
            // strings.
            var b = await Body(r);
            var type = s.ComplaintTypes.FirstOrDefault(t => t.ComplaintTypeId == b("ComplaintType"));
            // The complaint type must be a known id and all five text fields non-empty.
            if (type == null || new[] { "ConsumerName", "Phone", "Email", "Subject", "Detail" }.Any(k => b(k) == ""))
                return FillIn();
            // The running number counts every stored complaint, not those of one year: the third
            // complaint is CH-<current year>-0003 whenever the earlier two were made.
            var complaint = new Complaint
            {
                ReferenceNo = $"CH-{DateTime.Now.Year}-{s.Complaints.Count + 1:0000}", ConsumerName = b("ConsumerName"), Phone = b("Phone"),
                Email = b("Email"), Subject = b("Subject"), ComplaintType = type.ComplaintTypeId
            };
            // The detail becomes the first message, sent by the consumer.
            complaint.Messages.Add(new ComplaintMessage { From = complaint.ConsumerName, Date = DateTime.Now, Text = b("Detail") });
            s.Complaints.Add(complaint);
            return J(new { Status = true, complaint.ReferenceNo, ErrorEn = "", ErrorAr = "" });
        });
        api.MapGet("/CommunicatewithChairman/GetCommunicatewithchairman", (HttpRequest r) =>
        {
            // The lookup ignores case and spaces around the query value.
            var c = s.Complaints.FirstOrDefault(x => SameText(x.ReferenceNo, r.Q("Referenceno").Trim()));
            // An unknown reference still answers 200, with an empty ConsumerName.
            if (c == null)
                return J(new { ReferenceNo = r.Q("Referenceno"), ConsumerName = "" });
            // Status is Open while the last message comes from the consumer's name and Replied
            // otherwise; DetailOld joins each message as "sender (day): text" with a blank line
            // between them.
            return J(new
            {
                ComplaintID = c.ReferenceNo, c.ReferenceNo, c.ConsumerName, c.Phone, c.Email, c.Subject, c.ComplaintType,
                ComplaintTypeName = s.ComplaintTypes.FirstOrDefault(t => t.ComplaintTypeId == c.ComplaintType)?.ComplaintType,
                DetailOld = string.Join("\n\n", c.Messages.Select(m => $"{m.From} ({Store.Day(m.Date)}): {m.Text}")),
                AllSendersAndReceivers = string.Join(",", c.Messages.Select(m => m.From).Distinct()),
                Status = c.Messages[^1].From == c.ConsumerName ? "Open" : "Replied"
            });
        });
        api.MapPost("/CommunicatewithChairman/UpdateCommunicatewithchairman", async (HttpRequest r) =>
        {
            var b = await Body(r);
            // Here the reference must match exactly, case included, unlike the lookup in
            // GetCommunicatewithchairman.
            var c = s.Complaints.FirstOrDefault(x => x.ReferenceNo == b("ReferenceNo"));
            if (c == null || b("Detail") == "")
                return Reply(false, "The reference number is not valid.", "الرقم المرجعي غير صحيح.");
            c.Messages.Add(new ComplaintMessage { From = c.ConsumerName, Date = DateTime.Now, Text = b("Detail") });
            return Reply(true, "", "");
        });

        // ---------- Fault reports ----------
        api.MapGet("/OldServices/GetLocationNames", () => J(s.Locations));
        // Areas of one location; an unknown location gives an empty list.
        api.MapGet("/OldServices/GetArea", (HttpRequest r) => J(s.Areas.Where(a => a.LOCATION_ID == r.Q("locationid"))));
        api.MapGet("/OldServices/GetDepartments", () => J(s.Departments));
        api.MapGet("/OldServices/RegisterFault", (HttpRequest r) =>
        {
            var department = s.Departments.FirstOrDefault(d => d.DEPARTMENT_ID == r.Q("deptid"));
            if (department == null || new[] { "consumerName", "mail", "phone", "description" }.Any(k => r.Q(k) == ""))
                return FillIn();
            // AccountID is optional, but when given it must name a stored account.
            if (r.Q("AccountID") != "" && s.Account(r.Q("AccountID")) == null)
                return Reply(false, "Invalid account number.", "رقم الحساب غير صحيح.");
            // A location alone is enough, but an area is accepted only together with the location
            // it belongs to.
            if ((r.Q("faultLocation") != "" && s.Locations.All(l => l.LOCATION_ID != r.Q("faultLocation")))
                || (r.Q("faultArea") != "" && s.Areas.All(a => a.AREA_ID != r.Q("faultArea") || a.LOCATION_ID != r.Q("faultLocation"))))
                return Reply(false, "Please select a valid location and area.", "يرجى اختيار موقع ومنطقة صحيحين.");
            // image must name a file already stored through PostFile.
            if (r.Q("image") != "" && !s.Files.ContainsKey(r.Q("image")))
                return Reply(false, "The photo was not received.", "لم يتم استلام الصورة.");
            // Fault ids count from 10001, and every new fault starts as Registered.
            var fault = new Fault
            {
                FAULT_ID = (10001 + s.Faults.Count).ToString(), PersonID = r.Q("personId"), AccountID = r.Q("AccountID"), Name = r.Q("consumerName"),
                Email = r.Q("mail"), Phone = r.Q("phone"), Description = r.Q("description"), DepartmentId = department.DEPARTMENT_ID,
                DepartmentName = r.Q("departmentName"), LocationId = r.Q("faultLocation"), AreaId = r.Q("faultArea"), Longitude = r.Q("longitude"),
                Latitude = r.Q("latitude"), Image = r.Q("image"), UserName = r.Q("username"), Status = "Registered", StatusAr = "مسجل", Date = DateTime.Now
            };
            s.Faults.Add(fault);
            return J(new { Status = true, FaultId = fault.FAULT_ID, ErrorEn = "", ErrorAr = "" });
        });
        // The person's faults, newest first, paged by startRow and endRow; an empty PersonID lists
        // nothing rather than every fault.
        api.MapGet("/OldServices/GetFaultList", (HttpRequest r) => J(Page(s.Faults
            .Where(f => r.Q("PersonID") != "" && f.PersonID == r.Q("PersonID")).OrderByDescending(f => f.Date), r)
            .Select(f => new { f.FAULT_ID, FAULT_NUMBER = f.FAULT_ID, DATE = Store.Day(f.Date), DESCRIPTION = f.Status, DESCRIPTION_ARABIC = f.StatusAr })));
        api.MapGet("/OldServices/GetFaultDetail", (HttpRequest r) =>
        {
            var ar = Ar(r);
            return J(s.Faults.Where(f => f.FAULT_ID == r.Q("faultid")).Select(f =>
            {
                // An unknown location or area gives an empty description, while an unknown
                // department gives null.
                var location = s.Locations.FirstOrDefault(l => l.LOCATION_ID == f.LocationId);
                var area = s.Areas.FirstOrDefault(a => a.AREA_ID == f.AreaId);
                var department = s.Departments.FirstOrDefault(d => d.DEPARTMENT_ID == f.DepartmentId);
                return new
                {
                    f.FAULT_ID, NAME = f.Name, EMAIL = f.Email, PHONE = f.Phone, CONSUMER_NUMBER = f.AccountID, COMPLAINT_DESCRIPTION = f.Description,
                    DATE = Store.Day(f.Date), DESCRIPTION = ar ? f.StatusAr : f.Status,
                    DEPARTMENT_NAME = ar ? department?.NAME_ARABIC : department?.NAME,
                    FAULT_LOCATION_DESC = (ar ? location?.NAME_ARABIC : location?.NAME) ?? "",
                    FAULT_AREA_DESC = (ar ? area?.NAME_ARABIC : area?.NAME) ?? ""
                };
            }));
        });

        // ---------- Payment outlets ----------
        api.MapGet("/OldServices/GetInitialOutlets", () => J(s.OutletCategories
            .Where(c => c.Parent == null || s.OutletCategories.Any(p => p.Id == c.Parent && p.Parent == null)).Select(c => new
            {
                OUTLET_CATEGORY_ID = c.Id, OUTLET_PARENT_ID = c.Parent ?? "", OUTLET_CATEGORY_NAME = c.Name, OUTLET_CATEGORY_NAME_ARABIC = c.NameAr,
                OUTLET_COUNT = s.Outlets.Count(o => Under(s, o.Category, c.Id)).ToString()
            })));
        api.MapGet("/OldServices/GetOutlets", (HttpRequest r) =>
        {
            var here = Position(r);
            // Outlets under the asked category at any depth, optionally in one location and under
            // a second ancestor; nearest first when a position is sent, otherwise by name, since
            // every distance then counts as 0.
            var outlets = s.Outlets.Where(o => Under(s, o.Category, r.Q("outletCategory"))
                && (r.Q("locationID") == "" || o.Location == r.Q("locationID")) && (r.Q("outletParent") == "" || Under(s, o.Category, r.Q("outletParent"))));
            return J(Page(outlets.OrderBy(o => Km(here, o.Lat, o.Long) ?? 0).ThenBy(o => o.Name), r).Select(o => OutletRecord(s, o, here)));
        });
        api.MapGet("/OldServices/GetOutletsByLocation", (HttpRequest r) =>
        {
            var parent = r.Q("outletCategory");
            // Only outlets in sub-categories: those placed directly in the parent category are
            // left out.
            var outlets = s.Outlets.Where(o => o.Category != parent && Under(s, o.Category, parent)).ToList();
            return J(new
            {
                Outletlocation = s.Locations.Where(l => outlets.Any(o => o.Location == l.LOCATION_ID)).Select(l => new
                {
                    outletparentid = parent, locationid = l.LOCATION_ID, locationname = l.NAME, locationname_arabic = l.NAME_ARABIC,
                    locationcount = outlets.Count(o => o.Location == l.LOCATION_ID).ToString(),
                    Listsubcategory = outlets.Where(o => o.Location == l.LOCATION_ID).GroupBy(o => o.Category).Select(g => new
                    {
                        id = g.Key, outletparentid = parent, locationid = l.LOCATION_ID,
                        subcategoryname = s.OutletCategories.First(c => c.Id == g.Key).Name,
                        subcategoryname_arabic = s.OutletCategories.First(c => c.Id == g.Key).NameAr, subcategorycount = g.Count().ToString()
                    })
                })
            });
        });
        api.MapGet("/OldServices/GetOutletAddress", (HttpRequest r) => J(s.Outlets.Where(o => o.Id == r.Q("outletId")).Select(o => OutletRecord(s, o, Position(r)))));
        api.MapGet("/OldServices/GetConcernedSiteOffice", (HttpRequest r) =>
        {
            // An unknown account or site office gives JSON null instead of an array.
            var office = s.SiteOffices.FirstOrDefault(o => o.Id == s.Account(r.Q("AccountNumber"))?.SiteOffice);
            return J(office == null ? null : new[]
            {
                new
                {
                    // Coordinates go out as invariant text, and Distance is empty when the request
                    // has no position.
                    Fld_Address = office.Address, Fld_AddressInArabic = office.AddressAr, office.Tel, Fld_Latitude = Text(office.Lat),
                    Fld_Longitude = Text(office.Long), Distance = Distance(Position(r), office.Lat, office.Long)
                }
            });
        });

        // ---------- News, contact, mobile prefixes ----------
        api.MapGet("/OldServices/GetNews", (HttpRequest r) => J(Page(s.News.OrderByDescending(n => n.Date), r).Select(n => NewsItem(n, Ar(r), "", ""))));
        api.MapGet("/OldServices/GetNewsInDetail", (HttpRequest r) =>
        {
            // An item is found by either language's id and given in the language asked for.
            var ar = Ar(r);
            // Ordered like GetNews, so neighbours follow date: index i-1 is the newer item and i+1
            // the older.
            var news = s.News.OrderByDescending(n => n.Date).ToList();
            var i = news.FindIndex(n => n.IdEn == r.Q("newsId") || n.IdAr == r.Q("newsId"));
            // Past either end the neighbour id is empty, so the newest item has an empty
            // PreviousID.
            string Id(int k) => k < 0 || k >= news.Count ? "" : ar ? news[k].IdAr : news[k].IdEn;
            return J(i < 0 ? Array.Empty<object>() : new[] { NewsItem(news[i], ar, Id(i - 1), Id(i + 1)) });
        });
        api.MapGet("/Common/ContactUsDetails", () => J(s.ContactOffices));
        api.MapGet("/Common/ContactUsEmergency", () => J(s.EmergencyContacts));
        api.MapGet("/Common/GetMobilePrefix", () => J(new { Prefixs = s.MobilePrefixes }));

        // ---------- Service token, and the CMS and portal data that require it ----------
        api.MapPost("/new/token", async (HttpRequest r) =>
        {
            var f = await r.ReadFormAsync();
            // grant_type password checks a service account's user name and password; refresh_token
            // removes the token as it is used, so each refresh token works once; any other grant
            // type fails.
            var account = f["grant_type"] == "password"
                ? s.ServiceAccounts.FirstOrDefault(a => a.UserName == f["username"] && a.Password == f["password"])
                : f["grant_type"] == "refresh_token" && s.RefreshTokens.Remove(f["refresh_token"].ToString(), out var name)
                    ? s.ServiceAccounts.FirstOrDefault(a => a.UserName == name) : null;
            if (account == null)
                return J(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, 400);
            // Two independent 20-byte random values, each written as 40 hex characters.
            string access = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)), refresh = Convert.ToHexString(RandomNumberGenerator.GetBytes(20));
            // Access tokens last an hour; expires_in 3599 is one second under the stored expiry.
            s.AccessTokens[access] = DateTime.UtcNow.AddHours(1);
            // The refresh token remembers the account's user name, so a refresh issues tokens for
            // the same account and role.
            s.RefreshTokens[refresh] = account.UserName;
            return J(new { access_token = access, token_type = "bearer", expires_in = 3599, refresh_token = refresh, role = account.Role });
        });
        var secured = api.MapGroup("/New/api").AddEndpointFilter(async (context, next) =>
        {
            var header = context.HttpContext.Request.Headers.Authorization.ToString();
            // Every route under /New/api needs "Bearer " followed by an unexpired access token;
            // header[7..] cuts off that seven-character prefix.
            return header.StartsWith("Bearer ") && s.AccessTokens.TryGetValue(header[7..], out var expires) && expires > DateTime.UtcNow
                ? await next(context)
                : J(new { Message = "Authorization has been denied for this request." }, 401);
        });
        // All English entries (languageId 1) come before all Arabic ones (2), each in store order.
        secured.MapPost("/CMS/GetFAQ", () => J(s.Faqs.Select(f => FaqItem("1", f.Question, f.Answer)).Concat(s.Faqs.Select(f => FaqItem("2", f.QuestionAr, f.AnswerAr)))));
        secured.MapPost("/PortalData/GetSavedAccountByPersonIdNew", async (HttpRequest r) =>
        {
            var personId = (await r.ReadFormAsync())["personId"].ToString();
            // Every saved account of the person comes back with status "1".
            return J(s.SavedAccounts.Where(x => x.PersonID == personId).Select(x => Saved(s, x, "1")));
        });
        secured.MapPost("/PortalData/CreateAccountPersonRelation", async (HttpRequest r) =>
        {
            var f = await r.ReadFormAsync();
            string personId = f["personId"], accountId = f["AccountID"], name = f["AccountPerName"];
            // Isupdate must agree with whether the pair is already saved: renaming one that is not
            // saved or saving one twice gives status "0", as do an unknown person or account and a
            // blank name.
            var saved = s.SavedAccounts.FirstOrDefault(x => x.PersonID == personId && x.AccountID == accountId);
            // Isupdate "1" renames a saved account, "0" saves a new one.
            if (s.Person(personId) == null || s.Account(accountId) == null || string.IsNullOrWhiteSpace(name) || (saved != null) != (f["Isupdate"] == "1"))
                return J(new { status = "0", accountid = accountId, accountPerName = name });
            if (saved == null)
                s.SavedAccounts.Add(saved = new SavedAccount { PersonID = personId, AccountID = accountId });
            saved.Name = name;
            return J(Saved(s, saved, "1"));
        });
        secured.MapPost("/PortalData/DeleteAccountPersonRelation", async (HttpRequest r) =>
        {
            var f = await r.ReadFormAsync();
            string personId = f["personId"], accountId = f["AccountID"];
            // Removes every entry for the pair; status is "1" when at least one was removed.
            var removed = s.SavedAccounts.RemoveAll(x => x.PersonID == personId && x.AccountID == accountId);
            return J(new { status = removed > 0 ? "1" : "0", accountid = accountId });
        });

        // ---------- UAE Pass code exchange, photo upload ----------
        app.MapGet("/UAEPASSAUTHLIVE/api/AuthenticateUAEPass", (HttpRequest r) =>
        {
            // An unknown code still gives 200, with data null and a message.
            var code = s.UaePassCodes.FirstOrDefault(c => c.Code == r.Q("UAEPASSCode"));
            return J(new
            {
                data = code == null ? null : new { code.fullnameEN, code.fullnameAR, code.email, code.mobile, code.idn },
                responsemessage = code == null ? "The authorization code is not valid." : "Success"
            });
        });
        // The stored file's name goes back as the reason phrase of 201 Created.
        app.MapPost("/AppWebApis/Common/PostFile", async (HttpContext context) =>
        {
            // Only the first uploaded file is kept.
            var file = (await context.Request.ReadFormAsync()).Files.FirstOrDefault();
            if (file == null)
                return Results.BadRequest();
            // FAULT_ or EMID_, then 12 random hex characters, then the extension of the uploaded
            // name with quotes trimmed: photo.jpg becomes FAULT_ plus 12 hex characters plus .jpg.
            var name = (context.Request.Q("IsFaultImage") == "true" ? "FAULT_" : "EMID_") + Convert.ToHexString(RandomNumberGenerator.GetBytes(6))
                + Path.GetExtension(file.FileName.Trim('"'));
            using var data = new MemoryStream();
            await file.CopyToAsync(data);
            // Kept in memory under that name; RegisterFault and updateemiratesid look names up in
            // this dictionary.
            s.Files[name] = data.ToArray();
            context.Response.StatusCode = StatusCodes.Status201Created;
            // Results.Empty adds no body, so the response carries only the status line with the
            // name as its reason phrase.
            context.Features.Get<IHttpResponseFeature>().ReasonPhrase = name;
            return Results.Empty;
        });
        return app;
    }

    /// <summary>
    /// Lookup by exact key; a missing key gives an empty string, never null, so handlers compare
    /// against "" directly.
    /// </summary>
    static string Q(this HttpRequest r, string key) => r.Query[key].ToString();
    static bool Ar(HttpRequest r) => r.Q("lang") == "ar";
    /// <summary>
    /// Ordinal comparison ignoring case; two nulls count as equal.
    /// </summary>
    static bool SameText(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    static bool IsEmail(string value) => Regex.IsMatch(value, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    /// <summary>
    /// 05, one more digit, an optional hyphen, then seven digits: ten digits in all, or eleven
    /// characters with the hyphen.
    /// </summary>
    static bool IsMobile(string value) => Regex.IsMatch(value, @"^05\d-?\d{7}$");
    /// <summary>
    /// Invariant parsing that allows thousands separators, so "1,000.5" gives 1000.5; anything
    /// unreadable, null included, gives -1, which the amount checks reject.
    /// </summary>
    static decimal Dec(string value) => decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : -1;
    static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Every JSON reply is written with the Store.Json options and the given status code.
    /// </summary>
    static IResult J(object value, int status = 200) => Results.Json(value, Store.Json, statusCode: status);

    // The app reads Status, then ErrorEn or ErrorAr; a few successes show the one "Error" text.
    static IResult Reply(bool status, string en, string ar, bool inArabic = false) =>
        J(new { Status = status, ErrorEn = en, ErrorAr = ar, Error = inArabic ? ar : en });
    static IResult NoPerson() => Reply(false, "No customer was found with this customer id.", "لم يتم العثور على عميل بهذا الرقم.");
    static IResult Taken() => Reply(false, "This user name is already taken.", "اسم المستخدم مستخدم من قبل.");
    static IResult BadEmail() => Reply(false, "Please enter a valid email address.", "يرجى إدخال بريد إلكتروني صحيح.");
    static IResult BadMobile() => Reply(false, "Please enter a valid mobile number.", "يرجى إدخال رقم هاتف متحرك صحيح.");
    static IResult FillIn() => Reply(false, "Please fill in all the required fields.", "يرجى تعبئة جميع الحقول المطلوبة.");
    static IResult CodeSent() => Reply(true, "A verification code has been sent to your mobile number.", "تم إرسال رمز التحقق إلى رقم هاتفك المتحرك.");
    static IResult WrongCode() => Reply(false, "The verification code is not correct.", "رمز التحقق غير صحيح.");

    static async Task<Func<string, string>> Body(HttpRequest r)
    {
        var body = await JsonNode.ParseAsync(r.Body);
        // Parses the body once and returns a lookup; a missing key or a JSON null gives an empty
        // string, and a body that is the literal null makes every key empty.
        return key => body?[key]?.ToString() ?? "";
    }

    // A code sent by SMS is good for one check.
    static bool Verify(Store s, string key, string code) => code != "" && s.SmsCodes.TryGetValue(key, out var sent) && sent == code && s.SmsCodes.Remove(key);

    /// <summary>
    /// Checks in order and gives the first refusal, or null when registration may go ahead: unknown
    /// person, an online account already held by the person, an empty or taken login, then an empty
    /// or mismatched password.
    /// </summary>
    static IResult Refuse(Store s, Person person, string login, string password, string retype) =>
        person == null ? NoPerson()
        : s.Users.Any(u => u.PersonID == person.PersonID) ? Reply(false, "This customer already has an online account.", "لدى هذا العميل حساب إلكتروني بالفعل.")
        : login == "" || s.User(login) != null ? Taken()
        : password == "" || password != retype ? Reply(false, "The passwords do not match.", "كلمتا المرور غير متطابقتين.")
        : null;

    static IResult Register(Store s, HttpRequest r, bool withCode)
    {
        var person = s.Person(r.Q("perID"));
        var refusal = Refuse(s, person, r.Q("login"), r.Q("password"), r.Q("retypePassword"));
        if (refusal != null)
            return refusal;
        // The mobile must equal the stored number exactly, hyphen and all.
        if (r.Q("mobile") != person.Mobile)
            return Reply(false, "The mobile number does not match our records.", "رقم الهاتف المتحرك لا يطابق سجلاتنا.");
        // The code is checked after every other test, so a refusal above leaves it unused for
        // another try.
        if (withCode && !Verify(s, "register:" + person.PersonID, r.Q("smsCode")))
            return WrongCode();
        // The user name is stored as sent; Refuse has already checked through s.User that it is
        // free.
        s.Users.Add(new User { UserName = r.Q("login"), Password = r.Q("password"), PersonID = person.PersonID });
        return Reply(true, "You have been registered successfully.", "تم تسجيلك بنجاح.");
    }

    static void Subscribe(Store s, string personId, string userId, string platform, string deviceId)
    {
        // A device id keeps one subscription per platform: the earlier one is removed before the
        // new one is added, so registering again moves the device to the new person.
        s.Subscribers.RemoveAll(d => d.Platform == platform && d.DeviceId == deviceId);
        s.Subscribers.Add(new Subscriber { PersonId = personId, UserId = userId, Platform = platform, DeviceId = deviceId });
    }

    /// <summary>
    /// Day-first date with 24-hour time, in invariant form.
    /// </summary>
    static object Notice(Notification n, string language, string type, string text) => new
    {
        NotificationText = text, CreatedDate = n.Date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture),
        NotificationTypeName = type, NotificationTypeId = n.TypeId, Language = language, STATUS = n.Status
    };

    /// <summary>
    /// Always reports EMID and primary name type; the account id is whatever the caller passes,
    /// which may be null.
    /// </summary>
    static object IdRecord(Person p, string accountId) => new
    {
        PER_ID = p.PersonID, ENTITY_NAME = p.EnName, ADDRESS1 = p.Address1, PHONE = p.Mobile, EMAILID = p.Email,
        IDTYPE = "EMID", NAME_TYPE_FLG = "PRIM", ACCT_ID = accountId
    };

    // The open Emirates ID update of a person: the one given by its table id, or the latest.
    static EmiratesIdUpdate Pending(Store s, string personId, string tableId) =>
        s.EmiratesIdUpdates.LastOrDefault(u => u.PersonID == personId && !u.Submitted && (tableId == "" || u.TableId == tableId));

    static EmiratesIdUpdate NewUpdate(Store s, string personId)
    {
        // Table ids count up from 1 by list size, written as text.
        var update = new EmiratesIdUpdate { TableId = (s.EmiratesIdUpdates.Count + 1).ToString(), PersonID = personId };
        s.EmiratesIdUpdates.Add(update);
        return update;
    }

    static IResult VerifyMobile(Store s, string personId, string mobile)
    {
        if (s.Person(personId) == null)
            return NoPerson();
        if (!IsMobile(mobile))
            return BadMobile();
        // Starting over resets MobileVerified, so a confirmation of an earlier number does not
        // carry over to this one; the new code replaces any earlier one for the same update.
        var update = Pending(s, personId, "") ?? NewUpdate(s, personId);
        (update.Mobile, update.MobileVerified) = (mobile, false);
        s.SmsCodes["update:" + update.TableId] = SmsGateway.SendCode(mobile);
        return J(new
        {
            Status = true, updateEmidTableID = update.TableId,
            ErrorEn = "A verification code has been sent to your mobile number.", ErrorAr = "تم إرسال رمز التحقق إلى رقم هاتفك المتحرك."
        });
    }

    static IEnumerable<T> Page<T>(IEnumerable<T> items, HttpRequest r)
    {
        // Rows are 1-based and inclusive: startRow 11 and endRow 20 give items 11 to 20. A missing
        // or smaller start becomes 1, a missing end takes the rest, and an end before the start
        // gives nothing.
        var start = Math.Max(int.TryParse(r.Q("startRow"), out var first) ? first : 1, 1);
        var end = int.TryParse(r.Q("endRow"), out var last) ? last : int.MaxValue - 1;
        return items.Skip(start - 1).Take(Math.Max(end - start + 1, 0));
    }

    /// <summary>
    /// Walks up the parent links until it meets the ancestor or runs out, and a category counts as
    /// under itself: with B under A, Under(B, A) is true and Under(A, B) false.
    /// </summary>
    static bool Under(Store s, string category, string ancestor) =>
        category != null && (category == ancestor || Under(s, s.OutletCategories.FirstOrDefault(c => c.Id == category)?.Parent, ancestor));

    /// <summary>
    /// Both coordinates must parse; a comma decimal separator is turned into a point first, so
    /// "24,45" reads as 24.45.
    /// </summary>
    static (double Lat, double Long)? Position(HttpRequest r) =>
        double.TryParse(r.Q("latitude").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
        && double.TryParse(r.Q("longitude").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var lng) ? (lat, lng) : null;

    // Great-circle distance in km from the position sent, or null without one.
    static double? Km((double Lat, double Long)? here, double lat, double lng)
    {
        if (here is not { } h)
            return null;
        static double Rad(double degrees) => degrees * Math.PI / 180;
        // Haversine formula on a sphere with a mean earth radius of 6371 km; the same point gives
        // 0.
        var a = Math.Pow(Math.Sin(Rad(lat - h.Lat) / 2), 2) + Math.Cos(Rad(h.Lat)) * Math.Cos(Rad(lat)) * Math.Pow(Math.Sin(Rad(lng - h.Long) / 2), 2);
        return 2 * 6371 * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>
    /// One decimal, so 3.456 km gives "3.5"; empty when the request has no position.
    /// </summary>
    static string Distance((double Lat, double Long)? here, double lat, double lng) => Km(here, lat, lng)?.ToString("0.0", CultureInfo.InvariantCulture) ?? "";

    static object OutletRecord(Store s, Outlet o, (double Lat, double Long)? here)
    {
        var location = s.Locations.FirstOrDefault(l => l.LOCATION_ID == o.Location);
        return new
        {
            PAY_OUTLETS_ID = o.Id, OUTLET_CATEGORY_ID = o.Category, CATEGORY_ID = o.Category, OUTLET_NAME = o.Name, OUTLET_NAME_ARABIC = o.NameAr,
            ADDRESS = o.Address, ADDRESS_ARABIC = o.AddressAr, PHONE = o.Phone, LATITUDE = Text(o.Lat), LONGITUDE = Text(o.Long),
            LOCATION_ID = o.Location, LOCATION_NAME = location?.NAME, LOCATION_NAME_ARABIC = location?.NAME_ARABIC, Distance = Distance(here, o.Lat, o.Long)
        };
    }

    /// <summary>
    /// The id follows the asked language and OtherLangID holds the other; one image path fills all
    /// three image fields, or empty text when there is none.
    /// </summary>
    static object NewsItem(News n, bool ar, string previousId, string nextId) => new
    {
        ItemId = ar ? n.IdAr : n.IdEn, OtherLangID = ar ? n.IdEn : n.IdAr, Title = ar ? n.TitleAr : n.TitleEn, Overview = ar ? n.OverviewAr : n.OverviewEn,
        Detail = ar ? n.DetailAr : n.DetailEn, smallimage = n.Image ?? "", ImageFullPath = n.Image ?? "", FileName = n.Image ?? "",
        PreviousID = previousId, NextID = nextId
    };

    static object FaqItem(string languageId, string question, string answer) =>
        new { languageId, headerContent = question, _AskMeDetailContent = new { detailContentContent = answer } };

    /// <summary>
    /// An account missing from the store shows a balance of Money(0).
    /// </summary>
    static object Saved(Store s, SavedAccount x, string status) =>
        new { accountid = x.AccountID, accountPerName = x.Name, balance = Store.Money(s.Account(x.AccountID)?.Balance ?? 0), status };
}
