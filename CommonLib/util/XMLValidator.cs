/*
 * Checks an XML document, passed as text or as a file path, against one XSD schema and gathers the
 * problems as text instead of throwing. Validate clears the previous result, then reads the
 * document to its end so the reader fires validation events. Those events and any caught parse or
 * schema exception all go through add, which counts each one and appends one line for it. Read
 * CountErrors and ErrorMessage after Validate returns.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace CommonLib.util
{
    /// <summary>
    /// Проверка xml (файл или текст) по схеме xsd; ошибки собираются, а не бросаются.
    /// </summary>
    public class XMLValidator
    {
        string xml, xsdPath;
        StringBuilder sb = new StringBuilder();

        public XMLValidator(string xmlFileOrText, string xsdPath)
        {
            xml = xmlFileOrText;
            this.xsdPath = xsdPath;
        }

        public int CountErrors { get; private set; }

        public string ErrorMessage { get { return sb.ToString(); } }

        public string getErrorText()
        {
            return ErrorMessage;
        }

        public void Validate()
        {
            sb.Clear();
            CountErrors = 0;
            XmlReaderSettings st = new XmlReaderSettings();
            st.ValidationType = ValidationType.Schema;
            st.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            st.XmlResolver = new XmlUrlResolver();
            st.DtdProcessing = DtdProcessing.Ignore;
            st.ValidationEventHandler += (s, e) => add(e.Severity + " (" + e.Exception.LineNumber + "," + e.Exception.LinePosition + "): " + e.Message);
            try
            {
                st.Schemas.Add(null, xsdPath);
                // Text is recognised by its first non-blank character being '<'; any other value
                // is opened as a file path or URI.
                bool isText = xml.TrimStart().StartsWith("<");
                using (XmlReader r = isText ? XmlReader.Create(new StringReader(xml), st) : XmlReader.Create(xml, st))
                {
                    while (r.Read()) { }
                }
            }
            catch (XmlException ex)
            {
                // Malformed XML stops the reading here and is recorded as one more error rather
                // than thrown.
                add(ex.Message);
            }
            catch (XmlSchemaException ex)
            {
                add(ex.Message);
            }
        }

        void add(string s)
        {
            CountErrors++;
            sb.AppendLine(s);
        }
    }
}
