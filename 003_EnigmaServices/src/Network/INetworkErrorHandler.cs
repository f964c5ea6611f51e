using System.Net;
using Enigma.Exceptions;

namespace Enigma.Services.Network
{
    /// <summary>
    /// Turns HTTP statuses and API error codes into the errors shown to the user.
    /// </summary>
    public interface INetworkErrorHandler
    {
        LocalizedException TryHandle(int code);
        LocalizedException Handle_HttpError(HttpStatusCode code);
        LocalizedException Handle_ApiError(int code);
    }
}
