using MvvmCross.Base;
using Newtonsoft.Json;

namespace Echo.Services.Network.ChangeData
{
	/// <summary>
	/// Returned by the REST service for changes; an IsError result is turned into
	/// ResultErrorException.
	/// </summary>
	public class ChangeResult
	{
		public bool IsError { get; set; }
		public int ErrorNumber { get; set; }
		public string ErrorMessage { get; set; }
		/// <summary>
		/// Set NewID only if data is created and a new id is returned by rest service!
		/// This value is used to set new entity id or maybe it is used to reload the produced entity online
		/// </summary>
		/// <value>The new ID.</value>
		public int NewID { get; set; }

		public ChangeResult()
		{

		}
	}
}
