/*
 * Shows a map styled from an embedded JSON theme, with one draggable pin. When a drag ends, the
 * map recentres on the pin and an alert reports the pin's latitude and longitude.
 */
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace CyveVel.Views
{
	public partial class GoogleMapView : ContentPage
	{
		#region Constructors

		public GoogleMapView ()
		{
			InitializeComponent ();

			ApplyMapTheme ();

			// Configure Pickup Map
			AddPickupPin ();
		}

        #endregion
		#region Methods 
        private void ApplyMapTheme ()
		{
			// The resource name must match the embedded resource exactly. If no stream is found,
			// StreamReader throws ArgumentNullException here.
			using (StreamReader reader = new StreamReader (typeof (GoogleMapView).GetTypeInfo ().Assembly.GetManifestResourceStream ("CyveVel.MapResources.MapTheme.json")))
			{
				this.map.MapStyle = MapStyle.FromJson (reader.ReadToEnd());
			}
		}

		private void map_PinDragStart (object sender, PinDragEventArgs e)
		{
		}

		private async void map_PinDragEnd (object sender, PinDragEventArgs e)
		{
            // Narrows the view to a 500 m radius around where the pin was dropped, compared with
            // the 10 km starting view.
            Position position = new Position (e.Pin.Position.Latitude, e.Pin.Position.Longitude);
            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(500)), true);
            await Application.Current.MainPage.DisplayAlert("Your Location", "Fault location : Latitude :" + e.Pin.Position.Latitude.ToString() + " Longitude :" + e.Pin.Position.Longitude.ToString(), "Ok");
        }

		void AddPickupPin ()
		{
            // Android loads the icon from the app bundle; other platforms render a 30×30 Image
            // view as the pin icon.
            Pin pickupPin = new Pin()
            {
                Label = "Drag to Fault Location",
                Type = PinType.Place,
                Icon = Device.RuntimePlatform == Device.Android ? BitmapDescriptorFactory.FromBundle("PickupPin.png") : BitmapDescriptorFactory.FromView(new Xamarin.Forms.Image() { Source = "PickupPin.png", WidthRequest = 30, HeightRequest = 30 }),
            };

            // set a position for the pickup point
            pickupPin.Position = new Position(25.348766, 55.405403);
            pickupPin.IsDraggable = true;
            // add pin to map
            map.Pins.Add(pickupPin);

            // The camera starts on the pin's own position, showing 10 km around it.
            var position = new Position(25.348766, 55.405403);
            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(10000)), true);
        }
        #endregion
    }
}
