// The device stand-in: what Android itself does for the app on a phone. It keeps one main thread
// with a message queue (the looper), the back stack of activities, the app's private data folder,
// the network setting, and a record of what the app showed (toasts, dialogs, notifications, ads,
// intents that leave the app). stubs/Device drives it with typed commands and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace DeviceStandIn
{
    public static class Phone
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static Looper main;

        internal static Assembly App;
        internal static string PackageName;
        internal static string AppFolder;
        internal static Application Application;
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<string> Happened = new List<string>();
        internal static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        internal static readonly List<Notification> Notifications = new List<Notification>();

        public static string AndroidId { get; private set; }
        public static string AdvertisingId { get; private set; }
        public static string Proxy { get; set; }

        public static bool AirplaneMode
        {
            get => AppContext.TryGetSwitch("Device.AirplaneMode", out bool on) && on;
            set => AppContext.SetSwitch("Device.AirplaneMode", value);
        }

        internal static Activity Top => Stack.LastOrDefault();

        /// <summary>
        /// Installs the app: its private data folder under dataFolder (where LocalApplicationData
        /// points from now on), the device's own ids, and the main thread.
        /// </summary>
        public static void Boot(string dataFolder, Assembly app)
        {
            App = app;
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));
            PackageName = (string)manifest.Root.Attribute("package");
            AppFolder = Path.Combine(Path.GetFullPath(dataFolder), PackageName);
            Directory.CreateDirectory(AppFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", AppFolder);
            string ids = Path.Combine(dataFolder, "device-ids");
            if (!File.Exists(ids))
                File.WriteAllLines(ids, new[] { Guid.NewGuid().ToString("N").Substring(0, 16), Guid.NewGuid().ToString() });
            var lines = File.ReadAllLines(ids);
            AndroidId = lines[0];
            AdvertisingId = lines[1];
            main = new Looper();
        }

        /// <summary>Starts the app as its launcher icon does: the Application once, then the launcher activity.</summary>
        public static void Launch() => Open(null);

        /// <summary>Starts the activity whose intent filter names the URI's scheme, as a tapped link does.</summary>
        public static void Open(string uri)
        {
            Post(() =>
            {
                if (Application == null)
                {
                    var type = App.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                    Application = (Application)Activator.CreateInstance(type, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
                    Application.OnCreate();
                }
                Intent intent = uri == null
                    ? new Intent(Application, App.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true))
                    : new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
                StartActivity(intent);
            });
        }

        internal static void Happen(string what)
        {
            lock (Happened) Happened.Add(what);
        }

        /// <summary>An exception that the app lets out: on a phone the app would stop; here it is shown.</summary>
        static void Crash(Exception e)
        {
            Console.Error.WriteLine(e);
            Happen("crash: " + e.GetBaseException().Message);
        }

        internal static void Post(Action action) => main.Post(_ => action(), null);

        /// <summary>Runs on the main thread and waits for it, as a handler posted from a worker thread.</summary>
        public static T OnMain<T>(Func<T> func)
        {
            T result = default;
            main.Send(_ => result = func(), null);
            return result;
        }

        /// <summary>Counts work that runs off the main thread, so the device is idle only when it is done.</summary>
        internal static void Track(Func<Task> work)
        {
            main.OperationStarted();
            Task.Run(async () =>
            {
                try { await work(); }
                catch (Exception e) { Crash(e); }
                finally { main.OperationCompleted(); }
            });
        }

        public static void WaitIdle()
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            int quiet = 0;
            while (quiet < 3 && DateTime.UtcNow < until)
            {
                Thread.Sleep(15);
                quiet = main.Idle ? quiet + 1 : 0;
            }
        }

        internal static bool IsMainThread => Thread.CurrentThread == main.Thread;

        /// <summary>
        /// An intent for one of the app's activities starts it after the current call returns; a VIEW
        /// intent goes to the activity whose intent filter names its scheme, else out of the app.
        /// </summary>
        internal static void StartActivity(Intent intent)
        {
            Type type = intent.Component ?? (intent.Action == Intent.ActionView && intent.Data != null
                ? App.GetTypes().FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.DataScheme == intent.Data.Scheme))
                : null);
            if (type == null)
            {
                Happen(intent.Chooser != null
                    ? $"chooser \"{intent.Chooser}\": {intent.Target.Action} {intent.Target.Data}"
                    : $"external intent: {intent.Action} {intent.Data}");
                return;
            }
            Post(() =>
            {
                var below = Top;
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                if (below != null) Application?.Lifecycle(c => c.OnActivityPaused(below));
                Stack.Add(activity);
                activity.Create();
                Application?.Lifecycle(c => c.OnActivityCreated(activity, null));
                Application?.Lifecycle(c => c.OnActivityResumed(activity));
                if (below != null && below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    Finish(below);
            });
        }

        internal static void Finish(Activity activity)
        {
            bool wasTop = activity == Top;
            if (!Stack.Remove(activity)) return;
            if (wasTop) Application?.Lifecycle(c => c.OnActivityPaused(activity));
            Application?.Lifecycle(c => c.OnActivityDestroyed(activity));
            if (wasTop && Top != null)
                Application?.Lifecycle(c => c.OnActivityResumed(Top));
        }

        /// <summary>Looks up a field of the app's Resource class by its value, as aapt's R does.</summary>
        internal static string ResourceName(string kind, int value) =>
            App.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource")
                .GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == value)?.Name;

        internal static int ResourceId(string kind, string name) =>
            (int)App.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource")
                .GetField(name).GetRawConstantValue();

        /// <summary>Makes the views of Resources/layout/&lt;name&gt;.xml, as LayoutInflater does.</summary>
        internal static Android.Views.View Inflate(Context context, int layout)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "layout", ResourceName("Layout", layout) + ".xml");
            return Inflate(context, XDocument.Load(file).Root);
        }

        static Android.Views.View Inflate(Context context, XElement element)
        {
            string name = element.Name.LocalName.Split('.').Last();
            Type type = typeof(Android.Views.View).Assembly.GetTypes()
                .First(t => t.Name == name && typeof(Android.Views.View).IsAssignableFrom(t));
            var view = (Android.Views.View)Activator.CreateInstance(type, context);
            string id = (string)element.Attribute(AndroidNs + "id");
            if (id != null) view.Id = ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            if (view is Android.Widget.TextView text) text.Text = (string)element.Attribute(AndroidNs + "text");
            if ((string)element.Attribute(AndroidNs + "visibility") == "gone") view.Visibility = Android.Views.ViewStates.Gone;
            foreach (var child in element.Elements())
                ((Android.Views.ViewGroup)view).AddView(Inflate(context, child));
            return view;
        }

        sealed class Looper : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            int busy;
            public readonly Thread Thread;

            public Looper()
            {
                Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                Thread.Start();
            }

            public bool Idle => Volatile.Read(ref busy) == 0;

            void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    try { callback(state); }
                    catch (Exception e) { Crash(e); }
                    finally { Interlocked.Decrement(ref busy); }
                }
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref busy);
                queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == Thread) { d(state); return; }
                var done = new ManualResetEventSlim();
                ExceptionDispatchInfo error = null;
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                }, null);
                done.Wait();
                error?.Throw();
            }

            public override void OperationStarted() => Interlocked.Increment(ref busy);

            public override void OperationCompleted() => Interlocked.Decrement(ref busy);

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
