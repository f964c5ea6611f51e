/*
 * Request builder for services whose requests are signed. Requests that pass through
 * post-processing are signed as Resource calls, while Sign lets AuthService choose another
 * SigningType for its handshake. Both paths forward to the injected ISignService.
 */
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Enigma.Services.Auth;

namespace Enigma.Services.Network.Builder
{
    public abstract class AuthRequestBuilderService : RequestBuilderServiceCore
    {
        protected ISignService m_SignService;

        protected AuthRequestBuilderService(ISignService signService)
        {
            this.m_SignService = signService;
        }

        protected override void PostProcessingRequest(CoreJsonRestRequest NewCreatedRequest)
        {
            this.Sign(NewCreatedRequest, SigningType.Resource);
        }

        internal void Sign(CoreJsonRestRequest NewCreatedRequest, SigningType Signing_Type)
        {
            m_SignService.Sign(NewCreatedRequest, Signing_Type);
        }        
    }
}
