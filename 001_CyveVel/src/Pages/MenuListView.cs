/*
 * Sets up the side menu as a list with one image cell per entry, showing each entry's Title and
 * IconSource in a fixed orange text colour with no separators. The constructor sets up the
 * template and then calls AddData, which replaces the whole ItemsSource with a fresh list. The
 * titles are read from AppResources when that list is built, so calling AddData again after the
 * language changes brings new text.
 */
using System.Collections.Generic;
using CyveVel.Resx;
using Xamarin.Forms;

namespace CyveVel.Pages
{
    /// <summary>
    /// The side menu's list of pages.
    /// </summary>
    public class MenuListView : ListView
    {
        public MenuListView()
        {
            // Each cell binds to its item by the property names "Title" and "IconSource", so those
            // strings must match MenuItem's property names. The text colour is set once as a plain
            // value, so every entry gets the same colour.
            var cell = new DataTemplate(typeof(ImageCell));
            cell.SetBinding(TextCell.TextProperty, "Title");
            cell.SetBinding(ImageCell.ImageSourceProperty, "IconSource");
            cell.SetValue(TextCell.TextColorProperty, Color.FromHex("#F5874A"));

            ItemTemplate = cell;
            SeparatorVisibility = SeparatorVisibility.None;
            AddData();
        }

        /// <summary>
        /// Fills the items with their titles in the language now chosen.
        /// </summary>
        public void AddData()
        {
            // A new list is assigned rather than the old one being edited, because a plain List
            // raises no change events and the ListView only redraws when it gets a new source. The
            // order here is the order of the menu, and TargetType records which page each entry
            // stands for.
            ItemsSource = new List<MenuItem>
            {
                new MenuItem { Title = AppResources.Home, IconSource = "logo.png", TargetType = typeof(HomePage) },
                new MenuItem { Title = AppResources.bill_enquiry, IconSource = "Bill_Inquiry_Icon.png", TargetType = typeof(BillEnquiryView) },
                new MenuItem { Title = AppResources.bill_history, IconSource = "bills.png", TargetType = typeof(BillHistory) },
                new MenuItem { Title = AppResources.payment_history, IconSource = "history.png", TargetType = typeof(PaymentHistoryPage) },
                new MenuItem { Title = AppResources.payment_outlets, IconSource = "How_Paybill_Icon.png", TargetType = typeof(PaymentOutlets) },
                new MenuItem { Title = AppResources.smart_services, IconSource = "Smart_Services_Icon.png", TargetType = typeof(SmartServices) },
                new MenuItem { Title = AppResources.fault_reporting, IconSource = "Fault_Reporting_Icon.png", TargetType = typeof(FaultReportView) },
                new MenuItem { Title = AppResources.contact_us, IconSource = "ContactUs_Icon.png", TargetType = typeof(ContactUsPage) },
                new MenuItem { Title = AppResources.Notifications, IconSource = "notificationIcon.png", TargetType = typeof(NotificationPage) },
                new MenuItem { Title = AppResources.News, IconSource = "Ixrinex.png", TargetType = typeof(News) },
                new MenuItem { Title = AppResources.faq, IconSource = "settings.png", TargetType = typeof(FaqView) },
            };
        }
    }
}
