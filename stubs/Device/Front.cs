// The phone's front for the device stand-in: starts the app, runs a typed command on the device's
// main thread, waits until the app is idle and prints the screen: the top activity's views, the
// Forms page in a container, then what happened since the last command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DeviceStandIn
{
    /// <summary>
    /// Drives the installed app from typed commands. Start clears the activity stack, the open
    /// dialogs and the record of events, then launches the app. Run hands the command to Command,
    /// which runs most commands on the device's main thread and waits for them. It then waits for
    /// idle and returns Screen. A failing command returns "cannot ..." with the base exception's
    /// message and skips both. Screen prints the top activity's views, Forms pages found in
    /// FormsFragment containers, the Adjust state, open dialogs and each recorded event. It then
    /// clears that record, so each screen shows only what happened since the previous one.
    /// </summary>
    public static class Front
    {
        /// <summary>Installs the app on the device once, with its data under dataFolder.</summary>
        public static void Boot(string dataFolder)
        {
            if (Phone.App == null) Phone.Boot(dataFolder, Assembly.Load("FuriousTruckPro.Droid"));
        }

        /// <summary>Closes what is open and launches the app, as its launcher icon does.</summary>
        public static string Start(string dataFolder, string proxy)
        {
            Boot(dataFolder);
            Phone.Proxy = proxy;
            OnMain(() =>
            {
                Phone.Stack.ToList().ForEach(Phone.Finish);
                Phone.Dialogs.Clear();
                lock (Phone.Happened) Phone.Happened.Clear();
            });
            Phone.Launch();
            Phone.WaitIdle();
            return Screen();
        }

        public static string Run(string command)
        {
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? command.Substring(command.IndexOf(' ') + 1).Trim() : null;
            try
            {
                Command(command, words, arg);
            }
            catch (Exception e)
            {
                return $"cannot {command}: {e.GetBaseException().Message}";
            }
            Phone.WaitIdle();
            return Screen();
        }

        static void Command(string command, string[] words, string arg)
        {
            switch (words[0])
            {
                case "tap" when words.Length == 3: OnMain(() => TapImage(words[1], words[2])); break;
                case "fav": OnMain(() => ListItem(words[1], words[2]).OfType<ImageButton>().First().SendClicked()); break;
                case "tap": OnMain(() => Tap(arg)); break;
                case "up": OnMain(() => ((AndroidX.AppCompat.App.AppCompatActivity)Phone.Top).Toolbar.ClickNavigation()); break;
                case "back": OnMain(() => Phone.Top.OnBackPressed()); break;
                case "network": Phone.AirplaneMode = arg == "off"; break;
                case "open": Phone.Open(arg); break;
                case "token": OnMain(() => Messaging().OnNewToken(arg)); break;
                case "push": OnMain(() => Messaging().OnMessageReceived(Message(arg))); break;
                case "notification": OnMain(() => Open(Phone.Notifications.Last())); break;
                default: throw new ArgumentException("no such command");
            }
        }

        static void OnMain(Action action) => Phone.OnMain<object>(() => { action(); return null; });

        /// <summary>Opens a notification: its intent starts, and an auto-cancel one goes away.</summary>
        static void Open(Notification notification)
        {
            if (notification.AutoCancel) Phone.Notifications.Remove(notification);
            Phone.StartActivity(notification.ContentIntent.Intent);
        }

        /// <summary>Taps the image of item n of a Forms list: its tap gesture's command.</summary>
        static void TapImage(string list, string n)
        {
            var tap = ListItem(list, n).OfType<Xamarin.Forms.Image>().SelectMany(i => i.GestureRecognizers.OfType<TapGestureRecognizer>()).First();
            tap.Command.Execute(tap.CommandParameter);
        }

        /// <summary>A dialog's button by its text, else the top activity's view by its id.</summary>
        static void Tap(string name)
        {
            var dialog = Phone.Dialogs.LastOrDefault(d => d.Buttons.ContainsKey(name));
            if (dialog != null)
            {
                Phone.Dialogs.Remove(dialog);
                dialog.Buttons[name](dialog, new Android.Content.DialogClickEventArgs(-1));
                return;
            }
            ((Android.Widget.Button)Phone.Top.FindViewById(Phone.ResourceId("Id", name))).PerformClick();
        }

        /// <summary>The elements of item n (from 1) of the Forms list of that x:Name, bound to the item.</summary>
        static IEnumerable<Element> ListItem(string list, string n)
        {
            var collection = Pages().Select(p => p.FindByName<CollectionView>(list)).First(c => c != null);
            var item = collection.ItemsSource.Cast<object>().ElementAt(int.Parse(n) - 1);
            var content = (Element)collection.ItemTemplate.CreateContent();
            ((BindableObject)content).BindingContext = item;
            return Descendants(content);
        }

        static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        static IEnumerable<Page> Pages() =>
            Phone.Top == null ? Enumerable.Empty<Page>() : Views(Phone.Top.Content).OfType<ViewGroup>()
                .Select(g => (g.Fragment as FormsFragment)?.Page).Where(p => p != null);

        static IEnumerable<Android.Views.View> Views(Android.Views.View view) =>
            view == null ? Enumerable.Empty<Android.Views.View>() : new[] { view }.Concat((view as ViewGroup)?.Children.SelectMany(Views) ?? Enumerable.Empty<Android.Views.View>());

        static Firebase.Messaging.FirebaseMessagingService Messaging() =>
            (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(
                Phone.App.GetTypes().First(t => t.IsSubclassOf(typeof(Firebase.Messaging.FirebaseMessagingService))));

        /// <summary>A Firebase message from "key=value ... body=text": body is the notification's text, the rest its data.</summary>
        static Firebase.Messaging.RemoteMessage Message(string arg)
        {
            int body = arg.IndexOf("body=");
            string data = body < 0 ? arg : arg.Substring(0, body);
            return new Firebase.Messaging.RemoteMessage
            {
                From = "firebase",
                Data = data.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : ""),
                notification = body < 0 ? null : new Firebase.Messaging.RemoteMessage.Notification { Body = arg.Substring(body + 5) },
            };
        }

        public static string Screen() => Phone.OnMain(() =>
        {
            var screen = new StringBuilder();
            screen.AppendLine(Phone.Top == null ? "[no activity: the app is closed]" : $"[{Phone.Top.GetType().Name}]");
            Print(screen, Phone.Top?.Content, 1);
            screen.AppendLine("  adjust: " + Com.Adjust.Sdk.Adjust.State);
            foreach (var dialog in Phone.Dialogs) screen.AppendLine($"  open dialog: {dialog.Message} [{string.Join("] [", dialog.Buttons.Keys)}]");
            lock (Phone.Happened)
            {
                foreach (var what in Phone.Happened) screen.AppendLine("  * " + what);
                Phone.Happened.Clear();
            }
            return screen.ToString().TrimEnd();
        });

        static void Print(StringBuilder screen, Android.Views.View view, int depth)
        {
            if (view == null) return;
            string pad = new string(' ', depth * 2);
            string id = view.Id == 0 ? "" : " " + Phone.ResourceName("Id", view.Id);
            string text = view is TextView t ? $" \"{t.Text}\"" : view is Android.Webkit.WebView w ? " " + w.Url : "";
            screen.AppendLine($"{pad}{view.GetType().Name}{id}{text}{(view.Visibility == ViewStates.Gone ? " (gone)" : "")}");
            if (view is ViewGroup group)
            {
                if (group.Fragment is FormsFragment fragment) Print(screen, fragment.Page, depth + 1);
                foreach (var child in group.Children) Print(screen, child, depth + 1);
            }
        }

        static void Print(StringBuilder screen, Element element, int depth)
        {
            string pad = new string(' ', depth * 2), line = null;
            switch (element)
            {
                case Page page: line = "page " + page.GetType().Name; break;
                case Label label: line = $"label \"{label.Text}\""; break;
                case Xamarin.Forms.WebView web: line = "web view " + (web.Source as UrlWebViewSource)?.Url; break;
                case CollectionView list:
                    screen.AppendLine($"{pad}list {list.StyleId}");
                    int n = 0;
                    foreach (var item in list.ItemsSource ?? new object[0])
                    {
                        var icons = ListItem(list.StyleId, (++n).ToString()).OfType<ImageButton>().Select(b => $" [{b.StyleId}: {(b.Source as FileImageSource)?.File}]");
                        screen.AppendLine($"{pad}  {n}. {item.GetType().GetProperty("Title")?.GetValue(item)}{string.Concat(icons)}");
                    }
                    return;
            }
            if (line != null) screen.AppendLine(pad + line);
            foreach (var child in ((IElementController)element).LogicalChildren) Print(screen, child, line == null ? depth : depth + 1);
        }
    }
}
