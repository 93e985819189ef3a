// Stand-in for Android's Android.Content, Android.OS, Android.Net, Android.Provider, Android.Util
// and Android.Runtime (Mono.Android): contexts, intents, bundles, shared preferences kept as one
// file per name in the app's private data folder, URIs and the device's settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using DeviceStandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public string PackageName => Phone.PackageName;

        /// <summary>
        /// The mode is ignored, and every read loads the JSON file again instead of using an
        /// in-memory copy as Android does.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) =>
            new SharedPreferences(Path.Combine(Phone.AppFolder, "shared_prefs", name + ".json"));

        /// <summary>
        /// Only the notification service exists in this stub, and any other name gives null,
        /// whereas Android returns a service for each name it defines.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) =>
            name == NotificationService ? new Android.App.NotificationManager() : null;

        public void StartActivity(Intent intent) => Phone.StartActivity(intent);

        public void StartActivity(Type type) => Phone.StartActivity(new Intent(this, type));
    }

    public class ContextWrapper : Context
    {
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 67108864,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        internal Type Component;
        internal string Chooser;
        internal Intent Target;

        public Intent(Context context, Type type) { Component = type; }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public Android.OS.Bundle Extras { get; private set; }
        internal ActivityFlags Flags;

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (Extras ??= new Android.OS.Bundle()).PutString(name, value);
            return this;
        }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER", null) { Chooser = title, Target = target };
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
    }

    sealed class SharedPreferences : ISharedPreferences
    {
        static readonly object fileLock = new object();
        readonly string file;

        public SharedPreferences(string file) { this.file = file; }

        Dictionary<string, string> Load() => File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public string GetString(string key, string defValue)
        {
            lock (fileLock) return Load().TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences preferences;
            readonly List<Action<Dictionary<string, string>>> changes = new List<Action<Dictionary<string, string>>>();

            public Editor(SharedPreferences preferences) { this.preferences = preferences; }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes.Add(values => values[key] = value);
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                changes.Add(values => values.Remove(key));
                return this;
            }

            public bool Commit()
            {
                lock (fileLock)
                {
                    var values = preferences.Load();
                    changes.ForEach(change => change(values));
                    Directory.CreateDirectory(Path.GetDirectoryName(preferences.file));
                    File.WriteAllText(preferences.file, JsonSerializer.Serialize(values));
                }
                // This stub always reports true; a failed write throws from File.WriteAllText
                // rather than making Commit return false as Android does.
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public ICollection<string> KeySet() => values.Keys;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        public void PutString(string key, string value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
        O = 26,
        R = 30,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The SDK level is fixed at R (30) in this stub, whatever the machine, so any check
            /// against O or R always takes the newer path.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    /// <summary>Runs RunInBackground on a worker thread, as AsyncTask's executor does.</summary>
    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        protected abstract TResult RunInBackground(params TParams[] @params);

        Task<TResult> run;

        /// <summary>
        /// A second Execute here starts another run and replaces the stored task, whereas Android
        /// throws IllegalStateException when a task is executed twice.
        /// </summary>
        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            run = Task.Run(() => RunInBackground(@params));
            Phone.Track(() => run);
            return this;
        }

        public Task<TResult> GetAsync() => run;
    }
}

namespace Android.Net
{
    /// <summary>A parsed URI string; GetQueryParameter decodes as Android's does ("+" is a space).</summary>
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => text.IndexOf(':') is int i && i > 0 && !text.Substring(0, i).Contains('/') ? text.Substring(0, i) : null;

        public string GetQueryParameter(string key)
        {
            int q = text.IndexOf('?');
            if (q < 0) return null;
            string query = text.Substring(q + 1).Split('#')[0];
            foreach (var pair in query.Split('&'))
            {
                var parts = pair.Split('=', 2);
                if (Decode(parts[0]) == key) return parts.Length > 1 ? Decode(parts[1]) : "";
            }
            return null;
        }

        static string Decode(string s) => System.Uri.UnescapeDataString(s.Replace('+', ' '));

        public override string ToString() => text;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// The resolver is ignored, and any name other than android_id gives null.
            /// </summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name) =>
                name == AndroidId ? Phone.AndroidId : null;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// This writes to standard error and always returns 0, whereas Android returns the number
        /// of bytes written to its log.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            Console.Error.WriteLine($"D/{tag}: {msg}");
            return 0;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.Util
{
    public class Locale
    {
        public static Locale Default => new Locale();

        /// <summary>The device's language: the machine's, English where the machine sets none.</summary>
        public string Language =>
            System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName is var l && l != "iv" ? l : "en";
    }
}
