// Stand-in for the utility's records behind its web API: what data.json seeds (persons, accounts,
// bills, outlets, news...) and what the app adds (users, payments, fault reports, complaints,
// requests, surveys, uploaded files, tokens), kept in memory.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace CyveVel.Server;

public class Store
{
    public static Store Current { get; set; }

    public static readonly JsonSerializerOptions Json = new()
    {
        IncludeFields = true,
        PropertyNameCaseInsensitive = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    public static Store Load() => JsonSerializer.Deserialize<Store>(File.ReadAllText(
        Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), "data.json")), Json);

    // Seeded from data.json.
    public List<ServiceAccount> ServiceAccounts;
    public List<IdType> IdTypes;
    public List<Person> Persons;
    public List<User> Users;
    public List<Account> Accounts;
    public List<SavedAccount> SavedAccounts;
    public List<Location> Locations;
    public List<Area> Areas;
    public List<Department> Departments;
    public List<OutletCategory> OutletCategories;
    public List<Outlet> Outlets;
    public List<SiteOffice> SiteOffices;
    public List<News> News;
    public List<Notification> Notifications;
    public List<ContactOffice> ContactOffices;
    public List<EmergencyContact> EmergencyContacts;
    public List<Faq> Faqs;
    public List<ComplaintKind> ComplaintTypes;
    public List<Complaint> Complaints;
    public List<Fault> Faults;
    public List<UaePassCode> UaePassCodes;
    public List<string> MobilePrefixes;
    public Dictionary<string, string> Texts;
    public double CarbonKgPerKwh;

    // Added while the server runs.
    public List<OnlinePayment> Payments = new();
    public List<GasRequest> GasRequests = new();
    public List<Survey> Surveys = new();
    public List<Subscriber> Subscribers = new();
    public List<EmiratesIdUpdate> EmiratesIdUpdates = new();
    public Dictionary<string, byte[]> Files = new();
    public Dictionary<string, DateTime> AccessTokens = new();
    public Dictionary<string, string> RefreshTokens = new();
    public Dictionary<string, string> SmsCodes = new();

    public Person Person(string id) => Persons.FirstOrDefault(p => p.PersonID == id);
    public User User(string name) => Users.FirstOrDefault(u => string.Equals(u.UserName, name, StringComparison.OrdinalIgnoreCase));
    public Account Account(string id) => Accounts.FirstOrDefault(a => a.AccountID == id);

    public static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);
    public static string Day(DateTime value) => value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
}

public class ServiceAccount { public string UserName, Password, Role; }
public class IdType { public string IdValue, IdDisplayNameEn, IdDisplayNameAr; }
public class User { public string UserName, Password, PersonID; }
public class Person
{
    public string PersonID, EnName, ArName, Email, Mobile, Landline, Address, Address1, Address2, Address3, Address4, PoBox, State;
    public Dictionary<string, string> Ids = new();
}
public class Account
{
    public string AccountID, PersonID, EntityName, Premise, SiteOffice;
    public decimal Balance;
    public List<Bill> Bills = new();
    public List<Receipt> Receipts = new();
}
public class Bill { public string Id; public DateTime Date; public decimal E, W, G, S, Balance; public double Kwh; }
public class Receipt { public string Id, Description; public DateTime Date; public decimal Amount; }
public class SavedAccount { public string PersonID, AccountID, Name; }
public class Location { public string LOCATION_ID, CITY_CODE, NAME, NAME_ARABIC, LATITUDE, LONGITUDE; }
public class Area { public string AREA_ID, LOCATION_ID, NAME, NAME_ARABIC; }
public class Department { public string DEPARTMENT_ID, NAME, NAME_ARABIC, HEAD, EMAIL, PHONE; }
public class OutletCategory { public string Id, Parent, Name, NameAr; }
public class Outlet { public string Id, Category, Location, Name, NameAr, Address, AddressAr, Phone; public double Lat, Long; }
public class SiteOffice { public string Id, Address, AddressAr, Tel; public double Lat, Long; }
public class News { public string IdEn, IdAr, TitleEn, TitleAr, OverviewEn, OverviewAr, DetailEn, DetailAr, Image; public DateTime Date; }
public class Notification { public string PersonID, TypeId, TypeNameEn, TypeNameAr, TextEn, TextAr, Status; public DateTime Date; }
public class ContactOffice { public string OfficeNameEn, OfficeNameAr, TimingsEn, TimingsAr, AddressEn, AddressAr, PhoneNo, MapUrl; }
public class EmergencyContact { public string LocationEn, LocationAr, ElecNo, WaterNo, GasNo; }
public class Faq { public string Question, QuestionAr, Answer, AnswerAr; }
public class ComplaintKind { public string ComplaintTypeId, ComplaintType, ComplaintTypeAR; }
public class Complaint
{
    public string ReferenceNo, ConsumerName, Phone, Email, Subject, ComplaintType;
    public List<ComplaintMessage> Messages = new();
}
public class ComplaintMessage { public string From, Text; public DateTime Date; }
public class Fault
{
    public string FAULT_ID, PersonID, AccountID, Name, Email, Phone, Description, DepartmentId, DepartmentName,
        LocationId, AreaId, Longitude, Latitude, Image, UserName, Status, StatusAr;
    public DateTime Date;
}
public class UaePassCode { public string Code, fullnameEN, fullnameAR, email, mobile, idn; }
public class OnlinePayment
{
    public long PaymentId;
    public string PersonID, Version, Status = "Unpaid";
    public decimal Amount, CardCharge, Total, KnowledgeFee;
    public DateTime Date;
    public List<PaymentLine> Lines = new();
}
public class PaymentLine { public string SlNo, AccountID; public decimal Amount, KnowledgeFee; }
public class GasRequest { public string RequestId, ToDoCaseId, PersonID, AccountID, EmiratesId, ConnectionDate; public bool Verified; }
public class Survey { public string PhoneType, PhoneId, SurveyResult, UserID, Comment; public DateTime Date; }
public class Subscriber { public string UserId, PersonId, Platform, DeviceId; }
public class EmiratesIdUpdate { public string TableId, PersonID, Mobile, Email, EmiratesId, FileName; public bool MobileVerified, Submitted; }
