using System.Threading.Tasks;
using Echo;
using Echo.Services.Network.Builder;
using Enigma.Exceptions;
using Enigma.Services.Auth;
using Enigma.Services.Network;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Plugin.Network.Reachability;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Quatetro.Services.Network;
using Quatetro.Tests.Support;
using Xunit;
using Settings = Enigma.Helpers.Settings;

namespace Quatetro.Tests.Auth
{
    public class AuthTests
    {
        readonly IAuthService m_Auth;

        public AuthTests()
        {
            _ = TestBackend.Url;
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<ISettings>(CrossSettings.Current);
            ioc.RegisterSingleton<IMvxLog>(new MvxConsoleLog());
            ioc.RegisterSingleton<IMvxReachability>(new MvxReachability());
            new PluginLoader().EnsureLoaded();
            ioc.ConstructAndRegisterSingleton<INetworkErrorHandler, NetworkErrorHandler>();
            ioc.ConstructAndRegisterSingleton<IOAuthService, OAuthService>();
            ioc.ConstructAndRegisterSingleton<ISignService, SignService>();
            ioc.ConstructAndRegisterSingleton<IRequestBuilderService, RequestBuilderService>();
            m_Auth = ioc.IoCConstruct<AuthService>();
            Settings.Reset_Credentials();
        }

        [Fact]
        public async Task UserSignsInAndOut()
        {
            Assert.True(m_Auth.IsNetworkReachable());
            await m_Auth.TryRegister(Platform_Types.ANDROID, "anna", "anna-pass", "Test device", "", 2);
            Assert.Equal(1001, Settings.UserId);
            Assert.Equal(300, Settings.UserRole);
            Assert.False(m_Auth.IsAuthorized());

            await m_Auth.TryAuth();
            Assert.True(m_Auth.IsAuthorized());

            await m_Auth.TryLogout();
            Assert.False(m_Auth.IsAuthorized());
            Assert.Null(Settings.ConsumerKey);
        }

        [Fact]
        public void HttpStatusesAndApiCodesMapToTheirErrors()
        {
            var handler = new NetworkErrorHandler();
            Assert.IsType<AuthExceptionNew>(handler.TryHandle(403));
            Assert.IsType<ResourceNotFoundException>(handler.TryHandle(404));
            Assert.IsType<ServiceUnavailableException>(handler.TryHandle(502));
            Assert.IsType<LocalizedException>(handler.TryHandle(20404));
            Assert.IsType<AuthExceptionNew>(handler.Handle_ApiError(401));
        }

        [Fact]
        public async Task UnknownConsumerIsRefusedAtTheTokenRequest()
        {
            Settings.ConsumerKey = "unknown";
            Settings.ConsumerSecret = "secret";
            Settings.Token = "request";
            await Assert.ThrowsAsync<AuthExceptionNew>(() => m_Auth.TryAuth());
            Assert.Null(Settings.Token);
        }
    }
}
