// Stand-in for Unity Ads (Com.Unity3d.Ads, Com.Unity3d.Services.Banners): in test mode its
// placements are ready once it is initialised; a banner is a plain view handed to the banner
// listener, and each ad shown is recorded on the device's screen.
using Android.App;
using Android.Content;
using DeviceStandIn;

namespace Com.Unity3d.Ads
{
    /// <summary>
    /// Fakes Unity Ads: initialising in test mode posts one ready call for "rewardedVideo"; ads are
    /// only recorded, and a banner is a plain text view.
    /// </summary>
    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsStart(string placementId);
        void OnUnityAdsFinish(string placementId, UnityAds.FinishState result);
        void OnUnityAdsError(UnityAds.UnityAdsError error, string message);
    }

    public static class UnityAds
    {
        static bool ready;

        public enum FinishState { Error, Skipped, Completed }

        public enum UnityAdsError { NotInitialized, InitializedFailed, InvalidArgument }

        public static void Initialize(Context context, string gameId, IUnityAdsListener listener, bool testMode)
        {
            ready = testMode;
            if (ready) Phone.Post(() => listener.OnUnityAdsReady("rewardedVideo"));
        }

        public static bool InvokeIsReady(string placementId) => ready;

        /// <summary>
        /// Show only records the ad; unlike Unity Ads, it never calls the listener's start or
        /// finish methods.
        /// </summary>
        public static void Show(Activity activity, string placementId) => Phone.Happen("ad shown: " + placementId);
    }
}

namespace Com.Unity3d.Services.Banners
{
    public interface IUnityBannerListener
    {
        void OnUnityBannerLoaded(string placementId, Android.Views.View view);
        void OnUnityBannerUnloaded(string placementId);
        void OnUnityBannerShow(string placementId);
        void OnUnityBannerClick(string placementId);
        void OnUnityBannerHide(string placementId);
        void OnUnityBannerError(string message);
    }

    public static class UnityBanners
    {
        static Android.Views.View banner;

        public static IUnityBannerListener BannerListener { get; set; }

        public static void SetBannerPosition(View.BannerPosition position) { }

        /// <summary>Takes the banner off the screen and forgets the listener.</summary>
        public static void Destroy()
        {
            banner?.Parent?.Children.Remove(banner);
            banner = null;
            BannerListener = null;
        }

        public static void LoadBanner(Activity activity, string placementId)
        {
            var listener = BannerListener;
            banner = new Android.Widget.TextView(activity) { Text = "banner ad: " + placementId };
            var view = banner;
            Phone.Post(() => listener?.OnUnityBannerLoaded(placementId, view));
        }
    }
}

namespace Com.Unity3d.Services.Banners.View
{
    public enum BannerPosition { BottomCenter }
}
