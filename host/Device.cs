// Part of the host program (the start on a machine without Android): what the device and the user
// hand the app, as typed lines.
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Views;

namespace Quatetro.Host
{
    public static class Device
    {
        /// <summary>
        /// location lat lng (a position fix), push json (a push message), pick file (the file chosen
        /// in the picker the app opened), link url (a link tapped in the web view on top), tap
        /// id-name [position] (a tap on a view of the screen on top), menu [title] (the options menu
        /// of the screen on top, or a tap on its item), choose n (a tap on the n-th choice of the
        /// dialog on top), tasks (the scheduled tasks come due). False for any other line.
        /// </summary>
        public static bool Apply(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "location":
                    var position = argument.Split(' ').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                    Android.Gms.Location.FusedLocationProvider.Device.Fix(position[0], position[1]);
                    return true;
                case "push":
                    var service = new Droid.Services.Gcm.MessageListenerService();
                    service.OnCreate();
                    var data = new Android.OS.Bundle();
                    data.PutString("message", argument);
                    service.OnMessageReceived("host", data);
                    return true;
                case "pick":
                    var file = Android.Net.Uri.FromFile(new Java.IO.File((string)null, argument));
                    if (!new Instrumentation().DeliverResult(Result.Ok, new Android.Content.Intent().SetData(file)))
                        throw new InvalidOperationException("no screen waits for a file");
                    return true;
                case "link":
                    var webView = Find<Android.Webkit.WebView>(TopActivity().Window.DecorView)
                                  ?? throw new InvalidOperationException("no web view on the screen");
                    new Instrumentation().RunOnMainSync(() =>
                    {
                        if (!webView.WebViewClient.ShouldOverrideUrlLoading(webView, argument))
                            webView.LoadUrl(argument);
                    });
                    return true;
                case "tap":
                    Tap(argument.Split(' '));
                    return true;
                case "choose":
                    if (!new Instrumentation().Choose(int.Parse(argument)))
                        throw new InvalidOperationException("no dialog on the screen");
                    return true;
                case "menu":
                    var items = new Instrumentation().MenuItems(TopActivity());
                    if (argument.Length == 0)
                    {
                        Console.WriteLine("[menu] " + string.Join(", ", items.Select(i => i.Title)));
                        return true;
                    }
                    var item = items.FirstOrDefault(i => string.Equals(i.Title, argument, StringComparison.OrdinalIgnoreCase));
                    if (item.Title == null || !new Instrumentation().InvokeMenuActionSync(TopActivity(), item.Id, 0))
                        throw new InvalidOperationException("no menu item " + argument);
                    return true;
                case "tasks":
                    foreach (var result in Android.Gms.Gcm.GcmNetworkManager.RunScheduled())
                        Console.WriteLine("[device] task " + result.Key + ": " + result.Value);
                    return true;
                default:
                    return false;
            }
        }

        private static void Tap(string[] arguments)
        {
            var field = typeof(Droid.Resource.Id).GetField(arguments[0]) ?? throw new InvalidOperationException("no id " + arguments[0]);
            var view = TopActivity().FindViewById((int)field.GetValue(null)) ?? throw new InvalidOperationException("no view " + arguments[0] + " on the screen");
            var index = arguments.Length > 1 ? int.Parse(arguments[1]) : 0;
            new Instrumentation().RunOnMainSync(() =>
            {
                if (view is Android.Support.Design.Widget.TabLayout tabs)
                    (tabs.GetTabAt(index) ?? throw new InvalidOperationException("no tab " + index)).Select();
                else if (view is Android.Widget.AdapterView list)
                    list.PerformItemClick(null, index, index);
                else
                    view.PerformClick();
            });
        }

        private static Activity TopActivity() => Instrumentation.Activities.LastOrDefault() ?? throw new InvalidOperationException("no screen");

        private static T Find<T>(View view) where T : View
        {
            if (view is T found)
                return found;
            var group = view as ViewGroup;
            for (var i = 0; group != null && i < group.ChildCount; i++)
            {
                var child = Find<T>(group.GetChildAt(i));
                if (child != null)
                    return child;
            }
            return null;
        }
    }
}
