/*
 * Android application class that starts the app through MauiProgram.CreateMauiApp; the Android
 * runtime uses the handle constructor to create the managed instance.
 */
using Android.App;
using Android.Runtime;
using Microsoft.Maui.Hosting;

namespace Welmerio.App.Mobil
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {

        }

        protected override MauiApp CreateMauiApp()
            => MauiProgram.CreateMauiApp();
            
    }
}
