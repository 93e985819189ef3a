/*
 * Drives the app through Device.Start and Device.Run, which return the screen as text, and checks
 * that text, the preferences read through FTPprefrence and the game database. A test starts the
 * app, sometimes with content server options such as --offer or --to, then sends commands such as
 * tap, back, up and network off or on. All tests share one data folder and run one at a time, so
 * preferences and database rows carry over from test to test. Tests that turn the network off turn
 * it back on in a finally block, so that later tests are not left offline.
 */
using DeviceStandIn;
using FuriousTruckPro.Droid;
using Xunit;

namespace FuriousTruckPro.Tests
{
    /// <summary>The app's screens, from its start on the device stand-in.</summary>
    public class AppTests
    {
        /// <summary>
        /// The sName value Mega+Deal arrives as "Mega Deal", which the offer test expects as both
        /// the screen title and the home button text.
        /// </summary>
        const string Offer = "http://offer.example/?sName=Mega+Deal";
        /// <summary>
        /// This must match the app's message exactly, because it is checked both as dialog text and
        /// as toast text.
        /// </summary>
        const string Offline = "Internet not available, Cross check your internet connectivity and try again";

        [Fact]
        public void LaunchSetsUpAdjustSeedsTheGamesAndStartsMainActivity()
        {
            // The database is emptied first so that the launch has to seed it, and the count of 6
            // holds whatever earlier tests left behind.
            var database = Device.Database(empty: true);
            string screen = Device.Start();
            // The session id has Phone.AndroidId in it, so the expected text is built from that
            // value and not written out in full.
            Assert.Contains("adjust: YOUR_ADJUST_APP_TOKEN production, 6 listeners, session App_To_Adjust_DeviceId=" + Phone.AndroidId + ", resumed", screen);
            Assert.Contains("notification channel my_notification_channel", screen);
            Assert.StartsWith("[FHomeActivity]", screen);
            Assert.Equal(6, database.getitemcount().Result);
        }

        [Fact]
        public void ContentUrlCarriesTheDeviceAndTheAdvertisingIdFromTheFirstLaunchOn()
        {
            // The first start makes sure the preferences exist, so that deleting GPSADDID makes
            // the next launch read the advertising id again.
            Device.Start();
            FTPprefrence.DeleteValue("GPSADDID");
            Device.Start();
            // The fScheme value is percent-encoded, so the expected suffix holds %3A and %2F and
            // not the raw characters.
            Assert.EndsWith("&gpsAdid=" + Phone.AdvertisingId + "&adjustId=&fScheme=furioustruckpro%3A%2F%2Fgames%3F", FTPprefrence.GetValue("Content"));
            // A third launch checks that the advertising id is still in the Content URL on later
            // starts, and not just after it is read.
            Device.Start();
            string url = FTPprefrence.GetValue("Content");
            Assert.StartsWith("http://content.example/?packageName=com.furioustruckpro.droid&lang=", url);
            Assert.Contains("&deviceId=" + Phone.AndroidId + "&isPremium=false&referringLink=", url);
            Assert.EndsWith("&gpsAdid=" + Phone.AdvertisingId + "&adjustId=&fScheme=furioustruckpro%3A%2F%2Fgames%3F", url);
        }

        [Fact]
        public void DeepLinkIsSavedAsReferringLinkAndSent()
        {
            Device.Start();
            // Device.Run returns the screen after the command, so the line logged for the deep
            // link can be checked directly.
            Assert.Contains("adjust: deep link furioustruckpro://games?x=1", Device.Run("open furioustruckpro://games?x=1"));
            // The link is stored percent-encoded, which is why it shows up unchanged inside the
            // Content URL checked next.
            Assert.Equal("furioustruckpro%3A%2F%2Fgames%3Fx%3D1", FTPprefrence.GetValue("referringLink"));
            Assert.Contains("&referringLink=furioustruckpro%3A%2F%2Fgames%3Fx%3D1&", FTPprefrence.GetValue("Content"));
        }

        [Fact]
        public void OfflineTheDialogComesBackUntilTheNetworkIsBack()
        {
            // The network goes off before the start, so the launch itself finds no connection.
            Device.Run("network off");
            try
            {
                Assert.Contains($"open dialog: {Offline} [OK]", Device.Start());
                // Tapping OK while still offline only brings the same dialog back.
                Assert.Contains($"open dialog: {Offline} [OK]", Device.Run("tap OK"));
                Device.Run("network on");
                // Once the network is on, the same OK tap goes on to home with no dialog left.
                string screen = Device.Run("tap OK");
                Assert.StartsWith("[FHomeActivity]", screen);
                Assert.DoesNotContain("open dialog", screen);
            }
            finally
            {
                // This runs even when an assertion fails, because the network state is shared with
                // every later test.
                Device.Run("network on");
            }
        }

        [Fact]
        public void AnOfferTurnsAdsOffAndShowsItWithItsNameThenUpGivesHomeWithTheOfferButton()
        {
            // Device keeps one content server for each set of options, so tests that pass the same
            // offer reuse one server.
            string screen = Device.Start("--offer", Offer);
            Assert.StartsWith("[FschemaActivity]", screen);
            Assert.Contains("TextView txttitle \"Mega Deal\"", screen);
            Assert.Contains("WebView webView " + Offer, screen);

            screen = Device.Run("up");
            Assert.StartsWith("[FHomeActivity]", screen);
            // Carriage returns are removed so that the match on "\n" works on either line ending.
            Assert.Contains("Button button2 \"Mega Deal\"\n", screen.Replace("\r", ""));
            // No banner is shown while an offer is active.
            Assert.DoesNotContain("banner ad", screen);
            Assert.StartsWith("[FschemaActivity]", Device.Run("tap button2"));
            Assert.StartsWith("[FHomeActivity]", Device.Run("back"));
        }

        [Fact]
        public void AnotherSchemeOpensOutsideAndHomeShowsWithoutAds()
        {
            // A market scheme is passed to an outside intent, and the app still goes on to home
            // without ads.
            string screen = Device.Start("--to", "market://details?id=x");
            Assert.Contains("external intent: android.intent.action.VIEW market://details?id=x", screen);
            Assert.StartsWith("[FHomeActivity]", screen);
            Assert.DoesNotContain("banner ad", screen);
        }

        [Fact]
        public void AnHttpRedirectKeepsLoadingInTheWebView()
        {
            string screen = Device.Start("--to", "http://offer.example/next");
            // An http target stays inside the app and loads in MainActivity's web view.
            Assert.StartsWith("[MainActivity]", screen);
            Assert.Contains("WebView maniawebinnerwebview http://offer.example/next", screen);
        }

        [Fact]
        public void HomeWithoutOfferHidesTheOfferButtonShowsTheBannerAndBackClosesTheApp()
        {
            string screen = Device.Start();
            // With no offer, button2 has empty text and is hidden.
            Assert.Contains("Button button2 \"\" (gone)", screen);
            // The banner text sits one level inside adsBanner, so the match spans two lines
            // including the indentation.
            Assert.Contains("FrameLayout adsBanner\n      TextView \"banner ad: banner\"", screen.Replace("\r", ""));
            // Back from home leaves no activity open.
            Assert.StartsWith("[no activity: the app is closed]", Device.Run("back"));
        }

        [Fact]
        public void GamesListsTheDatabaseAndBackShowsTheVideoThenHome()
        {
            Device.Start();
            string screen = Device.Run("tap button1");
            Assert.Equal("Games", FTPprefrence.GetValue("menu"));
            Assert.StartsWith("[GameActivity]", screen);
            Assert.Contains("label \"Top Game\"", screen);
            // Each list is numbered on its own: Desert Rally is the third entry of the more-games
            // list (Truck Racer, Monster Hauler, Desert Rally).
            Assert.Contains("1. Furious Drift", screen);
            Assert.Contains("label \"More Game\"", screen);
            Assert.Contains("3. Desert Rally", screen);
            Assert.Contains("banner ad: banner", screen);

            screen = Device.Run("back");
            // Leaving the game list shows a rewarded video before home when there is no offer.
            Assert.Contains("ad shown: rewardedVideo", screen);
            Assert.StartsWith("[FHomeActivity]", screen);
        }

        [Fact]
        public void WithAnOfferBackFromGamesShowsNoVideo()
        {
            Device.Start("--offer", Offer);
            Device.Run("up");
            Device.Run("tap button1");
            string screen = Device.Run("back");
            Assert.DoesNotContain("ad shown", screen);
            Assert.StartsWith("[FHomeActivity]", screen);
        }

        [Fact]
        public void PlayingAGameShowsItInPlayActivityAndBackOrUpReturnsToTheList()
        {
            Device.Start();
            Device.Run("tap button1");
            // "tap listtrendvideos 1" taps the first top game, Furious Drift; a rewarded video is
            // shown before PlayActivity opens.
            string screen = Device.Run("tap listtrendvideos 1");
            Assert.Contains("ad shown: rewardedVideo", screen);
            Assert.StartsWith("[PlayActivity]", screen);
            Assert.Contains("TextView toolbar_title \"Furious Drift\"", screen);
            Assert.Contains("web view https://games.example/furious-drift/", screen);
            Assert.Contains("banner ad: banner", screen);
            // Opening a game overwrites the Content preference with that game's URL.
            Assert.Equal("https://games.example/furious-drift/", FTPprefrence.GetValue("Content"));
            screen = Device.Run("back");
            Assert.Contains("ad shown: rewardedVideo", screen);
            Assert.StartsWith("[GameActivity]", screen);

            Device.Run("back");
            Device.Run("tap button1");
            // The second entry of the more-games list is Monster Hauler.
            Assert.Contains("TextView toolbar_title \"Monster Hauler\"", Device.Run("tap listmorevideos 2"));
            Assert.StartsWith("[GameActivity]", Device.Run("up"));
        }

        [Fact]
        public void OfflineAGameShowsTheToastAndNoPlayActivity()
        {
            Device.Start();
            Device.Run("tap button1");
            // The network goes off only once the list is open, so only the tap on a game sees the
            // lack of a connection.
            Device.Run("network off");
            try
            {
                string screen = Device.Run("tap listtrendvideos 1");
                Assert.Contains("toast: " + Offline, screen);
                Assert.StartsWith("[GameActivity]", screen);
            }
            finally
            {
                Device.Run("network on");
            }
        }
    }
}
