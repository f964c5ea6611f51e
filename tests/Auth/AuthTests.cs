/*
 * Checks how NetworkErrorHandler turns HTTP statuses and API error numbers into exception types.
 * It also checks that a token request from an unknown consumer fails and leaves no stored token.
 * The constructor calls TestApp.Start before resolving IAuthService from the MvvmCross container.
 */
using System.Threading.Tasks;
using Enigma.Exceptions;
using Enigma.Services.Auth;
using Enigma.Services.Network;
using MvvmCross;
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
            TestApp.Start();
            m_Auth = Mvx.IoCProvider.Resolve<IAuthService>();
        }

        [Fact]
        public void HttpStatusesAndApiCodesMapToTheirErrors()
        {
            var handler = new NetworkErrorHandler();
            Assert.IsType<AuthExceptionNew>(handler.TryHandle(403));
            Assert.IsType<ResourceNotFoundException>(handler.TryHandle(404));
            Assert.IsType<ServiceUnavailableException>(handler.TryHandle(502));
            // An API error number such as 20404 maps to a LocalizedException, not to a
            // status-based type.
            Assert.IsType<LocalizedException>(handler.TryHandle(20404));
            Assert.IsType<AuthExceptionNew>(handler.Handle_ApiError(401));
        }

        [Fact]
        public async Task UnknownConsumerIsRefusedAtTheTokenRequest()
        {
            // Reset first so earlier credentials don't reach the request; the non-null token lets
            // the last assert show the failure removed it.
            Settings.Reset_Credentials();
            Settings.ConsumerKey = "unknown";
            Settings.ConsumerSecret = "secret";
            Settings.Token = "request";
            await Assert.ThrowsAsync<AuthExceptionNew>(() => m_Auth.TryAuth());
            Assert.Null(Settings.Token);
        }
    }
}
