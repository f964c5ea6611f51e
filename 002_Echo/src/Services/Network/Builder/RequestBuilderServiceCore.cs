/*
 * Builds MvvmCross REST requests with a JSON content type against a base URL that a subclass
 * supplies. Each CRUD helper asks a capability object for its path, joins it to the base URL, maps
 * the request type to an HTTP verb and hands any body to BuildRestRequest. That method lets a
 * subclass adjust the request in PostProcessingRequest before the content type is refreshed; the
 * _WithoutPostProcessing variant skips the hook. GetBaseUrl strips the path from the base URL,
 * leaving scheme and host.
 */
using System;
using Echo.Contracts;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.Builder
{
	public abstract class RequestBuilderServiceCore : IRequestBuilderService
	{
		public enum RequestTypes
		{
			Get = 0,
			Put = 1,
			Post = 2,
			Patch = 3,
			Delete = 4,
		}

		/// <summary>
		/// Root that every relative path is joined to; GetBaseUrl also derives the host part from
		/// it.
		/// </summary>
		protected abstract string BASE_URL { get; }

		public RequestBuilderServiceCore()
		{

		}

		private string GetRequestType(RequestTypes Request_Type)
		{
			// The upper-cased enum name becomes the verb, so Patch gives "PATCH"; an undefined
			// value has no name, so ToUpper is called on null and throws.
			var type_str = Enum.GetName(Request_Type.GetType(), Request_Type);
			return type_str.ToUpper();
		}

		/// <summary>
		/// Joins the two parts with exactly one slash: "a/" + "/b" and "a" + "b" both give "a/b",
		/// and "a/" + "b" is kept as it is.
		/// </summary>
		private string MergeURL(string Base, string Path)
		{
			var base_ends_with_slash = Base.EndsWith("/");
			var path_starts_with_slash = Path.StartsWith("/");

			if (base_ends_with_slash && path_starts_with_slash)
			{
				return Base + Path.Substring(1);
			}
			else if (!base_ends_with_slash && !path_starts_with_slash)
			{
				return Base + "/" + Path;
			}
			
			return Base + Path;
		}

		private string ConcatBaseUrl(string URL_Params)
		{
			return MergeURL(BASE_URL, URL_Params);
		}

		public MvxRestRequest BuildRestRequest(string URL_Params, RequestTypes Request_Type, object Request_Object = null)
		{
			var newRequest = new Echo.Services.Network.CoreJsonRestRequest(this.ConcatBaseUrl(URL_Params), this.GetRequestType(Request_Type), "application/json");
			newRequest.Body = Request_Object;

			// The hook runs after Body is set and before UpdateContentType, so UpdateContentType
			// sees whatever the hook changed.
			this.PostProcessingRequest(newRequest);

			newRequest.UpdateContentType();

			return newRequest;
		}

		public MvxRestRequest BuildRestRequest_WithoutPostProcessing(string URL_Params, RequestTypes Request_Type, object Request_Object = null)
		{
			var newRequest = new Echo.Services.Network.CoreJsonRestRequest(this.ConcatBaseUrl(URL_Params), this.GetRequestType(Request_Type), "application/json") { Body = Request_Object };

			newRequest.UpdateContentType();

			return newRequest;
		}

		public MvxRestRequest Get(int id, IRequestable Capability)
		{
			// A null capability, including one that failed the "as" cast in the change and query
			// classes, is rejected here with a plain Exception.
			Boolean Supported = Capability != null;
			if (!Supported) { throw new Exception("Capability does not support this request method"); }

			var url_param = Capability.ResourcePath(id);

			return this.BuildRestRequest(url_param, RequestTypes.Get);
		}

		public MvxRestRequest Collection(ICollectable Capability)
		{
			Boolean Supported = Capability != null;
			if (!Supported) { throw new Exception("Capability does not support this request method"); }

			var url_param = Capability.CollectionPath();

			return this.BuildRestRequest(url_param, RequestTypes.Get);
		}

		public MvxRestRequest Collection(int limit, int offset, IPaginatable Capability)
		{
			Boolean Supported = Capability != null;
			if (!Supported) { throw new Exception("Capability does not support this request method"); }

			var url_param = Capability.CollectionPath(limit, offset);

			return this.BuildRestRequest(url_param, RequestTypes.Get);
		}

		public MvxRestRequest Create(ICreatable Capability, object Request_Object)
		{
			Boolean Supported = Capability != null;
			if (!Supported) { throw new Exception("Capability does not support this request method"); }

			var url_param = Capability.CreatePath();

			return this.BuildRestRequest(url_param, RequestTypes.Post, Request_Object);
		}

		public MvxRestRequest Update(int id, IUpdateable Capability, object Request_Object)
		{
			Boolean Supported = Capability != null;
			if (!Supported) { throw new Exception("Capability does not support this request method"); }

			var url_param = Capability.UpdatePath(id);

			// Updates are sent as PATCH, not PUT.
			return this.BuildRestRequest(url_param, RequestTypes.Patch, Request_Object);
		}

		public MvxRestRequest Delete(int id, IDeletable Capability, object Request_Object)
		{
			Boolean Supported = Capability != null;
			if (!Supported) { throw new Exception("Capability does not support this request method"); }

			var url_param = Capability.DeletePath(id);

			// A DELETE may carry a body; Request_Object is passed through the same way as for
			// create and update.
			return this.BuildRestRequest(url_param, RequestTypes.Delete, Request_Object);
		}

		/// <summary>
		/// Empty by default; a subclass overrides it to change each request built through
		/// BuildRestRequest.
		/// </summary>
		virtual protected void PostProcessingRequest(CoreJsonRestRequest NewCreatedRequest)
		{
		}

		public string GetBaseUrl()
		{
			int api_pos = BASE_URL.IndexOf("/", BASE_URL.LastIndexOf("://") + 3);
			if (api_pos > 0)
			{
				return BASE_URL.Substring(0, api_pos);
			}
			else
			{
				return BASE_URL;
			}
		}
	}
}
