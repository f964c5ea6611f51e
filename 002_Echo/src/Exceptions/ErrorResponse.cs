/*
 * Shape of a server's JSON error body; JsonProperty maps the short wire keys onto these
 * properties.
 */
using Newtonsoft.Json;

namespace Echo.Exceptions
{
	public class ErrorResponse
	{
		[JsonProperty("error")]
		public bool IsError { get; set; }

		[JsonProperty("errorno")]
		public int ErrorNumber { get; set; }

		[JsonProperty("errormsg")]
		public string ErrorMessage { get; set; }
	}
}
