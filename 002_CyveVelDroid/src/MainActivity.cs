using Android.App;
using Android.OS;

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
            LoadApplication(new App());
        }
    }
}
