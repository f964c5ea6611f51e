using Echo.Contracts.Listener;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.IoC;
using MvvmCross.Logging;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Toasts;
using Quatetro.Droid.Controls;
using Quatetro.Droid.Controls.Search;
using Quatetro.Droid.Converter;
using Quatetro.Droid.Services;
using Quatetro.Droid.Utils;
using Quatetro.Services;
using Quatetro.Services.Network.Download;
using Quatetro.Services.Network.Upload;
using Quatetro.Utils.RateMe;

namespace Quatetro.Droid
{
    /// <summary>
    /// MvvmCross setup of the Android app: the plug-ins and the Android implementations of the
    /// core's platform services are registered before the core app (Quatetro.App) initialises.
    /// </summary>
    public class Setup : MvxAppCompatSetup<Quatetro.App>
    {
        protected override void InitializeFirstChance()
        {
            // Base first, so these registrations follow MvvmCross's own first-chance setup.
            base.InitializeFirstChance();

            var ioc = Mvx.IoCProvider;
            // Registered as ready instances, so they can be resolved by anything constructed
            // below.
            ioc.RegisterSingleton<IMvxLog>(new MvxConsoleLog());
            ioc.RegisterSingleton<ISettings>(CrossSettings.Current);
            // Constructed now rather than lazily, so its dependencies must already be registered
            // at this point.
            ioc.ConstructAndRegisterSingleton<IToastNotificator, ToastNotification>();
            new Echo.PluginLoader().EnsureLoaded();

            // Their names don't all end in "Service", so each is registered by hand.
            ioc.LazyConstructAndRegisterSingleton<IDeviceInformation, DeviceInformation>();
            // Lazy registrations are built on first resolve, so their own dependencies only need
            // to be registered by then.
            ioc.LazyConstructAndRegisterSingleton<IAddressBookService, AddressBookService>();
            ioc.LazyConstructAndRegisterSingleton<IDownloadService, DownloadService>();
            ioc.LazyConstructAndRegisterSingleton<IUploadHelperService, UploadHelperService>();
            ioc.LazyConstructAndRegisterSingleton<ICommonActionService, CommonActionServiceAndroid>();
            ioc.LazyConstructAndRegisterSingleton<IVersionInfoService, VersionInfoServiceAndroid>();
            ioc.LazyConstructAndRegisterSingleton<IRequestListener, RequestReporterListener>();
            ioc.LazyConstructAndRegisterSingleton<IRateMeMaybe, RateMeMaybeAndroid>();
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            // The binding names here are the ones binding expressions use for these views;
            // renaming one breaks those bindings.
            registry.RegisterCustomBindingFactory<CustomSearchView>("Text", view => new CustomSearchViewTargetBinding(view));
            registry.RegisterCustomBindingFactory<Android.Webkit.WebView>("Url", view => new WebViewUrlTargetBinding(view));
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            base.FillValueConverters(registry);
            // AddOrOverwrite replaces any converter already registered under the same name.
            registry.AddOrOverwrite("AccountTypeIcon", new AccountTypeIconValueConverter());
            registry.AddOrOverwrite("ButtonToggleIcon", new ButtonToggleIconValueConverter());
        }
    }
}
