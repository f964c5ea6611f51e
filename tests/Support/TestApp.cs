using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Enigma.Services.Auth;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace Quatetro.Tests.Support
{
    /// <summary>
    /// Starts the app as host/ does (the Android application, then the launcher activity, which
    /// runs Setup, Quatetro.App and QuatetroStart), with a presenter that keeps the screens shown.
    /// </summary>
    public static class TestApp
    {
        public static readonly Host.ScreenStack Screens = new Host.ScreenStack(null);
        static bool s_Started;

        public static void Start()
        {
            _ = TestBackend.Url;
            if (s_Started) return;
            s_Started = true;
            MvxAndroidViewPresenter.Host = new RecordingHost();
            Host.AndroidStart.Launch();
            FirstScreen = Top<object>();
            Mvx.IoCProvider.Resolve<Joker.Utils.IErrorApplicationObject>().ExceptionReported += (sender, e) => { lock (Errors) Errors.Add(e.ExObject); };
            Android.App.Instrumentation.ActivityStarted += intent => { lock (Opened) Opened.Add(intent.DataString); };
        }

        /// <summary>
        /// Every screen the app has shown, in order.
        /// </summary>
        public static readonly List<IMvxViewModel> History = new List<IMvxViewModel>();

        private sealed class RecordingHost : IMvxViewPresenter
        {
            public Task<bool> Show(IMvxViewModel viewModel)
            {
                lock (History) History.Add(viewModel);
                return Screens.Show(viewModel);
            }

            public Task<bool> Close(IMvxViewModel viewModel) => Screens.Close(viewModel);
        }

        public static IMvxNavigationService Navigation => Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        public static object FirstScreen { get; private set; }

        /// <summary>
        /// What the screens reported to the user, newest last.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>
        /// What the app asked the device to open (browser, mail, dialer, map, store), newest last.
        /// </summary>
        public static readonly List<string> Opened = new List<string>();

        /// <summary>
        /// Signs in through the screens, from the wizard the app shows a signed-out user, and
        /// skips the contact suggestions to reach the main screen, which opens its News tab.
        /// </summary>
        public static void SignIn(string user)
        {
            Start();
            if (Enigma.Helpers.Settings.UserName == user && Mvx.IoCProvider.Resolve<IAuthService>().IsAuthorized())
                return;
            Mvx.IoCProvider.Resolve<IAuthService>().TryLogout().Wait();
            Navigation.Navigate<ViewModels.WizardViewModel>().Wait();
            WaitFor<ViewModels.WizardViewModel>().LoginCommand.Execute(null);
            var login = WaitFor<ViewModels.LoginViewModel>();
            login.Username = user;
            login.Password = user + "-pass";
            login.LoginCommand.Execute(null);
            WaitFor<ViewModels.ContactWizard.ContactWizardListViewModel>(60).SkipCommand.Execute(null);
            WaitFor<ViewModels.PreloadViewModel>().ContactWiziardFinished.Execute(null);
            WaitFor<ViewModels.News.NewsViewModel>();
            Enigma.Helpers.Settings.UserName = user;
        }

        public static T Show<T>() where T : class, IMvxViewModel
        {
            Navigation.Navigate<T>().Wait();
            return WaitFor<T>();
        }

        /// <summary>
        /// A screen of type T that is in front: the view model of the activity on top or of one of
        /// its fragments (the last screen shown, while no activity is on top).
        /// </summary>
        public static T Top<T>() where T : class
        {
            var activity = Android.App.Instrumentation.Activities.LastOrDefault();
            var inFront = new[] { (activity as IMvxAndroidView)?.ViewModel }
                .Concat((activity as Android.Support.V4.App.FragmentActivity)?.SupportFragmentManager.Fragments.Select(f => (f as IMvxAndroidView)?.ViewModel) ?? Enumerable.Empty<IMvxViewModel>())
                .Where(vm => vm != null).ToList();
            return inFront.Count == 0 ? Screens.Top as T : inFront.OfType<T>().LastOrDefault();
        }

        public static T WaitFor<T>(int seconds = 20) where T : class
        {
            T screen = null;
            Until(() => (screen = Top<T>()) != null, seconds);
            new Android.App.Instrumentation().WaitForIdleSync();
            return screen;
        }

        public static void Until(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("Condition not met; top screen: " + Screens.Top?.GetType().Name);
                Thread.Sleep(50);
            }
        }
    }
}
