/*
 * Base class for the app's network services. It holds the REST client, the OAuth state, the
 * reachability checker, the request builder and the error handler, and shares them with subclasses
 * through protected fields. Subclasses pass Handle_ErrorCase the exception from a failed call. It
 * logs that exception and converts it into a LocalizedException for the caller's error callback,
 * clearing the stored credentials when the failure is an authorization error. IsNetworkReachable
 * probes the builder's base URL.
 */
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Enigma.Exceptions;
using Enigma.Helpers;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Logging;
using MvvmCross.Plugin.Network.Reachability;
using MvvmCross.Plugin.Network.Rest;
using Enigma.Services.Auth;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;

namespace Enigma.Services.Network
{
    public class NetworkService : INetworkService
    {
        #region Common members

        protected IOAuthService m_OAuth;
        protected Echo.Services.Network.IMvxRestClient m_Client; //for REST, web calls
        protected IMvxReachability m_Heartbeat; //for basic connection validation
        protected IRequestBuilderService m_Builder;

        protected INetworkErrorHandler m_NetworkError;

        /// <summary>
        /// When null, AuthService.DeserializeAs falls back to default Newtonsoft settings. When
        /// set, these converters are used for every response deserialized there.
        /// </summary>
        public virtual List<JsonConverter> DeserializationConverters { get; set; }
        #endregion Common members

        public NetworkService(Echo.Services.Network.IMvxRestClient Client, IOAuthService OAuth, IMvxReachability Heartbeat, IRequestBuilderService Builder, INetworkErrorHandler NetworkError)
        {
            m_Client = Client;
            m_OAuth = OAuth;
            m_Heartbeat = Heartbeat;
            m_Builder = Builder;
            m_NetworkError = NetworkError;
        }

        public bool IsNetworkReachable()
        {
            // Checks reachability of the host in the builder's base URL, not of any specific
            // endpoint.
            return m_Heartbeat.IsHostReachable(m_Builder.GetBaseUrl());
        }

        protected virtual void Handle_ErrorCase(Exception exc, Action<LocalizedException> handle)
        {
            // With no handler the exception is dropped: nothing is logged and no credentials are
            // reset.
            if (handle == null)
                return;

            try
            {
                // Rethrowing lets the catch clauses dispatch on the exception's runtime type.
                throw exc;
            }
            catch (AuthExceptionNew ex)
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "AuthException occured: {0} Trace: {1}", ex.Message, ex.StackTrace);

                Settings.Reset_Credentials();

                handle.Invoke(ex);
            }
            catch (LocalizedException ex)
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "LocalizedException occured: {0} Trace: {1}", ex.Message, ex.StackTrace);

                handle.Invoke(ex);
            }
            catch (WebException webExc)
            {
                // A WebException without an HttpWebResponse is wrapped like any other exception;
                // otherwise only its status code decides the mapped exception, the body stream is not read.
                if (!(webExc.Response is HttpWebResponse))
                {
                    MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "Exception occured: {0} Trace: {1}", exc.Message, exc.StackTrace);
                    handle.Invoke(new LocalizedException(exc.ToString()));
                    return;
                }
                var responseStream = (webExc.Response as HttpWebResponse).GetResponseStream();
                MvxStreamRestResponse serializedResponse = new MvxStreamRestResponse
                {
                    Stream = responseStream,
                    StatusCode = (webExc.Response as HttpWebResponse).StatusCode //HttpStatusCode - ENUM!
                };

                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "WebException occured: {0} - {1}", (int)serializedResponse.StatusCode, serializedResponse.StatusCode);
                // Only the status code matters here. For example, 503 maps to
                // ServiceUnavailableException and 401 to AuthExceptionNew, but this path does not
                // reset the credentials.
                handle.Invoke(m_NetworkError.Handle_HttpError(serializedResponse.StatusCode));
            }
            catch (Exception)
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "Exception occured: {0} Trace: {1}", exc.Message, exc.StackTrace);

                // Any other exception is wrapped with its full ToString text as the message, which
                // includes the type and the stack trace.
                handle.Invoke(new LocalizedException(exc.ToString()));
            }
        }
    }
}
