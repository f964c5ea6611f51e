using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Enigma.Services.Auth;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.Network.Reachability;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Toasts;
using Quatetro.Services;

namespace Quatetro.Tests.Support
{
    /// <summary>
    /// Starts the core the way the Android setup does (its platform registrations, then
    /// Quatetro.App and QuatetroStart), with a presenter that keeps the screens shown.
    /// </summary>
    public static class TestApp
    {
        public class Presenter : IMvxViewPresenter
        {
            public readonly List<IMvxViewModel> Screens = new List<IMvxViewModel>();

            /// <summary>
            /// Like the Android views, a screen whose view model raises NavBack = true is closed.
            /// </summary>
            public Task<bool> Show(IMvxViewModel viewModel)
            {
                lock (Screens) Screens.Add(viewModel);
                ((INotifyPropertyChanged)viewModel).PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "NavBack" && ((ViewModels.Common.BaseViewModel)sender).NavBack)
                        Close((IMvxViewModel)sender);
                };
                return Task.FromResult(true);
            }

            public Task<bool> Close(IMvxViewModel viewModel)
            {
                lock (Screens) return Task.FromResult(Screens.Remove(viewModel));
            }
        }

        class VersionInfo : IVersionInfoService
        {
            public string VersionApiUrl => "platform/android/version";
            public Version AppVersion => new Version(2, 4, 0);
            public int VersionCode => 240;
        }

        class DeviceInfo : IDeviceInformation
        {
            public Platform_Types Platform => Platform_Types.ANDROID;
            public string Device => "Test device";
            public string DeviceToken { get; set; }
            public string Notes => "";
        }

        /// <summary>
        /// An address book with no permission, as on a device that refused it.
        /// </summary>
        class AddressBook : IAddressBookService
        {
            public Task<Tuple<List<string>, List<string>>> GetAddresses(CancellationToken ct)
                => Task.FromResult(Tuple.Create(new List<string>(), new List<string>()));
            public Task<bool> HasPermission() => Task.FromResult(false);
        }

        public static readonly Presenter Screens = new Presenter();
        static bool s_Started;

        public static void Start()
        {
            _ = TestBackend.Url;
            if (s_Started) return;
            s_Started = true;
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<ISettings>(CrossSettings.Current);
            ioc.RegisterSingleton<IMvxLog>(new MvxConsoleLog());
            ioc.RegisterSingleton<IMvxReachability>(new MvxReachability());
            ioc.RegisterSingleton<IMvxFileStore>(new MvxIoFileStore());
            ioc.RegisterSingleton<IMvxViewDispatcher>(new MvxViewDispatcher());
            ioc.RegisterSingleton<IMvxViewPresenter>(Screens);
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            ioc.RegisterSingleton<IToastNotificator>(new ToastNotification());
            ioc.RegisterSingleton<IVersionInfoService>(new VersionInfo());
            ioc.RegisterSingleton<IDeviceInformation>(new DeviceInfo());
            ioc.RegisterSingleton<IAddressBookService>(new AddressBook());
            new global::Echo.PluginLoader().EnsureLoaded();
            var app = new App();
            ioc.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();
            ioc.Resolve<IMvxAppStart>().Start();
            FirstScreen = Top<object>();
            ioc.Resolve<Joker.Utils.IErrorApplicationObject>().ExceptionReported += (sender, e) => { lock (Errors) Errors.Add(e.ExObject); };
        }

        public static IMvxNavigationService Navigation => Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        public static object FirstScreen { get; private set; }

        /// <summary>
        /// What the screens reported to the user, newest last.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>
        /// Signs in through the screens, from the wizard the app shows a signed-out user, and
        /// skips the contact suggestions to reach the main screen.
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
            WaitFor<ViewModels.MainViewModel>();
            Enigma.Helpers.Settings.UserName = user;
        }

        public static T Show<T>() where T : class, IMvxViewModel
        {
            Navigation.Navigate<T>().Wait();
            return WaitFor<T>();
        }

        public static T Top<T>() where T : class
        {
            lock (Screens.Screens) return Screens.Screens.LastOrDefault() as T;
        }

        public static T WaitFor<T>(int seconds = 20) where T : class
        {
            T screen = null;
            Until(() => (screen = Top<T>()) != null, seconds);
            return screen;
        }

        public static void Until(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("Condition not met; top screen: " + Top<object>()?.GetType().Name);
                Thread.Sleep(50);
            }
        }
    }
}
