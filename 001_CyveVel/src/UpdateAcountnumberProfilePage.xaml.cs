/*
 * Sets up a page with the navigation bar hidden and a header sized from App.screenWidth. The
 * constructor sets phone sizes first, overrides them on tablets, then sets the iOS top spacing.
 */
using System.Net.Http;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Connectivity;
using CyveVel.Services;

namespace CyveVel
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UpdateAcountnumberProfilePage : ContentPage
	{
		public UpdateAcountnumberProfilePage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            // Width is half the screen minus 25, e.g. 360 gives 155, with height 15.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, (App.screenWidth / 2)-25, 15));

            // Runs after the phone values, so tablets get a taller header and title.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;

                // A tablet title spans a third of the screen, e.g. 768 gives 256.
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, (App.screenWidth / 3), 20));

            }

            if (Device.OS == TargetPlatform.iOS)
            {
                // Screens 812 or taller get a 35-high white spacer; others get 20.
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
