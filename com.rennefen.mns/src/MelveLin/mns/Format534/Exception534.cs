using System;

namespace MelveLin.mns.Format534
{
	/// <summary>
	/// Ошибка обработки документа по формату 5.34 с кодом ошибки формата (например "0100100000").
	/// </summary>
	public class Exception534 : Exception
	{
		public string ErrorCode { get; protected set; }

		public Exception534(string message, string errorCode)
			: base(message)
		{
			ErrorCode = errorCode;
		}

		public Exception534(string message, string errorCode, Exception innerException)
			: base(message, innerException)
		{
			ErrorCode = errorCode;
		}

		/// <summary>
		/// Код ошибки исключения: его собственный для Exception534, иначе "0000000000".
		/// </summary>
		public static string getErrorCode(Exception ex)
		{
			var e534 = ex as Exception534;
			return e534 != null ? e534.ErrorCode : "0000000000";
		}
	}
}
