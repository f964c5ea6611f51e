// The start on a machine without Android: does Android's part and no more. It creates the
// application, calls OnCreate and starts the launcher activity; the presenter stand-in hands it
// each view model the app shows, which it prints, and typed lines drive the screen on top.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters;

namespace Quatetro.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var screens = new ScreenStack(Console.Out);
            MvxAndroidViewPresenter.Host = screens;
            Android.App.Instrumentation.ActivityStarted += intent => Console.WriteLine("[device] opens " + intent.Action + " " + intent.DataString);
            MvxAndroidViewPresenter.ViewFailed += (viewModel, e) => Console.WriteLine("[error] the view of " + viewModel.GetType().Name + ": " + e.GetBaseException().Message);
            AndroidStart.Launch();
            Mvx.IoCProvider.Resolve<Joker.Utils.IErrorApplicationObject>().ExceptionReported += (sender, e) => Console.WriteLine("[error] " + e.ExObject.Message);

            Console.WriteLine("Type Name=value, CommandName [argument|List[n]], MethodName [args], List[n].CommandName, tab News|Contact|Radar|PdfOverview|More, back, tap id [position], menu [title], choose n, location lat lng, push json, pick file, link url, tasks or quit (see README).");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                    break;
                if (line.Length == 0)
                    continue;
                try
                {
                    screens.Apply(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[host] " + e.GetBaseException().Message);
                }
                Thread.Sleep(1500);
                screens.Print(screens.Top);
            }
            return 0;
        }
    }

    /// <summary>
    /// Android's part of the start: the application class and the activity the manifest marks as
    /// the launcher.
    /// </summary>
    public static class AndroidStart
    {
        public static void Launch()
        {
            var app = new Quatetro.Droid.App();
            app.OnCreate();
            var launcher = typeof(Quatetro.Droid.App).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
            new Android.App.Instrumentation().Launch((Android.App.Activity)Activator.CreateInstance(launcher));
        }
    }
}
