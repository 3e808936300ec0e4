using java.util;

namespace com.rennefen.mns.formatchecker.doc
{
	/// <summary>
	/// Сводка по проверенному файлу формата МНС: заголовок файла и сведения о плательщиках его документов.
	/// </summary>
	public class SimpleMNSFileInfo : java.lang.Object
	{
		protected internal Map fileHeader;
		protected internal List payers = new ArrayList();

		public SimpleMNSFileInfo(Map fileHeader)
		{
			this.fileHeader = fileHeader;
		}

		public virtual Map getFileHeader() { return fileHeader; }

		public virtual List getPayers() { return payers; }
	}

	/// <summary>
	/// Плательщик документа: реквизиты, заголовки его форм, списки КБК и ОКАТО.
	/// </summary>
	public class SimpleMNSPayer : java.lang.Object
	{
		protected internal Map payerInfo;
		protected internal List formHeaders = new ArrayList();
		protected internal List kbkLists = new ArrayList();
		protected internal List okatoLists = new ArrayList();

		public SimpleMNSPayer(Map payerInfo)
		{
			this.payerInfo = payerInfo;
		}

		public virtual Map getPayerInfo() { return payerInfo; }

		public virtual List getFormHeaders() { return formHeaders; }

		public virtual List getKbkLists() { return kbkLists; }

		public virtual List getOkatoLists() { return okatoLists; }
	}
}
