/*
 * Sends token, push and notification commands to FCMService through Device.Run. The tests check
 * the lines logged for adjust, the notification that is posted, and the fbtoken and fbdeeplink
 * preferences. The notification test uses a deep link saved by an earlier push.
 */
using DeviceStandIn;
using FuriousTruckPro.Droid;
using Xunit;

namespace FuriousTruckPro.Tests
{
    /// <summary>FCMService's token and messages, and the deep link that a notification opens.</summary>
    public class PushTests
    {
        [Fact]
        public void NewTokenIsTrackedSentToAdjustAndStored()
        {
            Device.Start();
            string screen = Device.Run("token abc");
            // The tracked event carries the token as eventValue and the device id, with an empty
            // deeplink.
            Assert.Contains("adjust: event YOUR_ADJUST_EVENT_TOKEN deeplink= eventValue=abc App_To_Adjust_DeviceId=" + Phone.AndroidId, screen);
            Assert.Contains("adjust: push token abc", screen);
            Assert.Equal("abc", FTPprefrence.GetValue("fbtoken"));
        }

        [Fact]
        public void MessageSavesItsDeepLinkAndPostsTheNotificationWithOrWithoutEither()
        {
            Device.Start();
            string screen = Device.Run("push deeplink=https://news.example/x body=Hello");
            Assert.Contains("notification \"FCM Message\": Hello (icon ic_Notification_Support, channel my_notification_channel, extras deeplink=https://news.example/x)", screen);
            Assert.Equal("https://news.example/x", FTPprefrence.GetValue("fbdeeplink"));
            // With no body the text is empty, which leaves two spaces after the colon.
            Assert.Contains("notification \"FCM Message\":  (icon ic_Notification_Support, channel my_notification_channel, extras deeplink=https://news.example/d)", Device.Run("push deeplink=https://news.example/d"));
            // A message with no deep link is still posted; only the start of its line is checked.
            Assert.Contains("notification \"FCM Message\": No link (icon ic_Notification_Support", Device.Run("push body=No link"));
        }

        [Fact]
        public void OpeningTheNotificationStartsTheAppAndOffersTheDeepLinkToABrowser()
        {
            Device.Start();
            Device.Run("push deeplink=https://news.example/y body=Hi");
            string screen = Device.Run("notification");
            // The saved deep link is offered in a "Browse with" chooser, and the app still shows
            // home.
            Assert.Contains("chooser \"Browse with\": android.intent.action.VIEW https://news.example/y", screen);
            Assert.StartsWith("[FHomeActivity]", screen);
        }
    }
}
