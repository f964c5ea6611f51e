/*
 * Adapts an MvvmCross JSON request so it can send form parameters instead of a JSON body.
 * Request_Parameters holds those parameters, and UpdateContentType applies them. When parameters
 * are set, a GET gets them in its URL query, and any other verb writes them form-encoded through
 * NeedsRequestStream and ProcessRequestStream. Without parameters, the base JSON behaviour is
 * used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network
{
    /// <summary>
    /// JSON request that can carry form parameters instead. With parameters set, UpdateContentType
    /// switches it to a form-encoded body; a GET, which has no body, takes them in its query string.
    /// </summary>
    public class CoreJsonRestRequest : MvxJsonRestRequest<object>
    {
        private const string FormContentType = "application/x-www-form-urlencoded";
        private Uri m_BaseUri;

        public CoreJsonRestRequest(string url, string verb, string accept) : base(url, verb, accept)
        {
            // The Uri as constructed. UpdateContentType always rebuilds Uri from this, so calling
            // it twice never appends the query twice, and a Uri assigned after construction is
            // replaced by that call.
            m_BaseUri = Uri;
        }

        public Dictionary<string, dynamic> Request_Parameters { get; set; }

        private bool HasParameters => Request_Parameters != null && Request_Parameters.Count > 0;

        private bool InQuery => Verb == "GET";

        public void UpdateContentType()
        {
            ContentType = HasParameters ? FormContentType : "application/json";
            // Keeps any query already in the URL. A base with "?x=1" and the parameters {a: 1}
            // becomes "?x=1&a=1".
            Uri = HasParameters && InQuery
                ? new Uri(m_BaseUri + (m_BaseUri.Query.Length > 0 ? "&" : "?") + EncodeParameters())
                : m_BaseUri;
        }

        /// <summary>
        /// With parameters, only a non-GET gets a body. Without parameters, the base class decides.
        /// </summary>
        public override bool NeedsRequestStream => HasParameters ? !InQuery : base.NeedsRequestStream;

        public override void ProcessRequestStream(Stream stream)
        {
            // Without parameters, the base class writes its JSON body.
            if (!HasParameters)
            {
                base.ProcessRequestStream(stream);
                return;
            }
            var bytes = Encoding.UTF8.GetBytes(EncodeParameters());
            stream.Write(bytes, 0, bytes.Length);
        }

        private string EncodeParameters()
        {
            // Keys and values are URL-encoded with spaces as "+". Convert.ToString turns a null
            // value into an empty string, giving "key=".
            return string.Join("&", Request_Parameters.Select(p =>
                WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(Convert.ToString((object)p.Value))));
        }
    }
}
