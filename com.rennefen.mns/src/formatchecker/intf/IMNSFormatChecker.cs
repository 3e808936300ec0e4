namespace com.rennefen.mns.formatchecker.intf
{
	/// <summary>
	/// Проверка файла формата МНС целиком; отдает справочник форматов проверщикам документов.
	/// </summary>
	public interface IMNSFormatChecker
	{
		MNSFormatCache getSchemaCache();
	}

	/// <summary>
	/// Проверка файла: заголовок файла и документы в нем.
	/// </summary>
	public interface IMNSBasicFormatChecker
	{
		java.util.List checkDocument();

		java.util.Map getFileHeaderInfo();

		doc.SimpleMNSFileInfo getFileDigest();
	}

	/// <summary>
	/// Проверка одного документа (формы) в файле.
	/// </summary>
	public interface IMNSFormChecker
	{
		java.util.List checkFormat();

		doc.SimpleMNSPayer getPayerInfo();
	}
}
