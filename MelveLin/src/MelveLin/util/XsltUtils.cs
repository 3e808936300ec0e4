using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Xsl;

namespace MelveLin.util
{
    /// <summary>
    /// XSLT-преобразования (предпросмотр документов в HTML). Работают через XslCompiledTransform, то есть с
    /// шаблонами XSLT 1.0; шаблоны, подготовленные для XSLT 2.0 (Saxon), здесь не исполняются - их загрузка
    /// дает ошибку XsltException, которую вызывающий код показывает пользователю.
    /// </summary>
    public static class XsltUtils
    {
        private static readonly Dictionary<string, XslCompiledTransform> compiledCache = new Dictionary<string, XslCompiledTransform>();

        /// <summary>
        /// Однократное преобразование xml шаблоном xsl; результат - в кодировке, заданной xsl:output шаблона
        /// </summary>
        public static byte[] transform(byte[] xml, byte[] xsl)
        {
            return transformCompiledDummy(xml, loadPreparedSheetDummy(xsl));
        }

        /// <summary>
        /// То же, что transform, но скомпилированный шаблон запоминается (по MD5 содержимого) и повторно не компилируется
        /// </summary>
        public static byte[] transformCompiled(byte[] xml, byte[] xsl)
        {
            string key = CryptUtils.calcMD5(xsl);
            XslCompiledTransform sheet;
            lock (compiledCache)
            {
                if (!compiledCache.TryGetValue(key, out sheet))
                {
                    sheet = (XslCompiledTransform)loadPreparedSheetDummy(xsl);
                    compiledCache[key] = sheet;
                }
            }
            return transformCompiledDummy(xml, sheet);
        }

        /// <summary>
        /// Компилирует шаблон; возвращаемый объект передается в transformCompiledDummy
        /// </summary>
        public static object loadPreparedSheetDummy(byte[] xsl)
        {
            XslCompiledTransform sheet = new XslCompiledTransform();
            using (XmlReader reader = XmlReader.Create(new MemoryStream(xsl), new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore }))
            {
                sheet.Load(reader, new XsltSettings(true, false), new XmlUrlResolver());
            }
            return sheet;
        }

        public static byte[] transformCompiledDummy(byte[] xml, object sheet)
        {
            XslCompiledTransform xslt = (XslCompiledTransform)sheet;
            using (MemoryStream output = new MemoryStream())
            {
                using (XmlReader input = XmlReader.Create(new MemoryStream(xml), new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore }))
                using (XmlWriter writer = XmlWriter.Create(output, xslt.OutputSettings))
                {
                    xslt.Transform(input, writer);
                }
                return output.ToArray();
            }
        }
    }
}
