// Stand-in for Google Play services and Firebase (Xamarin.GooglePlayServices.*, Xamarin.Firebase.*):
// Play services are available, the advertising id is the device's, and the Firebase token and
// messages are the ones that the device's host hands in (stubs/Device: token, push).
using System.Collections.Generic;
using Android.Content;
using DeviceStandIn;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => errorCode != ConnectionResult.Success;
    }
}

namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object
    {
    }
}

namespace Google.Ads.Identifier
{
    public static class AdvertisingIdClient
    {
        public static Info GetAdvertisingIdInfo(Context context) => new Info { Id = Phone.AdvertisingId };

        public class Info : Java.Lang.Object
        {
            public string Id { get; internal set; }
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        internal Notification notification;

        public string From { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }

        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            public string Body { get; internal set; }
        }
    }
}
