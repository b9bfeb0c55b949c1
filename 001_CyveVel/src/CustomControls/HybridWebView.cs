using Xamarin.Forms;

namespace CustomRenderer
{
    /// <summary>
    /// The web view that the CRM forms and the sample page show; it is drawn as a plain WebView.
    /// </summary>
    public class HybridWebView : WebView
    {
    }
}
