using System;
using System.Collections.Generic;
using System.Threading;
using com.rennefen.mns.formatchecker;
using com.rennefen.mns.formatchecker.intf;
using MelveLin.mns.checker;

namespace MelveLin.mns
{
	/// <summary>
	/// Парсер файлов формата МНС: запускает проверку XML-файла (well-formed, XSD, скрипты, период)
	/// средствами MNSFileParserInternal в фоновом потоке. Вызывающий ждет CheckCompleted и читает Errors.
	/// </summary>
	public class MNSFileParser
	{
		/// <summary>
		/// true - файл с заданной XSD-схемой проверяется только валидирующим SAX-парсером по этой схеме.
		/// </summary>
		public static bool UseVSAX = false;

		/// <summary>
		/// Каталог справочника КЛАДР.
		/// </summary>
		public static string KladrDir = "KLADR";

		protected MNSFileParserInternal parser;

		protected volatile bool checkCompleted = true;

		protected List<IMNSFormatError> errors = new List<IMNSFormatError>();

		public MNSFileParser(string xDescFolder)
		{
			parser = new MNSFileParserInternal(xDescFolder);
		}

		/// <summary>
		/// Проверка завершена (проверка идет асинхронно).
		/// </summary>
		public bool CheckCompleted
		{
			get { return checkCompleted; }
		}

		/// <summary>
		/// Ошибки последней проверки (пустой список - ошибок нет).
		/// </summary>
		public List<IMNSFormatError> Errors
		{
			get { return errors; }
		}

		/// <summary>
		/// Запускает проверку файла filename (содержимое content, либо читается с диска, если null).
		/// По окончании выставляет CheckCompleted и вызывает onCompleted.
		/// </summary>
		public virtual void checkXMLFile(string filename, byte[] content, string xsdFileName = "", EventHandler onCompleted = null)
		{
			checkCompleted = false;
			errors = new List<IMNSFormatError>();
			var thread = new Thread(() =>
			{
				List<IMNSFormatError> found = new List<IMNSFormatError>();
				try
				{
					MNSFormatError[] result;
					if (UseVSAX && !string.IsNullOrEmpty(xsdFileName))
						result = parser.checkXMLFile(filename, content ?? System.IO.File.ReadAllBytes(filename), xsdFileName);
					else if (content == null)
						result = parser.checkXMLFile(filename);
					else
						result = parser.checkXMLFile(filename, content);
					if (result != null)
						found.AddRange(result);
				}
				catch (Exception ex)
				{
					found.Add(new MNSFormatError("", "FATAL", "Критическая ошибка: " + ex.Message, 0, 0));
				}
				errors = found;
				checkCompleted = true;
				if (onCompleted != null)
					onCompleted(this, EventArgs.Empty);
			});
			thread.IsBackground = true;
			thread.Start();
		}
	}
}
