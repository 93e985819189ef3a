// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init puts
// the device's platform services into Device.PlatformServices (main-thread calls run on the
// device's main thread), and a page's support fragment holds the page for the device's screen.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using DeviceStandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly PlatformServices services = new PlatformServices();

        public static void Init(Context activity, Bundle bundle) => Device.PlatformServices = services;

        sealed class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Phone.IsMainThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// This is fixed at Light in this stub, whatever the device's setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);

            public Ticker CreateTicker() => throw new NotSupportedException("the device stand-in does not animate");

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));

            /// <summary>
            /// Named sizes, colors and native sizes are fixed values in this stub, not measured
            /// from the platform.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public Color GetNamedColor(string name) => Color.Default;

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

            /// <summary>
            /// The URI is only recorded as an event and is never opened.
            /// </summary>
            public void OpenUriAction(Uri uri) => Phone.Happen("external intent: android.intent.action.VIEW " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Phone.Post(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
            }

            /// <summary>
            /// This does nothing in this stub, so the app keeps running.
            /// </summary>
            public void QuitApplication() { }
        }

        /// <summary>Files under the app's private data folder (Forms keeps its image cache there).</summary>
        sealed class Store : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Phone.AppFolder, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Full(path)));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
    }

    public static class PageExtensions
    {
        public static AndroidX.Fragment.App.Fragment CreateSupportFragment(this ContentPage view, Context context) =>
            new FormsFragment { Page = view };
    }

    sealed class FormsFragment : AndroidX.Fragment.App.Fragment
    {
        internal Page Page;
    }
}
