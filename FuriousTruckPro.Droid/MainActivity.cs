/*
 * Starts the app's content screen. It records any incoming furioustruckpro: link and reads the
 * Google advertising ID, taken from preferences or fetched in the background. It then waits
 * briefly for the Adjust ID, builds a content URL from device and attribution identifiers, and
 * loads it in a WebView. Without internet, a dialog loops on retry until the device is connected.
 * The nested contentWebClient routes navigation inside the page to FschemaActivity, FHomeActivity
 * or an external intent. It sets showads and schemaurl first, and shares the "GPSADDID",
 * "referringLink" and "Content" preference keys with the rest of the file.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using Android.Webkit;
using Com.Adjust.Sdk;
using Google.Android.Material.Navigation;
using Java.Util;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using FuriousTruckPro.Models;
using System.Net;
using System.Threading.Tasks;

namespace FuriousTruckPro.Droid
{
    /// <summary>
    /// ConfigurationChanges keeps rotation and similar changes from recreating the activity, so
    /// OnCreate and the WebView load are not rerun. The intent filter routes furioustruckpro: URIs
    /// here, where they arrive as Intent.Data.
    /// </summary>
    [Activity(Label = "Furious Truck Pro", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme",
        MainLauncher = false, NoHistory = true, ConfigurationChanges =
        ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "furioustruckpro")]
    public class MainActivity : FormsAppCompatActivity, IOnDeviceIdsRead
    {
        DrawerLayout drawer;
        NavigationView navigationView;
        internal static MainActivity instance { get; private set; }
        string packagename;
        AndroidX.AppCompat.Widget.Toolbar toolbar;
        // Field initializers run before OnCreate assigns instance, so this holds whatever instance
        // was before: an earlier activity, or null on first start.
        MainActivity main = instance;
        public bool showads=true;
        public string schemaurl = "";
        public string gpsAdid = "";
        GetAdsIdTask getAdsIdTask;
        string name = "";
        string titlename = "";
        // Xamarin.Essentials, Forms and CrossCurrentActivity are initialised before anything uses
        // them. Adjust receives the launch URI for attribution, and GetGoogleAdId later calls back
        // into OnGoogleAdIdRead.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            instance= this;
            var data = Intent.Data;
            Adjust.AppWillOpenUrl(data, this);
            Adjust.GetGoogleAdId(this, this);
            packagename = new PackageNameDroid().PackageName;
            try
            {
                // The link is stored URL-encoded so gotoContentLink can append it unchanged as a
                // query value. Any failure is swallowed so a bad link cannot stop startup.
                if (data != null && data.ToString() != "")
                {
                    FTPprefrence.SaveValue("referringLink", WebUtility.UrlEncode(data.ToString()));
                }
            }
            catch (Exception )
            {
            }
            gpsAdid = FTPprefrence.GetValue("GPSADDID");
            // The background task is created only when no ID is cached. Otherwise getAdsIdTask
            // stays null, and gotoContentLink checks for that.
            if (gpsAdid == "" || gpsAdid == null)
            {
                getAdsIdTask = new GetAdsIdTask(this);
                getAdsIdTask.Execute();
            }
            var current = Xamarin.Essentials.Connectivity.NetworkAccess;
            if (current == NetworkAccess.Internet)
            {
                gotoContentLink();
            }
            else
            {
               toast();
            }
        }
        // Each OK press re-enters this method and shows a fresh dialog, until connectivity reports
        // Internet.
        public void checkinternet()
        {
            var current = Xamarin.Essentials.Connectivity.NetworkAccess;
            if (current == NetworkAccess.Internet)
            {
                gotoContentLink();
            }
            else
            {
                AlertDialog.Builder build = new AlertDialog.Builder(this);
                var dialog = build.Create();
                dialog.SetMessage("Internet not available, Cross check your internet connectivity and try again");
                dialog.SetButton("OK", (c, ev) =>
               {
                    checkinternet();
                });
                dialog.Show();
            }
        }
        // Awaiting the task makes sure its preference write has happened before the ID is reread.
        // The reread also picks up a value stored by OnGoogleAdIdRead.
        public async void gotoContentLink()
        {
            if (getAdsIdTask != null) await getAdsIdTask.GetAsync();
            gpsAdid = FTPprefrence.GetValue("GPSADDID");
            string contenturl = "";
            string adjustid = await getadjustid();
            string lang = Locale.Default.Language;
            contenturl += "http://content.example/?packageName=" + packagename + "&lang=" + lang;
            contenturl += "&deviceId=" + Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId);
            contenturl += "&isPremium=false&referringLink="+ FTPprefrence.GetValue("referringLink") + "&gpsAdid=" + gpsAdid+ "&adjustId=" + adjustid;
            contenturl += "&fScheme=furioustruckpro%3A%2F%2Fgames%3F";
            // The URL goes through preferences because openwebview reads it back from there rather
            // than taking a parameter.
            FTPprefrence.SaveValue("Content", contenturl);
            openwebview();
        }
        // JavaScript and DOM storage are enabled for the page, and file access is disabled.
        // contentWebClient decides where each navigation goes.
        public void openwebview()
        {
            SetContentView(Resource.Layout.game_v2_maniaweb);
            WebView webView = FindViewById<WebView>(Resource.Id.maniawebinnerwebview);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.AllowFileAccessFromFileURLs = false;
            webView.Settings.AllowFileAccess = false;
            webView.Settings.AllowUniversalAccessFromFileURLs = false;
            webView.SetWebViewClient(new contentWebClient(this));
            webView.LoadUrl(FTPprefrence.GetValue("Content"));
        }
        // Polls Adjust.Adid once per second. With i counting 0 to 5, at most six one-second waits
        // run, about 6 s, before whatever value is current, possibly empty, is returned.
        public async Task<string> getadjustid()
        {
            try
            {
                string adjustId = "";
                adjustId = Adjust.Adid;
                int i = 0;
                while (adjustId == null || adjustId == "")
                {
                    await Task.Delay(1000);
                    adjustId = Adjust.Adid;
                    if (i == 5)
                    {
                        break;
                    }
                    i++;
                }
                return adjustId;
            }
            catch (Exception )
            {
                return "";
            }
        }
        // AdvertisingIdClient blocks, so the lookup runs on a background thread. On failure
        // "Error" is returned without saving, so the preference stays empty and a later launch
        // tries again.
        public class GetAdsIdTask : Android.OS.AsyncTask<string, Java.Lang.Object, string>
        {
            private MainActivity mainactivity;
            public GetAdsIdTask(MainActivity mainactivity)
            {
                this.mainactivity = mainactivity;
            }
            protected override string RunInBackground(params string[] @params)
            {
                try
                {
                    var info = Google.Ads.Identifier.AdvertisingIdClient.GetAdvertisingIdInfo(mainactivity);
                    var adid = info.Id.ToString();
                    mainactivity.gpsAdid = adid;
                    FTPprefrence.SaveValue("GPSADDID", adid);
                    return adid;
                }
                catch
                {
                    return "Error";
                }
            }
        }
        public class contentWebClient : WebViewClient
        {
            private MainActivity mainactivity;

            public contentWebClient(MainActivity mainactivity)
            {
                this.mainactivity = mainactivity;
            }
            /// <summary>
            /// If the base call throws, the user is sent to the native home screen instead.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                try
                {
                    base.OnPageFinished(view, url);
                }
                catch { mainactivity.nativehome(); }
            }
            public override bool ShouldOverrideUrlLoading(WebView view, String url)
            {
                if (url.StartsWith("furioustruckpro://"))
                {
                    string query = url.Replace("furioustruckpro://games", "");
                    try
                    {
                        if (query != "" && query != "?")
                        {
                            if (query.StartsWith("?"))
                            {
                                query = query.Remove(0,1);
                            }
                            mainactivity.schemaurl = query;
                            mainactivity.showads = false;
                            mainactivity.schemalayout();
                        }
                        else
                        {
                            mainactivity.nativehome();
                        }
                    }
                    catch(Exception ex) {
                        Console.WriteLine("Exp9 : " + ex.Message);
                        mainactivity.nativehome();
                    }
                    // Returning true stops the WebView from trying to load the custom scheme
                    // itself.
                    return true;
                }
                else if (url.StartsWith("http"))
                {
                    view.LoadUrl(url);
                    return false;
                }
                else
                {
                    // Any scheme other than furioustruckpro: or http is opened by the system as a
                    // VIEW intent, with the home activity started first.
                    mainactivity.nativehome();
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    mainactivity.StartActivity(intent);
                    mainactivity.showads = false;
                    return true;
                }
            }
        }
        public void nativehome()
        {
            StartActivity(typeof(FHomeActivity));
        }
        public void schemalayout()
        {
            StartActivity(typeof(FschemaActivity));
        }
        // The back button is swallowed, so back cannot leave this screen.
        public override void OnBackPressed()
        {
        }
        // This is the Adjust callback. It saves only when the stored value is empty and the ID is
        // non-empty, so whichever source stores first is kept.
        public void OnGoogleAdIdRead(string googleAdId)
        {
            if (FTPprefrence.GetValue("GPSADDID") == "" && googleAdId != "")
            {
                FTPprefrence.SaveValue("GPSADDID", googleAdId);
            }
        }
        // This is an alert dialog, not a toast. Its OK button retries through checkinternet.
        public void toast()
        {
            AlertDialog.Builder build = new AlertDialog.Builder(this);
            var dialog = build.Create();
            dialog.SetMessage("Internet not available, Cross check your internet connectivity and try again");
            dialog.SetButton("OK", (c, ev) =>
            {
                checkinternet();
            });
            dialog.Show();
        }
        // Results are forwarded to Xamarin.Essentials so its pending permission requests can
        // complete.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        // Holds a reference to the activity but overrides no WebViewClient behaviour.
        public class schemaClient : WebViewClient
        {
            MainActivity maActivity;
            public schemaClient(MainActivity maActivity)
            {
                this.maActivity = maActivity;
            }
        }
    }
    /// <summary>
    /// Supplies the application package name, which OnCreate puts into the content URL.
    /// </summary>
    public class PackageNameDroid : IPackageName
    {
        public string PackageName => Android.App.Application.Context.PackageName;
    }
}
