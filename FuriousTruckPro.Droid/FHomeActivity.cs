/*
 * Native home menu that sends the user to other screens. Two buttons store "Games" or "Favourites"
 * under the "menu" preference and open GameActivity, which reads that value to choose its page. A
 * third button is titled with the sName query parameter of MainActivity's schemaurl, opens
 * FschemaActivity, and is shown only when that URL is non-empty. When ads are enabled, Unity Ads
 * is initialized and a bottom banner is loaded, and the banner listener places the loaded view
 * into the adsBanner container. The static instance lets the ads listener reload the banner on the
 * live activity.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Unity3d.Ads;
using Com.Unity3d.Services.Banners;


namespace FuriousTruckPro.Droid
{
    [Activity(Label = "FHomeActivity")]
    public class FHomeActivity : Activity
    {
        // Unity Ads Work;
        private readonly string _unityGameID = "YOUR_UNITY_GAME_ID";
        private readonly bool _isTestMode = true;
        private readonly string _placementId = "banner";
        /// <summary>
        /// Assigned in OnCreate; UnityAdsListener reaches the activity through it.
        /// </summary>
        internal static FHomeActivity instance { get; private set; }
        public bool showads = true;
        /// <summary>
        /// Read when the activity object is built, so MainActivity must have been created before
        /// this screen opens; otherwise OnCreate fails on main.showads.
        /// </summary>
        private MainActivity main = MainActivity.instance;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            instance = this;
            showads = main.showads;
            nativehome();
        }

        public override void OnBackPressed()
        {
            // Finishes this activity and every activity below it in the same task, so back leaves
            // the app rather than returning to an earlier screen.
            this.FinishAffinity();
        }

        public void Adsbanner()
        {
            if (showads == true)
            {
                // Any previous banner is destroyed before the new listener is set and the load is
                // requested, so each call starts from no banner.
                UnityBanners.Destroy();

                UnityBanners.BannerListener = new UnityBannerListener(this);
                Com.Unity3d.Services.Banners.UnityBanners.SetBannerPosition(Com.Unity3d.Services.Banners.View.BannerPosition.BottomCenter);

                UnityBanners.LoadBanner(this, _placementId);

            }
        }
        private class UnityAdsListener : Java.Lang.Object, IUnityAdsListener
        {

            public void OnUnityAdsError(UnityAds.UnityAdsError p0, string p1)
            {
            }

            public void OnUnityAdsFinish(string p0, UnityAds.FinishState p1)
            {
            }

            public void OnUnityAdsReady(string p0)
            {
                // Each ready notification from Unity Ads reloads the banner.
                FHomeActivity.instance.Adsbanner();
            }

            public void OnUnityAdsStart(string p0)
            {
            }
        }
        private class UnityBannerListener : Java.Lang.Object, IUnityBannerListener
        {
            private readonly FHomeActivity _activity;

            public UnityBannerListener(FHomeActivity activity)
            {
                _activity = activity;
            }

            public void OnUnityBannerClick(string placementId)
            {
            }

            public void OnUnityBannerError(string placementId)
            {
            }

            public void OnUnityBannerHide(string placementId)
            {
            }

            public void OnUnityBannerLoaded(string placementId, View view)
            {

                try
                {
                    // The container is emptied first so repeated loads do not stack banners. If
                    // showads was switched off, the container is hidden instead of showing the
                    // view. Any exception, such as a missing container, is swallowed.
                    if (((ViewGroup)_activity.FindViewById(Resource.Id.adsBanner)).ChildCount > 0)
                    {
                        ((ViewGroup)_activity.FindViewById(Resource.Id.adsBanner)).RemoveAllViews();
                    }
                    if (_activity.showads == true)
                    {
                        _activity.FindViewById(Resource.Id.adsBanner).Visibility = Android.Views.ViewStates.Visible;
                        ((ViewGroup)_activity.FindViewById(Resource.Id.adsBanner)).AddView(view);
                    }
                    else
                    {
                        _activity.FindViewById(Resource.Id.adsBanner).Visibility = Android.Views.ViewStates.Gone;
                    }

                }
                catch (Exception)
                {
                }


            }

            public void OnUnityBannerShow(string placementId)
            {
            }

            public void OnUnityBannerUnloaded(string placementId)
            {
            }
        }
        public void nativehome()
        {
            SetContentView(Resource.Layout.Fhome);

            Button btn = FindViewById<Button>(Resource.Id.button1);
            btn.Click += Btn_Click;
            Button btnfav = FindViewById<Button>(Resource.Id.button3);
            btnfav.Click += Btnfav_Click;

            var url = WebUtility.UrlDecode( main.schemaurl)   ;
            Android.Net.Uri uri =  Android.Net.Uri.Parse(url);
            string schema = uri.GetQueryParameter("sName");

            Button btnschema = FindViewById<Button>(Resource.Id.button2);
            btnschema.Click += Btnschema_Click;
            btnschema.Text = schema;

            if (showads == true)
            {
               // Initialization comes before the first banner load; the listener's ready callback
               // triggers further loads.
               UnityAds.Initialize(this, _unityGameID, new UnityAdsListener(), _isTestMode);
                Adsbanner();
            }
            // An empty or null schemaurl hides the schema button, even though its text was set
            // above.
            if (string.IsNullOrEmpty(main.schemaurl) == false)
            {

                btnschema.Visibility = Android.Views.ViewStates.Visible;

            }
            else
            {
               
                btnschema.Visibility = Android.Views.ViewStates.Gone;
            }

        }
        private void Btnvideo_Click(object sender, EventArgs e)
        {
            FTPprefrence.SaveValue("menu", "Videos");
            StartActivity(typeof(GameActivity));
        }
        private void Btnschema_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(FschemaActivity));
        }
        private void Btn_Click(object sender, EventArgs e)
        {
            FTPprefrence.SaveValue("menu", "Games");
            StartActivity(typeof(GameActivity));
        }
        private void Btnfav_Click(object sender, EventArgs e)
        {
            FTPprefrence.SaveValue("menu", "Favourites");
            StartActivity(typeof(GameActivity));
        }
    }
}
