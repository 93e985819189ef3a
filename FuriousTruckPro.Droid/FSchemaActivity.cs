/*
 * Shows the page at MainActivity's decoded schemaurl in a WebView, with the toolbar title set to
 * that URL's sName query parameter. Because it is declared with NoHistory, it is not kept on the
 * back stack. Both the back key and the toolbar's up arrow start FHomeActivity instead of
 * returning to whatever was below.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;

namespace FuriousTruckPro.Droid
{
    [Activity(Label = "FschemaActivity", NoHistory = true)]
    public class FschemaActivity : AppCompatActivity
    {
        private MainActivity main = MainActivity.instance;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // This is the same decoding FHomeActivity uses, so the title here matches that
            // screen's button text, and the decoded string is also the URL loaded below.
            var url = WebUtility.UrlDecode(main.schemaurl);
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            string schema = uri.GetQueryParameter("sName");

            SetContentView(Resource.Layout.Fvideoshow);

            AndroidX.AppCompat.Widget.Toolbar _toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(_toolbar);
            TextView textview = _toolbar.FindViewById<TextView>(Resource.Id.txttitle);
            textview.Text = schema;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _toolbar.NavigationClick += Toolbar_NavigationClick;

            var webView = FindViewById<WebView>(Resource.Id.webView);
            // JavaScript and DOM storage are enabled for the page, while all three file-URL access
            // settings are turned off.
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.AllowFileAccessFromFileURLs = false;
            webView.Settings.AllowFileAccess = false;
            webView.Settings.AllowUniversalAccessFromFileURLs = false;


            // Setting a WebViewClient makes links load inside this WebView rather than being
            // handed to another app; its OnPageFinished only calls the base.
            webView.SetWebViewClient(new schemaWebClient(this));

            webView.LoadUrl(url);
        }

        private void Toolbar_NavigationClick(object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs e)
        {
            StartActivity(typeof(FHomeActivity));
        }
        public override void OnBackPressed()
        {
            StartActivity(typeof(FHomeActivity));
        }
        public class schemaWebClient : WebViewClient
        {
            private readonly FschemaActivity mainactivity;
      
            public schemaWebClient(FschemaActivity mainactivity)
            {
                this.mainactivity = mainactivity;

            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
              

            }
        }
       
    }
}
