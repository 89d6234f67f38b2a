/*
 * Starts the app on Android: OnCreate sets up Xamarin.Essentials, then Xamarin.Forms, and only
 * then loads App, whose pages need Forms ready. Permission results go to Essentials before the
 * base activity sees them.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace CytaDex.Droid
{
    /// <summary>
    /// ScreenSize and Orientation are handled by the activity itself, so rotating the phone does
    /// not recreate it or run OnCreate again.
    /// </summary>
    [Activity(Label = "CytaDex", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
