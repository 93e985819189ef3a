// Stand-in for Android's Android.Views, Android.Widget and Android.Webkit (Mono.Android): the view
// tree that a layout inflates to, buttons and texts, toasts, and a web view that fetches http(s)
// pages over HTTP through the device's proxy and offers each redirect to its WebViewClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using DeviceStandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        internal ViewGroup Parent;

        public View FindViewById(int id) => Id == id ? this : (this as ViewGroup)?.Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();
        internal AndroidX.Fragment.App.Fragment Fragment;

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => Children.Count;

        public void AddView(View child)
        {
            child.Parent?.Children.Remove(child);
            child.Parent = this;
            Children.Add(child);
        }

        public void RemoveAllViews()
        {
            Children.ForEach(c => c.Parent = null);
            Children.Clear();
        }
    }
}

namespace Android.Widget
{
    public class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : Android.Views.ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public event EventHandler Click;

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        /// <summary>
        /// The context and duration are ignored in this stub, and the text is only recorded as an
        /// event.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Phone.Happen("toast: " + text);
    }
}

namespace Android.Webkit
{
    /// <summary>
    /// These settings are only stored; the stub never renders a page or runs its scripts.
    /// </summary>
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebView : Android.Views.View
    {
        WebViewClient client = new WebViewClient();
        int loads;

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        /// <summary>
        /// Fetches the page off the main thread; each redirect goes to ShouldOverrideUrlLoading on
        /// the main thread (true stops; false goes on unless a newer LoadUrl came), and
        /// OnPageFinished runs for the page that the load ends on.
        /// </summary>
        public void LoadUrl(string url)
        {
            int load = ++loads;
            Url = url;
            Phone.Track(async () =>
            {
                while (url.StartsWith("http") && !Phone.AirplaneMode)
                {
                    string location;
                    try
                    {
                        using var handler = new HttpClientHandler { AllowAutoRedirect = false, UseProxy = Phone.Proxy != null, Proxy = Phone.Proxy == null ? null : new WebProxy(Phone.Proxy) };
                        using var http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
                        using var response = await http.GetAsync(url);
                        // Only a 3xx Location header is read. The response body is dropped, so
                        // redirects made by scripts or meta tags never happen here.
                        location = (int)response.StatusCode / 100 == 3 ? response.Headers.Location?.OriginalString : null;
                    }
                    catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
                    {
                        break;
                    }
                    if (location == null) break;
                    url = location.Contains("://") ? location : new Uri(new Uri(url), location).ToString();
                    string offered = url;
                    if (Phone.OnMain(() => client.ShouldOverrideUrlLoading(this, offered) || load != loads)) return;
                    Url = url;
                }
                string finished = url;
                Phone.Post(() => { if (load == loads) client.OnPageFinished(this, finished); });
            });
        }
    }
}
