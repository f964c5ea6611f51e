/*
 * Wraps the WebException from a REST call and turns its HTTP response into readable text. The
 * status properties read the wrapped response directly, and Message reads them only on its
 * protocol-error branch. IsServerError narrows protocol errors to HTTP 500, and only then does
 * ServerError parse the response body as an ErrorResponse through the MvvmCross JSON converter.
 * Message picks one of three texts: the parsed server error, the status code with its description,
 * or the inner exception's type and message.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using MvvmCross;
using MvvmCross.Base;

namespace Echo.Exceptions
{
	public class ServerErrorException : System.Exception
	{
		public ServerErrorException(WebException BaseException) : base(String.Empty, BaseException)
		{

		}

		/// <summary>
		/// Reads the status straight from the wrapped response; Message uses this and the
		/// description only after IsProtocolError is true.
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
				// True only for a ProtocolError whose response is exactly an HttpWebResponse with
				// status 500; a 404, for example, fails the last test, so Message takes the
				// protocol-error branch instead.
				return (this.IsProtocolError == true && webException.Response != null
					&& webException.Response.GetType() == typeof(HttpWebResponse)
					&& (webException.Response as HttpWebResponse).StatusCode == HttpStatusCode.InternalServerError);
			}
		}
		private ErrorResponse m_ServerError;
		public ErrorResponse ServerError
		{
			get
			{
				if (!this.IsServerError) return null;
				// The response stream can be read once, so the error is kept after the first
				// access; Message reads it too.
				if (m_ServerError != null) return m_ServerError;

				string serverResponse;
				using (var reader = new StreamReader((this.InnerException as WebException).Response.GetResponseStream()))
				{
					serverResponse = reader.ReadToEnd();
				}

				// The converter is resolved from the MvvmCross IoC container; the parsed object is
				// kept in m_ServerError so later reads skip the stream.
				m_ServerError = Mvx.IoCProvider.Resolve<IMvxJsonConverter>().DeserializeObject<ErrorResponse>(serverResponse);
				return m_ServerError;
			}
		}
		public override string Message
		{
			get
			{
				var result = new StringBuilder();

				if (this.IsServerError)
				{
					var serverError = this.ServerError;
					// A 500 whose body parsed to null or has error false still counts as a server
					// error but only gets the generic text.
					if (serverError != null && serverError.IsError)
					{
						result.AppendLine("Server response error: ");
						result.AppendLine("Code: " + serverError.ErrorNumber.ToString());
						result.AppendLine("Message: " + serverError.ErrorMessage);
					}
					else
					{
						result.AppendLine("Server response unknown error.");
					}
				}
				else if (this.IsProtocolError)
				{
					result.AppendLine("Protocol Error: ");
					// The numeric code comes first, then the enum name; a 404, for example, gives
					// "Code: 404 - NotFound".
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
