/*
 * Launcher activity that runs startup, declared with NoHistory so it leaves the back stack. On
 * first run it seeds the local game database from an embedded JSON file. It then checks Google
 * Play services, creates the notification channel and starts MainActivity. When it is opened from
 * an FCM notification whose extras hold "deeplink", it also opens that link through a chooser. Its
 * channel and notification id constants are shared with FCMService.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using FuriousTruckPro.Models;
using FuriousTruckPro.Views;
using Newtonsoft.Json;

namespace FuriousTruckPro.Droid
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        internal static readonly string CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;

        /// <summary>
        /// async void lets OnCreate await the seeding, so MainActivity starts only after the
        /// database is filled.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            await getdata();
            IsPlayServicesAvailable();
            CreateNotificationChannel();
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(MainActivity));
            StartActivity(intent);
            // Only the "deeplink" key is acted on; FCMService copies message data into these
            // extras.
            if (this.Intent.Extras != null)
            {
                foreach (var key in this.Intent.Extras.KeySet())
                {
                    if(key == "deeplink")
                    {
                        OpenBrowser(this.Intent.Extras.GetString("deeplink").ToString());
                    }
                }
            }

        }

        public Gamemodel loadjson()
        {
            string filename = "torroren.json";
            Gamemodel games = new Gamemodel();

            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            // Embedded resource names are the assembly name, a dot and the file name. If no such
            // resource exists, the stream is null and the StreamReader constructor throws.
            Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + filename);
            using (var reader = new System.IO.StreamReader(stream))
            {
                var json = reader.ReadToEnd();
                games = JsonConvert.DeserializeObject<Gamemodel>(json);

            }
            return games;
        }
        private async Task getdata()
        {
            GameitemDatabase database = new GameitemDatabase();
            var topgames = await database.GetItemsAsync("top");
            // Seeding runs only while the "top" category is empty. On first launch all truck items
            // and then all top items are saved, and later launches skip this step. If the JSON has
            // no top items, the check stays true and the save loops run again on every launch.
            if (topgames.Count <= 0)
            {
                Gamemodel games = loadjson();
                foreach (var item in games.truck)
                {
                    await database.SaveItemAsync(item);
                }
                foreach (var item in games.top)
                {
                    await database.SaveItemAsync(item);
                }
            }
        }

        /// <summary>
        /// Returns true only on Success. Otherwise it returns false, first finishing the activity
        /// when the error cannot be resolved by the user.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != Android.Gms.Common.ConnectionResult.Success)
            {
                if (!Android.Gms.Common.GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    Finish();
                return false;
            }
            else
                return true;
        }
        void CreateNotificationChannel()
        {
            // NotificationChannels are required for Notifications on O (API 26) and above.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            // Created with Default importance; FCMService posts to this channel id.
            var channel = new NotificationChannel(CHANNEL_ID,
                                                  "FCM Notifications",
                                                  Android.App.NotificationImportance.Default)
            {
                Description = "Firebase Cloud Messages appear in this channel"
            };

            var notificationManager = (Android.App.NotificationManager)this.GetSystemService(Android.App.Service.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }
        /// <summary>
        /// Wraps an ACTION_VIEW intent in a chooser titled "Browse with"; exceptions from parsing
        /// the link or starting the chooser are ignored.
        /// </summary>
        public void OpenBrowser(string uri)
        {
            try
            {
                Android.Content.Intent chrome = new Android.Content.Intent(Android.Content.Intent.ActionView,  Android.Net.Uri.Parse(uri));

                StartActivity(Android.Content.Intent.CreateChooser(chrome, "Browse with"));
            }
            catch (System.Exception ex)
            {
            }
        }

    }
}
