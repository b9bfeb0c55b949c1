/*
 * Builds a page without a navigation bar, stretching its header and navigation to the app's screen
 * width and adding an iOS-only top spacer sized by screen height.
 */
using Xamarin.Forms;

namespace CyveVel
{
    public partial class ManageAccountPage : ContentPage
    {
        public ManageAccountPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            headerLayout.WidthRequest = App.screenWidth;
            navigationLayout.WidthRequest = App.screenWidth;
            titleLable.WidthRequest = App.screenWidth / 2;

            if (Xamarin.Forms.Device.OS == TargetPlatform.iOS)
            {
                // iOS screens 812 or more tall get a 35-unit white spacer; shorter ones get 20.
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
        }
    }
}
