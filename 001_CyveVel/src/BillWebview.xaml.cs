using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillWebview : ContentPage
    {
 
        /// <summary>
        /// Loads the same url into two views, the XAML-declared myWebviewcross and a HybridWebView
        /// appended to mainlayout, each sized to full screen width and 60 units short of screen
        /// height.
        /// </summary>
        public BillWebview(string url)
        {
            InitializeComponent();

            myWebviewcross.HeightRequest = App.screenHeight-60;
            myWebviewcross.WidthRequest = App.screenWidth;
            myWebviewcross.Source = url;


            CustomRenderer.HybridWebView hybridWebView = new CustomRenderer.HybridWebView();
            hybridWebView.HeightRequest = App.screenHeight - 60;
            hybridWebView.WidthRequest = App.screenWidth;
            hybridWebView.Source = url;
            mainlayout.Children.Add(hybridWebView);
        }

        /// <summary>
        /// Hides the activity indicator, its frame and myWebviewcross, so only the appended
        /// HybridWebView stays visible.
        /// </summary>
        void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
            myWebviewcross.IsVisible = false;
        }
    }
}
