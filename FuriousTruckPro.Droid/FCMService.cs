/*
 * Handles Firebase Cloud Messaging callbacks. A new registration token is reported to Adjust both
 * as a tracked event and as the push token, and is saved under "fbtoken". An incoming message has
 * its "deeplink" data value saved under "fbdeeplink" and is shown as a local notification. Tapping
 * that notification relaunches SplashActivity with the message data as intent extras, which is
 * where SplashActivity finds the "deeplink" key. The notification uses SplashActivity's channel
 * and id constants.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using AndroidX.Core.App;
using Xamarin.Forms;
using Com.Adjust.Sdk;

namespace FuriousTruckPro.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT", "com.google.firebase.MESSAGING_EVENT" })]
    [Obsolete]
    public class FCMService : Firebase.Messaging.FirebaseMessagingService
    {
        const string TAG = "FCMService";


        public override void OnNewToken(string token)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            adjustEvent.AddCallbackParameter("deeplink", "");
            adjustEvent.AddCallbackParameter("eventValue", token);
            adjustEvent.AddCallbackParameter("App_To_Adjust_DeviceId", Android.Provider.Settings.Secure.GetString(this.ContentResolver, Android.Provider.Settings.Secure.AndroidId));
            Adjust.TrackEvent(adjustEvent);
            // SetPushToken registers the token with Adjust separately from the event tracked just
            // above.
            Adjust.SetPushToken(token);
            FTPprefrence.SaveValue("fbtoken", token);

            SendRegistrationToServer(token);
        }

        void SendRegistrationToServer(string token)
        {
        }

        public override void OnMessageReceived(Firebase.Messaging.RemoteMessage message)
        {
            Android.Util.Log.Debug(TAG, "From: " + message.From);
            var notification = message.GetNotification();
            // A message without a "deeplink" entry stores an empty string, which overwrites any
            // link stored earlier.
            string data = message.Data.ContainsKey("deeplink") ? message.Data["deeplink"].ToString() : "";
            FTPprefrence.SaveValue("fbdeeplink", data);
            Android.Util.Log.Debug(TAG, "Notification Message Body: " + notification?.Body);
            // GetNotification is null for data-only messages, so the body passed on is then null
            // while the data is still forwarded.
            SendNotification(notification?.Body, message.Data);
        }

        void SendNotification(string messageBody, IDictionary<string, string> data)
        {
            var intent = new Android.Content.Intent(this, typeof(SplashActivity));
            intent.AddFlags(Android.Content.ActivityFlags.ClearTop);
            foreach (var key in data.Keys)
            {
                // Every data pair becomes a string extra, so SplashActivity sees the same keys
                // when it is launched from the notification.
                intent.PutExtra(key, data[key]);
            }

            var pendingIntent = Android.App.PendingIntent.GetActivity(this,
                                                                      SplashActivity.NOTIFICATION_ID,
                                                                      intent,
                                                                      Android.App.PendingIntentFlags.OneShot);

            var notificationBuilder = new NotificationCompat.Builder(this, SplashActivity.CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.ic_Notification_Support)
                .SetContentTitle("FCM Message")
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManagerCompat.From(this);
            // Because the id is fixed, each new message replaces the previous notification instead
            // of adding another.
            notificationManager.Notify(SplashActivity.NOTIFICATION_ID, notificationBuilder.Build());
        }
    }
}
