using Enigma.Services.Auth;
using Enigma.Services.Network.Builder;
using Quatetro.Utils;

namespace Quatetro.Services.Network
{
    /// <summary>
    /// Builds the signed requests of the app against the REST base of the server.
    /// </summary>
    public class RequestBuilderService : AuthRequestBuilderService
    {
        public RequestBuilderService(ISignService signService) : base(signService)
        {
        }

        protected override string BASE_URL => Constants.BASE_URL + Constants.API_PATH;
    }
}
