/*
 * Turns numeric failure codes into LocalizedException subtypes that the network services hand to
 * their error callbacks. HTTP status codes are mapped by Handle_HttpError, and API error codes
 * from response bodies by Handle_ApiError. TryHandle picks between the two: a number defined in
 * HttpStatusCode is treated as an HTTP code, and anything else as an API code.
 */
using System;
using System.Net;
using Echo;
using Enigma.Exceptions;
using MvvmCross;
using MvvmCross.Logging;
using Plugin.Settings;

namespace Enigma.Services.Network
{
    public class NetworkErrorHandler : INetworkErrorHandler
    {
        public NetworkErrorHandler()
        {
        }

        public LocalizedException TryHandle(int code)
        {
            // For example, 404 is defined and gives ResourceNotFoundException. 20404 is not
            // defined, so it falls to Handle_ApiError and gives the generic error.
            if (Enum.IsDefined(typeof(HttpStatusCode), code))
            {
                return Handle_HttpError((HttpStatusCode)code);
            }
            return Handle_ApiError(code);
        }

        /// <summary>
        /// Handle HTTP error returned in header of the response.
        /// </summary>
        /// <param name="code">HTTP Code subcategory.</param>
        public LocalizedException Handle_HttpError(HttpStatusCode code)
        {
            // 401 and 403 become AuthExceptionNew, 502 and 503 become ServiceUnavailableException,
            // 404 and 500 get their own messages, and every other code falls through to the
            // generic message.
            switch (code)
            {
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    return new AuthExceptionNew("HttpError - Access Denied");
                case HttpStatusCode.NotFound:
                    return new ResourceNotFoundException("HttpError - Page Not Found");
                case HttpStatusCode.InternalServerError:
                    return new LocalizedException("HttpError - Internal Server Error");
                case HttpStatusCode.PaymentRequired:
                    // PaymentRequired leaves the switch and gets the same generic exception as any
                    // unlisted code.
                    break;
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                    return new ServiceUnavailableException("HttpError - Service Temporarily Not Available");
            }
            return new LocalizedException("ApiError - Unknown error");
        }

        /// <summary>
        /// Handle API generated error.
        /// </summary>
        /// <param name="code">API error code.</param>
        public LocalizedException Handle_ApiError(int code)
        {
            // Only these two codes are recognised, and they produce the AuthExceptionNew that
            // makes NetworkService.Handle_ErrorCase reset the credentials.
            if (code == 401 || code == 403)
            {
                return new AuthExceptionNew("ApiError - Invalid Credentials");
            }
            return new LocalizedException("ApiError - Unknown error");
        }

        private enum CommonApiError
        {
            UserNotFound = 20404
        }
    }
}
