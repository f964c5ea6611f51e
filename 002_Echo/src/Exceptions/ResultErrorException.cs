/*
 * Carries the error number and message a change result reported; the base exception message is
 * left at its default.
 */
using System;
namespace Echo.Exceptions
{
	public class ResultErrorException : System.Exception
	{
		public int ErrorNumber { get; set; }
		public string ErrorMessage { get; set; }

		public ResultErrorException(int Error_Number, string Error_Message)
		{
			this.ErrorNumber = Error_Number;
			this.ErrorMessage = Error_Message;
		}
	}
}
