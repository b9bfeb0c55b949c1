/*
 * Builds a page with its navigation bar hidden, sizes its header, navigation and title to the
 * screen width, and on iOS only adds a top spacer sized by screen height.
 */
namespace CyveVel
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	public partial class MoveOutServicesPage : global::Xamarin.Forms.ContentPage
	{

public MoveOutServicesPage() 
		{
			this.InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);

			// These sizes read App.screenWidth, so it must already hold the screen width when the
			// page is built.
			headerLayout.WidthRequest = App.screenWidth;
			navigationLayout.WidthRequest = App.screenWidth;
			titleLable.WidthRequest = App.screenWidth/2;

            if (Device.OS == TargetPlatform.iOS)
            {
				// Screens 812 or taller get a 35-unit white spacer; shorter ones get 20 and keep
				// their color.
				if (App.screenHeight >= 812)
				{
					spaceLayout.HeightRequest = 35;
					spaceLayout.BackgroundColor = Color.White;
				}
				else
					spaceLayout.HeightRequest = 20;
			}
		}
	}
}
