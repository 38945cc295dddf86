/*
 * Hosts the Xamarin.Forms customer app on Android. It loads native imaging libraries, zeroes the
 * status bar height, and initialises the plugins and Forms. It then loads App with the Android
 * service registrations, makes the window full-screen and secure, and forwards permission results
 * to Xamarin.Essentials.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using Plugin.VersionTracking;
using Calvovo.Mobile.App.Customer.Droid.Fragments;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Calvovo.Mobile.App.Customer.Droid
{
    /// <summary>
    /// Because the activity handles screen-size and orientation changes itself, Android does not
    /// recreate it on rotation, and the layout stays portrait.
    /// </summary>
    [Activity(Label = "Calvovo.Mobile.App.Customer", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = false, 
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // The native libraries load before the rest of startup. If a library is missing from
            // the package, LoadLibrary throws and OnCreate stops here.
            Java.Lang.JavaSystem.LoadLibrary("opencv_core");
            Java.Lang.JavaSystem.LoadLibrary("opencv_imgproc");
            Java.Lang.JavaSystem.LoadLibrary("opencv_highgui");
            Java.Lang.JavaSystem.LoadLibrary("opencv_helpers");
            Java.Lang.JavaSystem.LoadLibrary("imaging_tools");

            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // FormsAppCompatActivity has no mechanism for disabling translucency, so the status bar height is reset via reflection
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                // Two private field names, statusBarHeight and _statusBarHeight, are tried. If
                // neither exists, the null-conditional write below does nothing. This runs before
                // base.OnCreate.
                var statusBarHeight = typeof(FormsAppCompatActivity).GetField("statusBarHeight",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) ??
                    typeof(FormsAppCompatActivity).GetField("_statusBarHeight",
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                statusBarHeight?.SetValue(this, 0);
            }

            base.OnCreate(bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);

            Calvovo.Mobile.IServices.Common.Android.Initializer.Init();

            // The resolver is evaluated when authentication starts, so the fingerprint dialog
            // attaches to whichever activity is current then.
            CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);
            CrossFingerprint.SetDialogFragmentType<LocalAuthenticationFragment>();

            Xamarin.Forms.Forms.Init(this, bundle);

            LoadApplication(new App(new AndroidInitializer()));

            Window.AddFlags(WindowManagerFlags.Fullscreen);

            CrossVersionTracking.Current.Track();

            // FLAG_SECURE keeps screenshots and recent-apps previews from showing the window's
            // content.
            this.Window.AddFlags(WindowManagerFlags.Secure);

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Xamarin.Essentials receives the result first so that its pending permission requests
            // can complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

    }
}
