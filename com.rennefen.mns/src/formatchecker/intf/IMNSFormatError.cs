namespace com.rennefen.mns.formatchecker.intf
{
	/// <summary>
	/// Ошибка формата, найденная при проверке файла: строка, позиция и текст.
	/// </summary>
	public interface IMNSFormatError
	{
		int getErrorLine();

		int getErrorCol();

		string getErrorDesc();
	}
}
