// Stand-in for the MvvmCross 6 Network plug-in (not served here): REST requests and clients that
// make real HTTP calls (HttpWebRequest, which .NET runs over HttpClient), so an HTTP error status
// arrives as a WebException carrying its HttpWebResponse. Bodies are JSON through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using MvvmCross.Base;
using Newtonsoft.Json;

namespace MvvmCross.Plugin.Network.Rest
{
    public class MvxRestRequest
    {
        public MvxRestRequest(string url, string verb = "GET", string accept = "application/json")
            : this(new Uri(url), verb, accept) { }

        public MvxRestRequest(Uri uri, string verb = "GET", string accept = "application/json")
        {
            Uri = uri;
            Verb = verb;
            Accept = accept;
            Headers = new Dictionary<string, string>();
        }

        public Uri Uri { get; set; }
        public string Verb { get; set; }
        public string Accept { get; set; }
        public string ContentType { get; set; }
        public Dictionary<string, string> Headers { get; set; }

        public virtual bool NeedsRequestStream => false;

        public virtual void ProcessRequestStream(Stream stream) { }
    }

    public class MvxJsonRestRequest<T> : MvxRestRequest where T : class
    {
        public MvxJsonRestRequest(string url, string verb = "POST", string accept = "application/json")
            : base(url, verb, accept)
        {
            ContentType = "application/json";
        }

        public T Body { get; set; }

        public override bool NeedsRequestStream => Body != null;

        public override void ProcessRequestStream(Stream stream)
        {
            // The body is serialized with JsonConvert directly in this stub, whereas MvvmCross
            // serializes it through the IMvxJsonConverter it resolves from IoC.
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Body));
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public class MvxRestResponse
    {
        public string Tag { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public CookieCollection CookieCollection { get; set; }
    }

    public class MvxStreamRestResponse : MvxRestResponse
    {
        public Stream Stream { get; set; }
    }

    public class MvxDecodedRestResponse<T> : MvxRestResponse
    {
        public T Result { get; set; }
    }

    public interface IMvxRestClient
    {
        void MakeRequest(MvxRestRequest restRequest, Action<MvxRestResponse> successAction, Action<Exception> errorAction);
        void MakeRequest(MvxRestRequest restRequest, Action<MvxStreamRestResponse> successAction, Action<Exception> errorAction);
    }

    public interface IMvxJsonRestClient
    {
        void MakeRequestFor<T>(MvxRestRequest restRequest, Action<MvxDecodedRestResponse<T>> successAction, Action<Exception> errorAction);
    }

    public class MvxRestClient : IMvxRestClient
    {
        // Runs the request synchronously; an exception thrown by the request or by the success
        // callback goes to the error callback.
        public void MakeRequest(MvxRestRequest restRequest, Action<MvxStreamRestResponse> successAction, Action<Exception> errorAction)
        {
            try
            {
                using (var response = Send(restRequest))
                using (var body = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(body);
                    body.Position = 0;
                    // Tag is never set here, so every response carries a null Tag, whereas
                    // MvvmCross copies the request's Tag into the response.
                    successAction(new MvxStreamRestResponse { StatusCode = response.StatusCode, CookieCollection = response.Cookies, Stream = body });
                }
            }
            catch (Exception ex)
            {
                errorAction?.Invoke(ex);
            }
        }

        public void MakeRequest(MvxRestRequest restRequest, Action<MvxRestResponse> successAction, Action<Exception> errorAction)
        {
            MakeRequest(restRequest, (MvxStreamRestResponse r) => successAction(r), errorAction);
        }

        protected HttpWebResponse Send(MvxRestRequest restRequest)
        {
#pragma warning disable SYSLIB0014
            var request = (HttpWebRequest)WebRequest.Create(restRequest.Uri);
#pragma warning restore SYSLIB0014
            request.Method = restRequest.Verb;
            request.Accept = restRequest.Accept;
            foreach (var header in restRequest.Headers)
                request.Headers[header.Key] = header.Value;
            if (restRequest.NeedsRequestStream)
            {
                request.ContentType = restRequest.ContentType;
                using (var stream = request.GetRequestStream())
                    restRequest.ProcessRequestStream(stream);
            }
            return (HttpWebResponse)request.GetResponse();
        }
    }

    public class MvxJsonRestClient : MvxRestClient, IMvxJsonRestClient
    {
        public Func<IMvxJsonConverter> JsonConverterProvider { get; set; } = () => Mvx.IoCProvider.Resolve<IMvxJsonConverter>();

        public void MakeRequestFor<T>(MvxRestRequest restRequest, Action<MvxDecodedRestResponse<T>> successAction, Action<Exception> errorAction)
        {
            MakeRequest(restRequest, (MvxStreamRestResponse response) =>
            {
                var text = new StreamReader(response.Stream).ReadToEnd();
                var result = JsonConverterProvider().DeserializeObject<T>(text);
                successAction(new MvxDecodedRestResponse<T> { StatusCode = response.StatusCode, CookieCollection = response.CookieCollection, Result = result });
            }, errorAction);
        }
    }
}
