using Android.App;
using Android.OS;
using CyveVel.Helpers;

namespace CyveVel.Droid
{
    [Activity(Label = "CyveVel", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // The pages size themselves from the screen in device-independent units.
            App.screenWidth = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
            App.screenHeight = Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
            // The device's Android id is the registration id that the app sends for its notifications.
            App.CurrentDeviceId = ClsCommon.Devicetoken = Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            LoadApplication(new App());
        }
    }
}
