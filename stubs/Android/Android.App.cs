// Stand-in for Android's Android.App (Mono.Android): activities on the device's back stack, the
// Application, the manifest attributes, dialogs and notifications that the device shows.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using DeviceStandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool AllowBackup { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }

    public class Activity : ContextThemeWrapper
    {
        Android.Views.View content;

        public Intent Intent { get; set; }

        internal Android.Views.View Content => content;

        /// <summary>
        /// The saved state is always null here, so OnCreate never sees state restored from an
        /// earlier instance as it can on Android.
        /// </summary>
        internal void Create() => OnCreate(null);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Phone.Finish(this);

        public void FinishAffinity()
        {
            // This finishes every activity on the device's stack, not only those that share this
            // activity's affinity.
            foreach (var activity in Phone.Stack.ToArray()) Phone.Finish(activity);
        }

        public void SetContentView(int layoutResID) => content = Phone.Inflate(this, layoutResID);

        public Android.Views.View FindViewById(int id) => content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : Android.Views.View => (T)FindViewById(id);

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }

    public class Service : ContextWrapper
    {
    }

    public class Application : ContextWrapper
    {
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        /// <summary>
        /// Both arguments are ignored in this stub.
        /// </summary>
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public static Context Context => Phone.Application;

        public virtual void OnCreate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);

        internal void Lifecycle(Action<IActivityLifecycleCallbacks> call) => callbacks.ForEach(call);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        internal string Message;
        internal readonly Dictionary<string, EventHandler<DialogClickEventArgs>> Buttons = new Dictionary<string, EventHandler<DialogClickEventArgs>>();

        public void SetMessage(string message) => Message = message;

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[text] = handler;

        public void Show()
        {
            Phone.Dialogs.Add(this);
            Phone.Happen($"dialog: {Message} [{string.Join("] [", Buttons.Keys)}]");
        }

        public class Builder
        {
            public Builder(Context context)
            {
            }

            public AlertDialog Create() => new AlertDialog();
        }
    }

    public enum NotificationImportance
    {
        Default = 3,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The importance is ignored in this stub, so every channel is created the same way.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            Phone.Happen($"notification channel {channel.Id} \"{channel.Name}\"");
        }
    }

    public class Notification : Java.Lang.Object
    {
        internal string ChannelId, Title, Text;
        internal int SmallIcon;
        internal bool AutoCancel;
        internal PendingIntent ContentIntent;
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
    }

    public class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent;

        /// <summary>
        /// The request code and flags are ignored in this stub, and the intent is only kept for
        /// opening the notification.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent { Intent = intent };
    }
}
