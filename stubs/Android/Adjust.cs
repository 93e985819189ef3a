// Stand-in for the Adjust SDK (Com.Adjust.Sdk): there is no attribution server, so it records its
// config, events, callback parameters and push token on the device's screen, hands GetGoogleAdId
// the device's advertising id, and its Adid stays null.
using Android.Content;
using DeviceStandIn;

namespace Com.Adjust.Sdk
{
    public enum LogLevel
    {
        Verbose = 1,
    }

    public class AdjustConfig : Java.Lang.Object
    {
        public const string EnvironmentProduction = "production";

        internal readonly string AppToken, Environment;
        internal object[] Listeners = new object[6];

        public AdjustConfig(Context context, string appToken, string environment)
        {
            AppToken = appToken;
            Environment = environment;
        }

        /// <summary>
        /// The log level and background sending are ignored in this stub, whereas the SDK uses them
        /// to set its logging and whether it sends while the app is in the background.
        /// </summary>
        public void SetLogLevel(LogLevel logLevel) { }
        public void SetSendInBackground(bool sendInBackground) { }
        /// <summary>
        /// The listeners are only stored, for the State line's count, and this stub never calls any
        /// of them; the SDK calls them when attribution or tracking responses arrive.
        /// </summary>
        public void SetOnAttributionChangedListener(IOnAttributionChangedListener listener) => Listeners[0] = listener;
        public void SetOnSessionTrackingFailedListener(IOnSessionTrackingFailedListener listener) => Listeners[1] = listener;
        public void SetOnSessionTrackingSucceededListener(IOnSessionTrackingSucceededListener listener) => Listeners[2] = listener;
        public void SetOnEventTrackingFailedListener(IOnEventTrackingFailedListener listener) => Listeners[3] = listener;
        public void SetOnEventTrackingSucceededListener(IOnEventTrackingSucceededListener listener) => Listeners[4] = listener;
        public void SetOnDeeplinkResponseListener(IOnDeeplinkResponseListener listener) => Listeners[5] = listener;
    }

    public class AdjustEvent : Java.Lang.Object
    {
        internal readonly string Token;
        internal readonly System.Collections.Generic.List<string> Parameters = new System.Collections.Generic.List<string>();

        public AdjustEvent(string eventToken) { Token = eventToken; }

        public void AddCallbackParameter(string key, string value) => Parameters.Add(key + "=" + value);
    }

    public static class Adjust
    {
        internal static AdjustConfig Config;
        internal static readonly System.Collections.Generic.List<string> SessionParameters = new System.Collections.Generic.List<string>();
        internal static bool Resumed;

        /// <summary>
        /// This is always null in this stub; the SDK returns the device's Adjust id once its server
        /// has given one.
        /// </summary>
        public static string Adid => null;

        public static void OnCreate(AdjustConfig config) => Config = config;

        public static void OnResume() => Resumed = true;

        public static void OnPause() => Resumed = false;

        public static void AddSessionCallbackParameter(string key, string value) => SessionParameters.Add(key + "=" + value);

        public static void AppWillOpenUrl(Android.Net.Uri url, Context context)
        {
            if (url != null) Phone.Happen("adjust: deep link " + url);
        }

        public static void GetGoogleAdId(Context context, IOnDeviceIdsRead onDeviceIdRead) =>
            Phone.Post(() => onDeviceIdRead.OnGoogleAdIdRead(Phone.AdvertisingId));

        public static void TrackEvent(AdjustEvent adjustEvent) =>
            Phone.Happen($"adjust: event {adjustEvent.Token} {string.Join(" ", adjustEvent.Parameters)}");

        public static void SetPushToken(string token) => Phone.Happen("adjust: push token " + token);

        /// <summary>What Adjust holds, for the device's screen.</summary>
        internal static string State => Config == null ? "not set up" :
            $"{Config.AppToken} {Config.Environment}, {System.Array.FindAll(Config.Listeners, l => l != null).Length} listeners, session {string.Join(" ", SessionParameters)}, {(Resumed ? "resumed" : "paused")}";
    }

    public class AdjustAttribution : Java.Lang.Object { }
    public class AdjustSessionFailure : Java.Lang.Object { }
    public class AdjustSessionSuccess : Java.Lang.Object { }
    public class AdjustEventFailure : Java.Lang.Object { }
    public class AdjustEventSuccess : Java.Lang.Object { }

    public interface IOnAttributionChangedListener { void OnAttributionChanged(AdjustAttribution attribution); }
    public interface IOnSessionTrackingFailedListener { void OnFinishedSessionTrackingFailed(AdjustSessionFailure failureResponseData); }
    public interface IOnSessionTrackingSucceededListener { void OnFinishedSessionTrackingSucceeded(AdjustSessionSuccess sessionSuccessResponseData); }
    public interface IOnEventTrackingFailedListener { void OnFinishedEventTrackingFailed(AdjustEventFailure eventFailureResponseData); }
    public interface IOnEventTrackingSucceededListener { void OnFinishedEventTrackingSucceeded(AdjustEventSuccess eventSuccessResponseData); }
    public interface IOnDeeplinkResponseListener { bool LaunchReceivedDeeplink(Android.Net.Uri deeplink); }
    public interface IOnDeviceIdsRead { void OnGoogleAdIdRead(string googleAdId); }
}
