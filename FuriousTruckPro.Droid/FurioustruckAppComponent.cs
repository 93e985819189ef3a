/*
 * Application class that is created before any activity. Its OnCreate configures the Adjust SDK
 * for the production environment with verbose logging and background sending. It registers itself
 * for attribution, session, event and deep-link callbacks, whose handlers do nothing, and adds the
 * Android ID as a session parameter. It also hooks activity lifecycle callbacks so that every
 * activity pause and resume is reported to Adjust.
 */
using System;
using System.Text;
using Android.App;
using Android.Runtime;
using Com.Adjust.Sdk;
using Java.Lang;

namespace FuriousTruckPro.Droid
{
    [Application(AllowBackup = true)]
    public class FurioustruckAppComponent : Application, IOnAttributionChangedListener,
    IOnSessionTrackingFailedListener, IOnSessionTrackingSucceededListener, IOnEventTrackingFailedListener, IOnEventTrackingSucceededListener, IOnDeeplinkResponseListener
    {
        /// <summary>
        /// Xamarin.Android requires this handle constructor on an Application subclass so the
        /// runtime can build it from the Java side.
        /// </summary>
        public FurioustruckAppComponent(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer) { }

        public override void OnCreate()
        {

            base.OnCreate();

            string appToken = "YOUR_ADJUST_APP_TOKEN";

            var environment = AdjustConfig.EnvironmentProduction;
            AdjustConfig config = new AdjustConfig(
                this,
                appToken,
                environment);

            // change the log level
            config.SetLogLevel(LogLevel.Verbose);

            // Lets Adjust keep sending tracked data while the app is in the background.
            config.SetSendInBackground(true);
            config.SetOnAttributionChangedListener(this);
            config.SetOnSessionTrackingFailedListener(this);
            config.SetOnSessionTrackingSucceededListener(this);
            config.SetOnEventTrackingFailedListener(this);
            config.SetOnEventTrackingSucceededListener(this);
            config.SetOnDeeplinkResponseListener(this);


            Adjust.OnCreate(config);
            // Added after Adjust.OnCreate, this attaches the Android ID to the sessions Adjust
            // reports.
            Adjust.AddSessionCallbackParameter("App_To_Adjust_DeviceId", Android.Provider.Settings.Secure.GetString(this.ContentResolver, Android.Provider.Settings.Secure.AndroidId));
            RegisterActivityLifecycleCallbacks(new ActivityLifecycleCallbacks());

        }
        /// <summary>
        /// Adjust session tracking depends on OnResume and OnPause being called; forwarding them
        /// from every activity covers all screens without code in each one.
        /// </summary>
        private class ActivityLifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            public void OnActivityPaused(Activity activity)
            {
                Adjust.OnPause();
            }

            public void OnActivityResumed(Activity activity)
            {
                Adjust.OnResume();
            }

            public void OnActivityCreated(Activity activity, global::Android.OS.Bundle savedInstanceState)
            {
            }

            public void OnActivityDestroyed(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, global::Android.OS.Bundle outState)
            {
            }

            public void OnActivityStarted(Activity activity)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }
        }


        public void OnComplete(Android.Gms.Tasks.Task task)
        {
        }

        public void OnAttributionChanged(AdjustAttribution attribution)
        {
        }

        public void OnFinishedSessionTrackingFailed(AdjustSessionFailure sessionFailure)
        {
        }

        public void OnFinishedSessionTrackingSucceeded(AdjustSessionSuccess sessionSuccess)
        {
        }

        public void OnFinishedEventTrackingFailed(AdjustEventFailure eventFailure)
        {
        }

        public void OnFinishedEventTrackingSucceeded(AdjustEventSuccess eventSuccess)
        {

        }

        public bool LaunchReceivedDeeplink(Android.Net.Uri deeplink)
        {
            // Returning false tells Adjust not to open a deferred deep link itself.
            return false;
        }

    }
}
