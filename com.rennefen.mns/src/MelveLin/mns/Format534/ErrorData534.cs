namespace MelveLin.mns.Format534
{
	/// <summary>
	/// Сведения об ошибке формата 5.34: текст, код и имя файла, в котором она найдена.
	/// </summary>
	public class ErrorData534
	{
		public string ErrorText { get; set; }

		public string ErrorCode { get; set; }

		public string FileName { get; set; }

		public ErrorData534(string errorText, string errorCode, string fileName)
		{
			ErrorText = errorText;
			ErrorCode = errorCode;
			FileName = fileName;
		}
	}
}
