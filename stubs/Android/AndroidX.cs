// Stand-in for the AndroidX and Material bindings (Xamarin.AndroidX.*, Xamarin.Google.Android.Material):
// fragment activities and their fragment transactions, the app-compat action bar and toolbar,
// and NotificationCompat, whose notifications the device records and can open.
using System;
using Android.App;
using Android.Content;
using DeviceStandIn;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
    }

    public class FragmentActivity : Activity
    {
        /// <summary>
        /// Each access creates a new manager, though every manager acts on the same activity.
        /// </summary>
        public FragmentManager SupportFragmentManager => new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;

        internal FragmentManager(Activity activity) { this.activity = activity; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    /// <summary>Replace puts the fragment into the container view of that id when committed.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly Activity activity;
        Action replace;

        internal FragmentTransaction(Activity activity) { this.activity = activity; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            // The tag is ignored. The fragment is set on the container rather than given views of
            // its own.
            replace = () => activity.FindViewById<Android.Views.ViewGroup>(containerViewId).Fragment = fragment;
            return this;
        }

        /// <summary>
        /// This is ignored in this stub, so a back press never reverses the replace.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        /// <summary>
        /// The replace runs at once instead of being scheduled, and 0 is returned instead of a
        /// back-stack id.
        /// </summary>
        public int Commit()
        {
            replace?.Invoke();
            return 0;
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        /// <summary>
        /// This has no effect in this stub.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        internal AndroidX.AppCompat.Widget.Toolbar Toolbar;

        public ActionBar SupportActionBar { get; } = new ActionBar();

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => Toolbar = toolbar;
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        internal void ClickNavigation() => NavigationClick?.Invoke(this, new NavigationClickEventArgs());

        public class NavigationClickEventArgs : EventArgs
        {
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : Android.Views.ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.Navigation
{
    public class NavigationView : global::Android.Widget.FrameLayout
    {
        public NavigationView(Context context) : base(context) { }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Notification Build() => notification;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        /// <summary>
        /// The id is ignored, so notifying again with the same id adds a second notification
        /// instead of replacing the first.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            Phone.Notifications.Add(notification);
            var extras = notification.ContentIntent?.Intent.Extras;
            Phone.Happen($"notification \"{notification.Title}\": {notification.Text} (icon {Phone.ResourceName("Drawable", notification.SmallIcon)}, channel {notification.ChannelId}" +
                (extras == null ? ")" : ", extras " + string.Join(" ", System.Linq.Enumerable.Select(extras.KeySet(), k => k + "=" + extras.GetString(k))) + ")"));
        }
    }
}
