/*
 * Raised by the change flow when a change call yields a null result.
 */
using System;
namespace Echo.Exceptions
{
	public class ResultEmptyException : System.Exception
	{
		public ResultEmptyException()
		{

		}
	}
}
