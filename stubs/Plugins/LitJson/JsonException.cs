// Stand-in for LitJson's JsonException: thrown by JsonMapper when the text is not valid JSON or
// a value does not fit the member it is read into (decopriBaseApi catches it).
using System;

namespace LitJson
{
	public class JsonException : ApplicationException
	{
		public JsonException()
		{
		}

		public JsonException(string message) : base(message)
		{
		}

		public JsonException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
