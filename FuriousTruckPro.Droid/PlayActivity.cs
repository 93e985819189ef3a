/*
 * Shows a Xamarin.Forms PlayPage inside an AppCompat activity, taking its URL and title from the
 * "Content" and "Title" preferences saved before it starts. OnCreate builds the layout and toolbar
 * and puts the page fragment in frameContent. When MainActivity.showads is set, it also starts a
 * Unity banner load whose view arrives later through UnityBannerListener. Leaving through back or
 * the toolbar's up icon may first show a rewarded video on MainActivity, then finishes the
 * activity. MainActivity.instance must already exist when this activity is created.
 */
using System;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Com.Unity3d.Ads;
using Com.Unity3d.Services.Banners.View;
using Com.Unity3d.Services.Banners;
using Java.Lang;

namespace FuriousTruckPro.Droid
{
    [Activity(Label = "PlayActivity")]
    public class PlayActivity : AppCompatActivity
    {
        /// <summary>
        /// Read once at construction; if it were null, OnCreate would throw at its first use of
        /// main.
        /// </summary>
        private MainActivity main = MainActivity.instance;
        public bool showads = true;
        AndroidX.AppCompat.Widget.Toolbar toolbar;
        

        protected override void OnCreate(Bundle savedInstanceState)
        {
        
        
            base.OnCreate(savedInstanceState);
            // Only this copy is stored here; the banner check and the back handlers read
            // main.showads directly.
            showads = main.showads;
            // Missing keys come back as empty strings rather than null.
            string url = FTPprefrence.GetValue("Content");
            string title = FTPprefrence.GetValue("Title");
            SetContentView(Resource.Layout.PlayActivity);
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.mytoolbar);
            SetSupportActionBar(toolbar);
            TextView txtToolbar = (TextView)toolbar.FindViewById(Resource.Id.toolbar_title);
            txtToolbar.Text = title;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += Toolbar_NavigationClick;
            //修正finish時會下縮
            toolbar.Visibility = ViewStates.Gone;
            // The Forms page becomes an AndroidX fragment hosted by this activity and is placed in
            // frameContent under the tag "main".
            var fragment = new Views.PlayPage(url).CreateSupportFragment(this);
            AndroidX.Fragment.App.FragmentTransaction fragmentTx = this.SupportFragmentManager.BeginTransaction();
            fragmentTx.Replace(Resource.Id.frameContent, fragment, "main");
            fragmentTx.AddToBackStack(null);
            fragmentTx.Commit();
            if (main.showads) { Adsbanner(); }

        }
        private class UnityBannerListener : Java.Lang.Object, IUnityBannerListener
        {
            private readonly PlayActivity _activity;

            public UnityBannerListener(PlayActivity activity)
            {
                _activity = activity;
            }

            public void OnUnityBannerClick(string placementId) { }

            public void OnUnityBannerError(string placementId) { }

            public void OnUnityBannerHide(string placementId) { }

            /// <summary>
            /// Runs after LoadBanner succeeds. Any old child is removed first so the container
            /// holds only the newest banner. Errors, such as a missing container, are swallowed.
            /// </summary>
            public void OnUnityBannerLoaded(string placementId, Android.Views.View view)
            {
                
                try
                {
                    if (_activity.FindViewById<ViewGroup>(Resource.Id.containerUnityBanner).ChildCount > 0) { _activity.FindViewById<ViewGroup>(Resource.Id.containerUnityBanner).RemoveAllViews(); }
                    _activity.FindViewById<Android.Views.View>(Resource.Id.containerUnityBanner).Visibility = ViewStates.Visible;
                    _activity.FindViewById<ViewGroup>(Resource.Id.containerUnityBanner).AddView(view);
                }
                catch (System.Exception) { }
            }

            public void OnUnityBannerShow(string placementId) { }

            public void OnUnityBannerUnloaded(string placementId) { }
        }

        public void Adsbanner()
        {
            // Any earlier banner is destroyed and the container emptied before a new load, so
            // repeated calls don't stack banners.
            UnityBanners.Destroy();
            UnityBanners.BannerListener = new UnityBannerListener(this);
            UnityBanners.SetBannerPosition(BannerPosition.BottomCenter);
            this.FindViewById<ViewGroup>(Resource.Id.containerUnityBanner).RemoveAllViews();
            UnityBanners.LoadBanner(this, "banner");
        }
        //設定Toolbar左上方的Icon可以退回上一頁
        private void Toolbar_NavigationClick(object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs e)
        {
            //關閉時播影片
            if (main.showads && UnityAds.InvokeIsReady("rewardedVideo")) { try { UnityAds.Show(main, "rewardedVideo"); } catch (System.Exception) { } }
            Finish();
            base.OnBackPressed();
        }

        public override void OnBackPressed()
        {
            // The video is shown with MainActivity as its host. This activity then finishes
            // whether or not an ad played.
            if (main.showads && UnityAds.InvokeIsReady("rewardedVideo")) { try { UnityAds.Show(main, "rewardedVideo"); } catch (System.Exception) { } }
            Finish();
            base.OnBackPressed();
        }


    }
}
