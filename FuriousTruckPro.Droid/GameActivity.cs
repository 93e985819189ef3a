/*
 * Hosts a Xamarin.Forms page inside a native layout as an AndroidX fragment. It shows FavPage with
 * its view model when the "menu" preference written by FHomeActivity is "Favourites", and MainPage
 * otherwise. Ads follow MainActivity's showads flag; when it is on, Unity Ads is initialized and a
 * bottom banner is loaded into the adsBanner container. Back may play a rewarded video before
 * returning to FHomeActivity. View passes a URL and title to PlayActivity through preferences.
 */
using System;
using Android.App;
using Android.OS;
using AndroidX.Fragment;
using AndroidX.AppCompat;
using AndroidX.Fragment.App;
using FuriousTruckPro.Views;
using FuriousTruckPro.ViewModels;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Xamarin.Forms;
using System.Net.Http;
using Android.Webkit;
using Java.Lang;
using Android.Widget;
using Com.Unity3d.Ads;
using Com.Unity3d.Services.Banners;

namespace FuriousTruckPro.Droid
{
    [Activity(Label = "GameActivity")]
    public class GameActivity : FormsAppCompatActivity
    {
        private readonly string _unityGameID = "YOUR_UNITY_GAME_ID";
        /// <summary>
        /// Assigned in OnCreate so code outside the activity can reach the current instance.
        /// </summary>
        internal static GameActivity instance { get; private set; }
        private readonly bool _isTestMode = true;
        private readonly string _placementId = "banner";
        public bool showads = true;
        /// <summary>
        /// Captured at construction, so MainActivity must already exist.
        /// </summary>
        private MainActivity main = MainActivity.instance;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            instance = this;
            showads = main.showads;
            FTPnative();
        }

        public void FTPnative()
        {
            SetContentView(Resource.Layout.order_details);
            // Any other value, including "Games" or "Videos", shows MainPage.
            ContentPage page = FTPprefrence.GetValue("menu") == "Favourites" ? new FavPage { BindingContext = new FavPageViewModel() } : new MainPage();
            var fragment = page.CreateSupportFragment(this);
            var transaction = SupportFragmentManager.BeginTransaction();

            // The fragment replaces whatever is in the frame container under the tag "main" and is
            // pushed onto the fragment back stack.
            transaction.Replace(Resource.Id.frame, fragment, "main");
            transaction.AddToBackStack(null);
            transaction.Commit();



            if (showads == true)
            {
                // Unlike in FHomeActivity, this listener's callbacks are empty, so a ready ad does
                // not trigger another banner load.
                UnityAds.Initialize(this, _unityGameID, new UnityAdsListener(), _isTestMode);


                Adsbanner();
            }


        }

        public override void OnBackPressed()
        {
            MainActivity app = MainActivity.instance;
            // The rewarded video is tried only when schemaurl is exactly the empty string and the
            // "rewardedVideo" placement is ready. It is shown on MainActivity, and any exception
            // from Show is ignored.
            if (app.schemaurl == "")
            {
                if (UnityAds.InvokeIsReady("rewardedVideo") == true)
                {
                    try
                    {
                        UnityAds.Show(app, "rewardedVideo");
                    }
                    catch (System.Exception ex)
                    {
                    }
                }
            }
            // This activity always finishes and FHomeActivity starts, whether or not an ad played.
            // base.OnBackPressed is not called, so the fragment back stack is never popped here.
            this.Finish();
              StartActivity(typeof(FHomeActivity));
        }

        public void View(string url, string title)
        {
            // The URL and title go through preferences under "Content" and "Title" rather than as
            // intent extras.
            FTPprefrence.SaveValue("Content", url);
            FTPprefrence.SaveValue("Title", title);
            Intent intent = new Intent(this, typeof(PlayActivity));
            this.StartActivity(intent);

        }
        public void Showtost(string message)
        {
            // The application context is used so the toast does not depend on this activity.
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }
        public void Adsbanner()
        {
            if (showads == true)
            {
                UnityBanners.Destroy();
                UnityBanners.BannerListener = new UnityBannerListener(this);
                Com.Unity3d.Services.Banners.UnityBanners.SetBannerPosition(Com.Unity3d.Services.Banners.View.BannerPosition.BottomCenter);
                ((Android.Views.ViewGroup)FindViewById(Resource.Id.adsBanner)).RemoveAllViews();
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
            }

            public void OnUnityAdsStart(string p0)
            {
            }
        }
        private class UnityBannerListener : Java.Lang.Object, IUnityBannerListener
        {
            private readonly GameActivity _activity;

            public UnityBannerListener(GameActivity activity)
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

            public void OnUnityBannerLoaded(string placementId, Android.Views.View view)
            {
                try
                {
                    // When showads is off, a loaded banner is simply dropped; unlike in
                    // FHomeActivity, the container is not hidden.
                    if (_activity.showads == true)
                    {
                        
                        if (((Android.Views.ViewGroup)_activity.FindViewById(Resource.Id.adsBanner)).ChildCount > 0)
                        {
                            ((Android.Views.ViewGroup)_activity.FindViewById(Resource.Id.adsBanner)).RemoveAllViews();
                        }
                        _activity.FindViewById(Resource.Id.adsBanner).Visibility = Android.Views.ViewStates.Visible;
                        ((Android.Views.ViewGroup)_activity.FindViewById(Resource.Id.adsBanner)).AddView(view);
                    }
                }
                catch (System.Exception ex)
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

    }
}
