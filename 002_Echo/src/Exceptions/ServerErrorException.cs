using System;
using System.IO;
using System.Net;
using System.Text;
using MvvmCross;
using MvvmCross.Base;

namespace Echo.Exceptions
{
	/// <summary>
	/// Wraps any WebException except ConnectFailure. Message is computed from the inner exception
	/// and response, not from the empty base message.
	/// </summary>
	public class ServerErrorException : System.Exception
	{
		public ServerErrorException(WebException BaseException) : base(String.Empty, BaseException)
		{

		}

		/// <summary>
		/// Both properties assume a response of type HttpWebResponse.
		/// </summary>
		public HttpStatusCode ResponseStatusCode { get => ((this.InnerException as WebException).Response as HttpWebResponse).StatusCode; }
		public string ResponseStatusDescription { get => ((this.InnerException as WebException).Response as HttpWebResponse).StatusDescription; }
		public bool IsProtocolError {
			get => (this.InnerException as WebException).Status == WebExceptionStatus.ProtocolError;
		}
		public bool IsServerError
		{
			get
			{
				var webException = this.InnerException as WebException;
				// Only a protocol error with HTTP 500 counts as a server error.
				return (this.IsProtocolError == true && webException.Response != null
					&& webException.Response.GetType() == typeof(HttpWebResponse)
					&& (webException.Response as HttpWebResponse).StatusCode == HttpStatusCode.InternalServerError);
			}
		}
		public ErrorResponse ServerError
		{
			get
			{
				if (!this.IsServerError) return null;

				string serverResponse;
				// Reads the response stream again on every access, and Message calls this too.
				using (var reader = new StreamReader((this.InnerException as WebException).Response.GetResponseStream()))
				{
					serverResponse = reader.ReadToEnd();
				}

				var request_ex = Mvx.IoCProvider.Resolve<IMvxJsonConverter>().DeserializeObject<ErrorResponse>(serverResponse);
				return request_ex;
			}
		}
		public override string Message
		{
			get
			{
				var result = new StringBuilder();

				if (this.IsServerError)
				{
					var serverException = this.ServerError;
					if (serverException != null && serverException.IsError)
					{
						result.AppendLine("Server response error: ");
						result.AppendLine("Code: " + serverException.ErrorNumber.ToString());
						result.AppendLine("Message: " + serverException.ErrorMessage);
					}
					else
					{
						result.AppendLine("Server response unknown error.");
					}
				}
				else if (this.IsProtocolError)
				{
					result.AppendLine("Protocol Error: ");
					// For a 404 this gives "Code: 404 - NotFound".
					result.AppendLine("Code: " + ((int)this.ResponseStatusCode).ToString() + " - " + this.ResponseStatusCode.ToString());
					result.AppendLine("Description: " + this.ResponseStatusDescription);
				}
				else
				{
					result.AppendLine(this.InnerException.GetType().ToString());
					result.AppendLine(this.InnerException.Message);
				}

				return result.ToString();
			}
		}
	}
}
