/*
 * Builds a consumption graph page with a full-width header and three tappable tabs, each of which
 * selects one graph image. Each tab's handler resets the other two tabs to white with black text,
 * highlights its own tab, and swaps the shared graphImage source. After any tap, exactly one tab
 * is highlighted.
 */
using Xamarin.Forms;

namespace CyveVel {
	
	
	public partial class ConsumptionGraphPage : global::Xamarin.Forms.ContentPage {
		
		public ConsumptionGraphPage() {
			this.InitializeComponent();
			global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			headerLayout.WidthRequest = App.screenWidth;
			navigationLayout.WidthRequest = App.screenWidth;
			// The title takes half the screen width; a screen 375 wide gives it 187.5.
			titleLable.WidthRequest = App.screenWidth / 2;
			if (global::Xamarin.Forms.Device.OS == TargetPlatform.iOS) {
				// On iOS the spacer pads the top of the page: screens at least 812 tall get 35
				// units on white, shorter ones get 20. Other platforms keep the XAML height.
				if (App.screenHeight >= 812) {
					spaceLayout.HeightRequest = 35;
					spaceLayout.BackgroundColor = Color.White;
				}
				else {
					spaceLayout.HeightRequest = 20;
				}
			}
			#region electricityLayout Tapped
				// The selected tab is not stored anywhere; it exists only in the colours these
				// handlers set.
				var electricityTap = new TapGestureRecognizer();
				electricityTap.Tapped += async (s, e) => {
					waterLayout.BackgroundColor = Color.White;
					waterLabel.TextColor = Color.Black;
					gasLayout.BackgroundColor = Color.White;
					gasLabel.TextColor = Color.Black;
					electricityLayout.BackgroundColor = Color.FromHex("#6995BA");
					electricityLabel.TextColor =Color.White;
					graphImage.Source = "Graph1.png";   
				}; 
				electricityLayout.GestureRecognizers.Add(electricityTap);
			#endregion
			#region waterLayout Tapped
				var waterTap = new TapGestureRecognizer();
				waterTap.Tapped += async (s, e) => {
					electricityLayout.BackgroundColor = Color.White;
					electricityLabel.TextColor = Color.Black;
					gasLayout.BackgroundColor = Color.White;
					gasLabel.TextColor = Color.Black;
					waterLayout.BackgroundColor = Color.FromHex("#6995BA");
					waterLabel.TextColor =Color.White;
					graphImage.Source = "Graph2.png";   
				}; 
				waterLayout.GestureRecognizers.Add(waterTap);
			#endregion
			#region gasLayout Tapped
				var gasTap = new TapGestureRecognizer();
				gasTap.Tapped += async (s, e) => {
					waterLayout.BackgroundColor = Color.White;
					waterLabel.TextColor = Color.Black;
					electricityLayout.BackgroundColor = Color.White;
					electricityLabel.TextColor = Color.Black;
					gasLayout.BackgroundColor = Color.FromHex("#6995BA");
					gasLabel.TextColor =Color.White;
					graphImage.Source = "Graph3.png";   
				}; 
				gasLayout.GestureRecognizers.Add(gasTap);
			#endregion
		}
	}
}
