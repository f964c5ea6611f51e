/*
 * Sets up the app's dependency container and startup path when MvvmCross calls Initialize.
 * Services found by the "Service" name convention are registered first, then REST, error-handling
 * and auth singletons, then the datastore, then the messenger. Last of all, QuatetroStart is
 * registered to choose the first screen. The order matters because later steps resolve services
 * that earlier steps register.
 */
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;

using Echo;
using Echo.Services;
using Echo.Services.Network;

using Quatetro.Services.Network.Client;
using Enigma.Services.Auth;
using Enigma.Services.Network;
using Joker.Utils;

namespace Quatetro {
	public class App : Joker.App {
		public enum DisplayOrientation { Portrait, Landscape };
		public enum DisplaySize { Phone, Tablet };

		public static DisplayOrientation Display_Orientation { get; set; }
		public static DisplaySize Display_Size { get; set; }

		public override void Initialize() {
			base.Initialize();

			// Every creatable type in the assembly whose name ends in "Service" is registered
			// against its interfaces, and each is built only on first resolve.
			CreatableTypes()
				.EndingWith("Service")
				.AsInterfaces()
				.RegisterAsLazySingleton();

			Mvx.IoCProvider.ConstructAndRegisterSingleton<IMvxRestClient, MvxRestClient>();

			Mvx.IoCProvider.RegisterType<IMvxJsonConverter, QuatetroJsonConverter>();  //needed for rest client class
			Mvx.IoCProvider.ConstructAndRegisterSingleton<IMvxJsonRestClient, QuatetroRestClient>();

			Mvx.IoCProvider.ConstructAndRegisterSingleton<INetworkErrorHandler, NetworkErrorHandler>();

			//services
			Mvx.IoCProvider.ConstructAndRegisterSingleton<IOAuthService, OAuthService>();
			Mvx.IoCProvider.ConstructAndRegisterSingleton<ISignService, SignService>();
			Mvx.IoCProvider.ConstructAndRegisterSingleton<IAuthService, AuthService>();

			//datastore init
			DBHelper.Init(Mvx.IoCProvider.Resolve<IStorageService>());
			DBHelper.InitCollections();

			//messenger services
			Mvx.IoCProvider.ConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();

			// Startup goes through QuatetroStart, which picks the first screen instead of a fixed
			// view model.
			RegisterCustomAppStart<QuatetroStart>();
		}

		/// <summary>
		/// Supplies this app's own TextProviderBuilder subclass to the base App in place of the
		/// Joker default.
		/// </summary>
		protected override Joker.Utils.TextProviderBuilder Create_TextProviderBuilder_Instance() {
			return new Utils.TextProviderBuilder();
		}
	}
}
