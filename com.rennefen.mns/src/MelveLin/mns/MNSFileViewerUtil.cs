using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using com.rennefen.mns.formatchecker;
using com.rennefen.mns.xmlchecker;

namespace MelveLin.mns
{
	/// <summary>
	/// Просмотр файлов формата МНС: XML-файл преобразуется в HTML шаблоном XDesc/view/&lt;КНД&gt;_&lt;версия&gt;[_вид].xsl
	/// (функции расширения XSLT - com.rennefen.mns.xsltutil: JavaScript, Reference, TextUtil), без шаблона
	/// файл показывается как есть. Результат пишется во временную папку и открывается программой по умолчанию.
	/// </summary>
	public static class MNSFileViewerUtil
	{
		/// <summary>
		/// Папка описаний форматов с шаблонами просмотра (view) и справочниками (ref).
		/// </summary>
		public static string XDescFolder = "XDesc";

		public static void viewFile(string fileName, byte[] content, bool openFile)
		{
			string path = writeTemp(Path.GetFileName(fileName), content);
			if (openFile)
				open(path);
		}

		public static void viewXMLMNSFile(string fileName, byte[] content, bool openFile)
		{
			viewXMLMNSFile(fileName, content, openFile, "");
		}

		/// <summary>
		/// КНД и версия формата берутся из заголовка файла; viewKind - вид просмотра (суффикс имени шаблона).
		/// </summary>
		public static void viewXMLMNSFile(string fileName, byte[] content, bool openFile, string viewKind)
		{
			MNSFormatCache cache = new MNSFormatCache(XDescFolder);
			cache.loadLifespan();
			MNSXMLHeaderReader hr = MNSXMLHeaderReaderFactory.createHeaderReader(fileName, cache);
			hr.parseHeaders(content);
			string version = hr.getFormatVersion() + (string.IsNullOrEmpty(viewKind) ? "" : "_" + viewKind);
			string html = transform(Path.GetFileName(fileName), content, hr.getKnd(), version, "");
			if (html == null)
				viewFile(fileName, content, openFile);
			else if (openFile)
				open(html);
		}

		/// <summary>
		/// HTML-представление файла xmlFileName (или content, если задан) шаблоном формата knd/version;
		/// index передается шаблону параметром index. Возвращает имя HTML-файла, "" - шаблона нет.
		/// </summary>
		public static string viewXMLMNSFileOnlyHtml(string xmlFileName, byte[] content, string knd, string version, string index, bool openFile)
		{
			string html = transform(Path.GetFileName(xmlFileName), content ?? File.ReadAllBytes(xmlFileName), knd, version, index);
			if (html == null)
				return "";
			if (openFile)
				open(html);
			return html;
		}

		private static string transform(string fileName, byte[] content, string knd, string version, string index)
		{
			string xsl = Path.Combine(Path.Combine(XDescFolder, "view"), knd + "_" + version + ".xsl");
			if (!File.Exists(xsl))
				return null;
			XslCompiledTransform xslt = new XslCompiledTransform();
			xslt.Load(xsl, new XsltSettings(true, false), new XmlUrlResolver());
			XsltArgumentList args = new XsltArgumentList();
			args.AddParam("index", "", index ?? "");
			args.AddExtensionObject("xalan://com.rennefen.mns.xsltutil.JavaScript", new com.rennefen.mns.xsltutil.JavaScript());
			args.AddExtensionObject("xalan://com.rennefen.mns.xsltutil.Reference", new com.rennefen.mns.xsltutil.Reference());
			args.AddExtensionObject("xalan://com.rennefen.mns.xsltutil.TextUtil", new com.rennefen.mns.xsltutil.TextUtil());
			com.rennefen.mns.xsltutil.Reference.refPath = Path.Combine(XDescFolder, "ref") + Path.DirectorySeparatorChar;
			string html = Path.Combine(tempDir(), Path.GetFileNameWithoutExtension(fileName) + ".html");
			using (XmlReader input = XmlReader.Create(new MemoryStream(content)))
			using (FileStream output = File.Create(html))
				xslt.Transform(input, args, output);
			return html;
		}

		private static string tempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "MNSView");
			Directory.CreateDirectory(dir);
			return dir;
		}

		private static string writeTemp(string name, byte[] content)
		{
			string path = Path.Combine(tempDir(), name);
			File.WriteAllBytes(path, content);
			return path;
		}

		private static void open(string path)
		{
			MelveLin.engine.GenericArmEngine.viewInShell(path);
		}
	}
}
