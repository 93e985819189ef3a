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
    [Activity(Label = "Furious Truck Pro", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme",
        MainLauncher = false, NoHistory = true, ConfigurationChanges =
        ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "furioustruckpro")]
    public class MainActivity : FormsAppCompatActivity, IOnDeviceIdsRead
    {
        DrawerLayout drawer;
        NavigationView navigationView;
        WebView W4DXWebViewM;
        internal static MainActivity instance { get; private set; }
        string vplpackagename;
        AndroidX.AppCompat.Widget.Toolbar toolbar;
        MainActivity main = instance;
        public bool showads=true;
        string W4DXscheurl = "";
        public string schemaurl = "";
        public string vplAdid = "";
        GetmaniaTask vplGetAdsIdTask;
        string name = "";
        string titlename = "";
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            instance= this;
            Intent intent = Intent;
            var data = intent.Data;
            Adjust.AppWillOpenUrl(data, this);
            Adjust.GetGoogleAdId(this, this);
            PackageNameDroid pv = new PackageNameDroid();
            vplpackagename = pv.PackageName;
            try
            {
                if (data != null && data.ToString() != "")
                {
                    FTPprefrence.SaveValue("referringLink", WebUtility.UrlEncode(data.ToString()));
                }
            }
            catch (Exception )
            {
            }
            vplAdid = FTPprefrence.GetValue("GPSADDID");
            if (vplAdid == "" || vplAdid == null)
            {
                vplGetAdsIdTask = new GetmaniaTask(this);
                vplGetAdsIdTask.Execute();
            }
            var current = Xamarin.Essentials.Connectivity.NetworkAccess;
            if (current == NetworkAccess.Internet)
            {
                gotovplLink();
            }
            else
            {
               toast();
            }
        }
        public void checkinternet()
        {
            var current = Xamarin.Essentials.Connectivity.NetworkAccess;
            if (current == NetworkAccess.Internet)
            {
                gotovplLink();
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
        public async void gotovplLink()
        {
            if (vplGetAdsIdTask != null) await vplGetAdsIdTask.GetAsync();
            vplAdid = FTPprefrence.GetValue("GPSADDID");
            string factualcontent = "";
            string vpladjustid = await getvpladdid();
            string lang = Locale.Default.Language.ToString();
            factualcontent += "http://content.example/?packageName=" + vplpackagename + "&lang=" + lang;
            factualcontent += "&deviceId=" + Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId);
            factualcontent += "&isPremium=false&referringLink="+ FTPprefrence.GetValue("referringLink") + "&gpsAdid=" + vplAdid+ "&adjustId=" + vpladjustid;
            factualcontent += "&fScheme=furioustruckpro%3A%2F%2Fgames%3F";
            FTPprefrence.SaveValue("Content", factualcontent);
            vplopenwebview();
        }
        public void vplopenwebview()
        {
            SetContentView(Resource.Layout.game_v2_maniaweb);
            WebView webView = FindViewById<WebView>(Resource.Id.maniawebinnerwebview);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.AllowFileAccessFromFileURLs = false;
            webView.Settings.AllowFileAccess = false;
            webView.Settings.AllowUniversalAccessFromFileURLs = false;
            webView.SetWebViewClient(new maniaWebClient(this));
            webView.LoadUrl(FTPprefrence.GetValue("Content"));
        }
        public async Task<string> getvpladdid()
        {
            try
            {
                string vpladjustId = "";
                vpladjustId = Adjust.Adid;
                int i = 0;
                while (vpladjustId == null || vpladjustId == "")
                {
                    await Task.Delay(1000);
                    vpladjustId = Adjust.Adid;
                    if (i == 5)
                    {
                        break;
                    }
                    i++;
                }
                return vpladjustId;
            }
            catch (Exception )
            {
                return "";
            }
        }
        public class GetmaniaTask : Android.OS.AsyncTask<string, Java.Lang.Object, string>
        {
            private MainActivity mamainactivity;
            public GetmaniaTask(MainActivity maniamainactivity)
            {
                this.mamainactivity = maniamainactivity;
            }
            protected override string RunInBackground(params string[] @params)
            {
                try
                {
                    var info = Google.Ads.Identifier.AdvertisingIdClient.GetAdvertisingIdInfo(mamainactivity);
                    var vplinfo = info.Id;
                    mamainactivity.vplAdid = vplinfo.ToString();
                    FTPprefrence.SaveValue("GPSADDID", vplinfo.ToString());
                    return vplinfo.ToString();
                }
                catch
                {
                    return "Error";
                }
            }
        }
        public class maniaWebClient : WebViewClient
        {
            private MainActivity mainactivity;

            public maniaWebClient(MainActivity mainactivity)
            {
                this.mainactivity = mainactivity;
            }
            public override void OnPageFinished(WebView view, string url)
            {
                try
                {
                    base.OnPageFinished(view, url);
                }
                catch { mainactivity.nativevpl(); }
            }
            public override bool ShouldOverrideUrlLoading(WebView view, String url)
            {
                if (url.StartsWith("furioustruckpro://"))
                {
                    string url1 = url.Replace("furioustruckpro://games", "");
                    try
                    {
                        if (url1 != "" && url1 != "?")
                        {
                            if (url1.StartsWith("?"))
                            {
                                url1 = url1.Remove(0,1);
                            }
                            mainactivity.schemaurl = url1;
                            mainactivity.showads = false;
                            mainactivity.vplSchemalayout();
                        }
                        else
                        {
                            mainactivity.nativevpl();
                        }
                    }
                    catch(Exception ex) {
                        Console.WriteLine("Exp9 : " + ex.Message);
                        mainactivity.nativevpl();
                    }
                    return true;
                }
                else if (url.StartsWith("http"))
                {
                    view.LoadUrl(url);
                    return false;
                }
                else
                {
                    mainactivity.nativevpl();
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    mainactivity.StartActivity(intent);
                    mainactivity.showads = false;
                    return true;
                }
            }
        }
        public void nativevpl()
        {
            StartActivity(typeof(FHomeActivity));
        }
        public void vplSchemalayout()
        {
            StartActivity(typeof(FschemaActivity));
        }
        public override void OnBackPressed()
        {
        }
        public void OnGoogleAdIdRead(string googleAdId)
        {
            if (FTPprefrence.GetValue("GPSADDID") == "" && googleAdId != "")
            {
                FTPprefrence.SaveValue("GPSADDID", googleAdId);
            }
        }
        public void toast()
        {
            var current = Xamarin.Essentials.Connectivity.NetworkAccess;
            AlertDialog.Builder build = new AlertDialog.Builder(this);
            var dialog = build.Create();
            dialog.SetMessage("Internet not available, Cross check your internet connectivity and try again");
            dialog.SetButton("OK", (c, ev) =>
            {
                checkinternet();
            });
            dialog.Show();
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        public class macchemaClient : WebViewClient
        {
            MainActivity maActivity;
            public macchemaClient(MainActivity maActivity)
            {
                this.maActivity = maActivity;
            }
        }
    }
    public class PackageNameDroid : IPackageName
    {
        public string PackageName => Android.App.Application.Context.PackageName;
    }
}
