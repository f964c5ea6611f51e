/*
 * Drives the client side of a signed token handshake against the /auth endpoints and stores what
 * the server returns in Settings. The private calls are callback based, and each public Try method
 * wraps them in a Task. It creates an auto-reset wait handle, starts a call whose success or error
 * callback sets that handle, blocks until then, and rethrows the captured LocalizedException.
 * TryAuth chains three calls: request, then authorize, then access, each starting only after the
 * previous one succeeds. Registration stores the user id, role, consumer key and consumer secret.
 * The request and access steps store the token, its secret and its TTL.
 */
using Echo;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Enigma.Cryptography;
using Enigma.Exceptions;
using Enigma.Helpers;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Plugin.Network.Reachability;
using MvvmCross.Plugin.Network.Rest;
using Enigma.Services.Network;
using Enigma.Services.Network.Builder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Enigma.Services.Auth
{
    public class AuthService : NetworkService, IAuthService
    {
        #region Helpers

        /// <summary>
        /// Casts the shared m_Builder, so an injected builder that is not an
        /// AuthRequestBuilderService fails with InvalidCastException on first use, not at
        /// construction.
        /// </summary>
        private AuthRequestBuilderService AuthBuilder { get { return (AuthRequestBuilderService)m_Builder; } }

        /// <summary>
        /// Group 1 is a key made of word characters and dots, and group 2 is the value, running up
        /// to the next ?, |, ^ or &amp;. For "oauth_token=abc&amp;xoauth_token_ttl=3600" it yields
        /// the pairs (oauth_token, abc) and (xoauth_token_ttl, 3600).
        /// </summary>
        readonly Regex m_Regex = new Regex(@"([\w\.]+)=([^?|^&]+)");

        #endregion Helpers

        public AuthService(Echo.Services.Network.IMvxRestClient Client, IOAuthService OAuth, IMvxReachability Heartbeat, IRequestBuilderService Builder, INetworkErrorHandler NetworkError)
            : base(Client, OAuth, Heartbeat, Builder, NetworkError)
        {
        }


        #region Async - Public methods
        /// <summary>
        /// Skips the server call entirely when IsAuthorized is true. Otherwise it blocks a pool
        /// thread until RegisterConsumer reports back, and the returned task faults with the mapped
        /// exception on failure.
        /// </summary>
        public Task TryRegister(Platform_Types Platform, string UserName, string Password, string Description, string Notes, int ApplicationVersion, string DeviceToken = null)
        {
            return Task.Run(() =>
            {
                if (this.IsAuthorized())
                    return;

                // A fresh handle per call, set by both callbacks, so WaitOne returns on either
                // outcome.
                EventWaitHandle locker = new EventWaitHandle(false, EventResetMode.AutoReset);
                LocalizedException authException = null;

                RegisterConsumer(Platform, UserName, Password, Description, Notes, ApplicationVersion, DeviceToken, success: () =>
                {
                    locker.Set();
                }, error: (exc) =>
                {
                    authException = exc;
                    locker.Set();
                });

                // No timeout: the thread waits until one of the two callbacks has run.
                locker.WaitOne();

                // A null exception means only the success callback fired.
                if (authException == null) return;

                throw authException;
            });
        }

        /// <summary>
        /// The guard is the inverse of TryRegister's: the update sends the stored consumer key, so
        /// when not authorized the task completes without any call.
        /// </summary>
        public Task TryUpdate(Platform_Types Platform, string Description, string Notes, int ApplicationVersion, string DeviceToken = null)
        {
            return Task.Run(() =>
            {
                if (!this.IsAuthorized())
                    return;

                EventWaitHandle locker = new EventWaitHandle(false, EventResetMode.AutoReset);
                LocalizedException authException = null;

                UpdateConsumer(Platform, Description, Notes, ApplicationVersion, DeviceToken, success: () =>
                {
                    locker.Set();
                }, error: (exc) =>
                {
                    authException = exc;
                    locker.Set();
                });

                locker.WaitOne();

                if (authException == null) return;

                throw authException;
            });
        }

        public Task TryAuth()
        {
            // The handle and the exception slot are shared by all three lambdas below, and they
            // are created anew for each TryAuth call.
            var locker = new EventWaitHandle(false, EventResetMode.AutoReset);
            LocalizedException authException = null;

            Action access = () =>
            {
                GetAccessToken(success: () =>
                {
                    locker.Set();
                }, error: (exc) =>
                {
                    authException = exc;
                    locker.Set();
                });
            };

            // On success, authorize calls access instead of setting the handle. The handle is
            // therefore set only by a successful access step or by an error in any step. For
            // example, if the request step fails, authorize and access never run and the task
            // faults with the request step's exception.
            Action authorize = () =>
            {
                this.AuthenticateConsumer(success: () =>
                {
                    access();
                }, error: (exc) =>
                {
                    authException = exc;
                    locker.Set();
                });
            };

            Action request = () =>
            {
                this.RequestConsumer(success: () =>
                {
                    authorize();
                }, error: (exc) =>
                {
                    authException = exc;
                    locker.Set();
                });
            };

            return Task.Run(() =>
            {
                if (this.IsAuthorized())
                    return;

                // Starts the chain. The whole handshake runs through callbacks while this thread
                // waits below.
                request();

                locker.WaitOne();

                if (authException == null) return;

                throw authException;
            });
        }

        /// <summary>
        /// Remove relation of consumer key to access tokens which have been granted.
        /// Revoke all grants with that consumer key.
        /// </summary>
        /// <returns>The logout.</returns>
        public async Task TryLogout()
        {
            // This check runs on the caller's thread before any work is queued, so an unauthorized
            // caller gets an already completed task.
            if (!this.IsAuthorized())
                return;

            EventWaitHandle locker = new EventWaitHandle(false, EventResetMode.AutoReset);
            LocalizedException authException = null;

            // Only the blocking wait runs on the started task. The captured exception is thrown
            // after the await, in the caller's continuation.
            await Task.Factory.StartNew(() =>
            {
                // RemoveConsumer resets the credentials on both outcomes, so local credentials are
                // cleared even when the server call fails.
                RemoveConsumer(success: () =>
                {
                    locker.Set();
                }, error: (exc) =>
                {
                    authException = exc;
                    locker.Set();
                });

                locker.WaitOne();
            });

            if (authException == null) return;

            throw authException;
        }

        /// <summary>
        /// Determines if this instance is authorized.
        /// It means we have consumer credentials and also valid access tokens.
        /// </summary>
        public bool IsAuthorized()
        {
            return m_OAuth.IsValid();
        }
        #endregion Async - Public methods


        /// <summary>
        /// Reads the entire response. Disposing the StreamReader also disposes the response stream,
        /// so the body can be read only once.
        /// </summary>
        private string GetAuthBody(MvxStreamRestResponse RequestResponse)
        {
            string body;
            using (StreamReader stream = new StreamReader(RequestResponse.Stream))
            {
                body = stream.ReadToEnd();
            }
            return body;
        }

        private AuthError GetAuthError(string ResponseBody)
        {
            // Fields missing from the body take their defaults, so a body without "error" gives
            // IsError false and lets the caller continue.
            return JsonConvert.DeserializeObject<AuthError>(ResponseBody);
        }

        [SuppressMessage("ReSharper", "RedundantIfElseBlock")]
        private T DeserializeAs<T>(string ResponseBody)
        {
            // Uses the configured converters when DeserializationConverters is set and the default
            // Newtonsoft settings otherwise.
            if (DeserializationConverters == null)
                return JsonConvert.DeserializeObject<T>(ResponseBody);
            else
                return JsonConvert.DeserializeObject<T>(ResponseBody, DeserializationConverters.ToArray());
        }

        #region Async events
        /// <summary>
        /// Registers new consumer on server (using web call). 
        /// We receive CONSUMER_KEY and CONSUMER_SECRET
        /// </summary>
        /// <param name="UserName">User name.</param>
        /// <param name="Password">Password.</param>
        /// <param name="Description">App description.</param>
        /// <param name="ApplicationVersion">App version.</param>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        private void RegisterConsumer(Platform_Types Platform, string UserName, string Password, string Description, string Notes, int ApplicationVersion, string DeviceToken, Action success = null, Action<LocalizedException> error = null)
        {
            // Only the credentials JSON is encrypted. The app data is sent as a plain JSON string.
            var encryptor = new EncryptionAES256();

            var credentials = encryptor.Encrypt(Resolve_Credentials(UserName, Password));
            var appData = Resolve_AppData(Platform, Description, Notes, ApplicationVersion, DeviceToken);

            // Built without post-processing and never passed to Sign. The consumer key and secret
            // it needs are only stored from this call's response.
            CoreJsonRestRequest myReq = (CoreJsonRestRequest)AuthBuilder.BuildRestRequest_WithoutPostProcessing("/auth/register", RequestBuilderServiceCore.RequestTypes.Post);

            myReq.Request_Parameters = new Dictionary<string, dynamic>
                {
                    { "credentials", credentials },
                    { "json", appData }
                };
            myReq.UpdateContentType();

            m_Client.MakeRequest(myReq, (response) =>
            {
                var body = GetAuthBody(response);
                var errResponse = GetAuthError(body);

                // Only the body length is logged, not the body.
                MvxLogExtensions.Warn(Mvx.IoCProvider.Resolve<IMvxLog>(), "AUTH, finished REGISTER, body length: {0}", body.Length);
                //CHECK, COLLECT RESPONSE PARAMS
                if (errResponse.IsError)
                {
                    // errorno is mapped by Handle_ApiError: 401 or 403 become AuthExceptionNew,
                    // and any other code becomes a generic LocalizedException. It is thrown from
                    // inside the response callback, so success is not called.
                    throw m_NetworkError.Handle_ApiError(errResponse.Code);
                }

                // Values are read as objects and parsed through ToString. A missing key throws
                // KeyNotFoundException, and a non-numeric id throws FormatException. For example,
                // "osr_usa_id_ref": 42 gives Settings.UserId 42.
                var regDictionary = DeserializeAs<Dictionary<string, object>>(body);
                Settings.UserId = int.Parse(regDictionary["osr_usa_id_ref"].ToString());
                Settings.UserRole = int.Parse(regDictionary["requester_role"].ToString());
                Settings.ConsumerKey = regDictionary["osr_consumer_key"].ToString();
                Settings.ConsumerSecret = regDictionary["osr_consumer_secret"].ToString();

                success();
            }, (exc) =>
            {
                try
                {
                    // The try/finally ensures the caller's error callback is still reached if
                    // resetting the credentials throws.
                    Settings.Reset_Credentials();
                }
                finally
                {
                    Handle_ErrorCase(exc, error);
                }
            });
        }

        /// <summary>
        /// Updates consumer on server (using web call). 
        /// We already know CONSUMER_KEY and CONSUMER_SECRET.
        /// </summary>
        /// <param name="Description">App description.</param>
        /// <param name="ApplicationVersion">App version.</param>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        private void UpdateConsumer(Platform_Types Platform, string Description, string Notes, int ApplicationVersion, string DeviceToken, Action success = null, Action<LocalizedException> error = null)
        {
            // Identifies the consumer by the stored key rather than by login data. This request is
            // not signed either.
            var appData = Resolve_AppData(Platform, Description, Notes, ApplicationVersion, DeviceToken);

            CoreJsonRestRequest myReq = (CoreJsonRestRequest)AuthBuilder.BuildRestRequest_WithoutPostProcessing("/auth/update", RequestBuilderServiceCore.RequestTypes.Post);

            myReq.Request_Parameters = new Dictionary<string, dynamic>
                {
                    { "consumer_key", Settings.ConsumerKey },
                    { "json", appData }
                };
            myReq.UpdateContentType();

            m_Client.MakeRequest(myReq, (response) =>
            {
                var body = GetAuthBody(response);
                var errResponse = GetAuthError(body);

                // Unlike the other calls, this one logs the full body.
                MvxLogExtensions.Warn(Mvx.IoCProvider.Resolve<IMvxLog>(), "AUTH, finished UPDATE, body: {0}", body);
                //CHECK, COLLECT RESPONSE PARAMS
                if (errResponse.IsError)
                {
                    throw m_NetworkError.Handle_ApiError(errResponse.Code);
                }

                success();
            }, (exc) =>
            {
                Handle_ErrorCase(exc, error);
            });
        }

        /// <summary>
        /// Requests the consumer (using web call). Sign this call using SigningType.REQUEST.
        /// Take consumer_key, request_token, request_token_secret, request_token_ttl
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        private void RequestConsumer(Action success = null, Action<LocalizedException> error = null)
        {
            CoreJsonRestRequest myReq = (CoreJsonRestRequest)AuthBuilder.BuildRestRequest_WithoutPostProcessing("/auth/request", RequestBuilderServiceCore.RequestTypes.Get);
            // Signs the GET as the Request step of the handshake.
            AuthBuilder.Sign(myReq, SigningType.Request);

            myReq.UpdateContentType(); //For some security reasons, it's better to send the nonce and signature not in URL


            m_Client.MakeRequest(myReq, (response) =>
            {
                var body = GetAuthBody(response);
                MvxLogExtensions.Warn(Mvx.IoCProvider.Resolve<IMvxLog>(), "AUTH, finished REQUEST, body length: {0}", body.Length);

                // This body is key=value pairs joined by &, not JSON, so it goes through
                // ParseQueryString.
                var collection = ParseQueryString(body);

                Settings.Token = collection["oauth_token"];
                Settings.TokenSecret = collection["oauth_token_secret"];
                // A missing key throws KeyNotFoundException from the dictionary indexer. A
                // non-numeric TTL throws FormatException, and success is then never called.
                Settings.TokenTTL = long.Parse(collection["xoauth_token_ttl"]);

                success();
            }, (exc) =>
            {
                try
                {
                    // Only the tokens are cleared here, through Reset_Tokens. Registration failure
                    // calls Reset_Credentials instead.
                    Settings.Reset_Tokens();
                }
                finally
                {
                    Handle_ErrorCase(exc, error);
                }
            });
        }

        /// <summary>
        /// Authenticates the consumer (using web call) with the signature of request token. Use SigningType.AUTHORIZE.
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        private void AuthenticateConsumer(Action success = null, Action<LocalizedException> error = null)
        {
            // The response body is only logged and nothing is stored. The call's effect on this
            // side is to let TryAuth move on to GetAccessToken.
            CoreJsonRestRequest myReq = (CoreJsonRestRequest)AuthBuilder.BuildRestRequest_WithoutPostProcessing("/auth/authorize", RequestBuilderServiceCore.RequestTypes.Post);
            AuthBuilder.Sign(myReq, SigningType.Authorize);

            myReq.UpdateContentType(); //For some security reasons, it's better to send the nonce and signature not in URL


            m_Client.MakeRequest(myReq, (response) =>
            {
                var body = GetAuthBody(response);
                MvxLogExtensions.Warn(Mvx.IoCProvider.Resolve<IMvxLog>(), "AUTH, finished AUTHORIZE, body: {0}", body);

                success();
            }, (exc) =>
            {
                Handle_ErrorCase(exc, error);
            });
        }

        /// <summary>
        /// Gets the access token (using web call). Use SigningType.ACCESS.
        /// Take oauth_token, oauth_token_secret, xoauth_token_ttl
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        private void GetAccessToken(Action success = null, Action<LocalizedException> error = null)
        {
            CoreJsonRestRequest myReq = (CoreJsonRestRequest)AuthBuilder.BuildRestRequest_WithoutPostProcessing("/auth/access", RequestBuilderServiceCore.RequestTypes.Get);
            // Signed with SigningType.Access.
            AuthBuilder.Sign(myReq, SigningType.Access);

            myReq.UpdateContentType(); //For some security reasons, it's better to send the nonce and signature not in URL

            m_Client.MakeRequest(myReq, (response) =>
            {
                var body = GetAuthBody(response);
                MvxLogExtensions.Warn(Mvx.IoCProvider.Resolve<IMvxLog>(), "AUTH, finished ACCESS, body length: {0}", body.Length);

                // Overwrites the same three Settings fields that RequestConsumer wrote, so the
                // request token values are replaced by the access token values.
                var collection = ParseQueryString(body);

                Settings.Token = collection["oauth_token"];
                Settings.TokenSecret = collection["oauth_token_secret"];
                Settings.TokenTTL = long.Parse(collection["xoauth_token_ttl"]);

                success();
            }, (exc) =>
            {
                try
                {
                    Settings.Reset_Tokens();
                }
                finally
                {
                    Handle_ErrorCase(exc, error);
                }
            });
        }

        /// <summary>
        /// Remove relation of consumer key to access tokens which have been granted.
        /// Revoke all grants with that consumer key.
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        private void RemoveConsumer(Action success = null, Action<LocalizedException> error = null)
        {
            CoreJsonRestRequest myReq = (CoreJsonRestRequest)AuthBuilder.BuildRestRequest_WithoutPostProcessing("/auth/invalidate", RequestBuilderServiceCore.RequestTypes.Post);
            AuthBuilder.Sign(myReq, SigningType.Invalidate);

            myReq.UpdateContentType(); //For some security reasons, it's better to send the nonce and signature not in URL

            m_Client.MakeRequest(myReq, (response) =>
            {
                // Credentials are reset on success and on failure alike. On failure,
                // Handle_ErrorCase may reset them again if the exception is an AuthExceptionNew.
                Settings.Reset_Credentials();

                success();
            }, (exc) =>
            {
                Settings.Reset_Credentials();

                Handle_ErrorCase(exc, error);
            });
        }
        #endregion Async events


        #region Helper methods
        /// <summary>
        /// Builds the dictionary from the regex matches in order. A string with no match gives an
        /// empty dictionary, a repeated key makes Add throw ArgumentException, and values are not
        /// URL-decoded.
        /// </summary>
        protected IReadOnlyDictionary<string, string> ParseQueryString(string Query)
        {
            var returnedVals = m_Regex.Match(Query);
            var queryString = new Dictionary<string, string>();

            while (returnedVals.Success)
            {
                queryString.Add(returnedVals.Groups[1].Value, returnedVals.Groups[2].Value);

                returnedVals = returnedVals.NextMatch();
            }

            return queryString;
        }

        private string Resolve_Credentials(string UserName, string Password)
        {
            // This is the JSON that RegisterConsumer encrypts. The user name and password are
            // placed as-is between the quotes.
            return "{ \"login_user\": \"" + UserName + "\", \"login_pass\": \"" + Password + "\" }";
        }

        private string Resolve_AppData(Platform_Types Platform, string Description, string Notes, int ApplicationVersion, string DeviceToken)
        {
            // Doubled braces become literal braces in string.Format. Placeholders {4} and {5} are
            // unquoted, so platform and application_version come out as JSON numbers, while {3}
            // carries DeviceToken as "uri".
            string template_data = "{{ \"title\": \"{0}\", \"description\": \"{1}\", \"notes\": \"{2}\", \"uri\": \"{3}\", \"platform\": {4}, \"application_version\": {5} }}";

            var title = "Mobile App";
            // IOS and ANDROID get their own titles. UNKNOWN, WINDOWS_PHONE and any other value
            // keep "Mobile App".
            switch (Platform)
            {
                case Platform_Types.UNKNOWN:
                    title = "Mobile App";
                    break;
                case Platform_Types.IOS:
                    title = "iOS App";
                    break;
                case Platform_Types.ANDROID:
                    title = "Android App";
                    break;
                case Platform_Types.WINDOWS_PHONE:
                    title = "Mobile App";
                    break;
            }

            // The platform is written as its enum's integer value. A null DeviceToken formats as
            // an empty string. Example: ANDROID, version 12 and no token give title "Android App",
            // uri "" and application_version 12.
            return string.Format(template_data, title, Description, Notes, DeviceToken, ((int)Platform).ToString(), ApplicationVersion);
        }
        #endregion Helper methods
    }
}
