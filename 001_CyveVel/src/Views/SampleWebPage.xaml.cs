/*
 * Shows a hybrid web view loading a URL kept in app preferences under sourceURL, falling back to a
 * fixed default until one is stored.
 */
using CyveVel.Resx;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyveVel.Views
{
    public partial class SampleWebPage : ContentPage
    {
        static readonly string SourceURLDEFAULT = "https://www.utility-portal.example/en/CRMV1/CRM/CRMCommenPage?Lan=0&FormID=8&Path=/en/crm.aspx";
        const string KeySourceURL = "sourceURL";
        public static string SourceURL
        {
            get => Preferences.Get(KeySourceURL, SourceURLDEFAULT);
            set => Preferences.Set(KeySourceURL, value);
        }

        public SampleWebPage()
        {
            InitializeComponent();
            // The URL is read once, at construction, so a later change to SourceURL appears only
            // on a new page.
            hybridWebView.Source = SourceURL;
        }  

    }
}
