/*
 * Android launcher activity that hosts the MAUI app. In OnCreate, after the base call, it sets up
 * dialogs and draws edge to edge with a transparent status bar in sticky immersive mode. On
 * Android 13 and later it then asks for notification permission and opens exact-alarm settings if
 * needed.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.Core.App;

namespace Welmerio.App.Mobil
{
    /// <summary>
    /// The listed configuration changes, such as rotation or dark mode, are handled without
    /// recreating the activity, and SingleTop reuses an instance already on top.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            UserDialogs.Init(this);


            Window.SetStatusBarColor(Android.Graphics.Color.Transparent);

            var uiOptions = SystemUiFlags.ImmersiveSticky | SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation;

            // The binding types this property as StatusBarVisibility, hence the cast of the
            // combined SystemUiFlags.
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
            // The window must draw its system bar backgrounds for the transparent status bar color
            // above to take effect.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            string[] notificationPermissions = { Android.Manifest.Permission.PostNotifications };

            // The notification permission exists only from API 33, and this return also skips the
            // exact-alarm check, so that check runs only on 33 and later.
            if(Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu) //33
            {
                return;
            }

            if (CheckSelfPermission(Android.Manifest.Permission.PostNotifications) != Permission.Granted)
            {
                // Request code 0 tags this request in the permission result callback.
                RequestPermissions(notificationPermissions, 0); //REQUEST_CODE_POST_NOTIFICATIONS = 0 
            }

            CheckAndRequestScheduleExactAlarmPermission();
        }


        private void CheckAndRequestScheduleExactAlarmPermission()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                var alarmManager = (AlarmManager?)GetSystemService(AlarmService);
                // If the alarm service is missing, nothing happens; otherwise, while exact alarms
                // are disallowed, every launch opens the system settings screen for granting them.
                if (alarmManager != null && !alarmManager.CanScheduleExactAlarms())
                {
                    var intent = new Intent(Android.Provider.Settings.ActionRequestScheduleExactAlarm);
                    StartActivity(intent);
                }
            }
        }
    }
}
