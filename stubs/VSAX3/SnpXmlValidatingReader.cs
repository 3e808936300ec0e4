// Stand-in for the VSAX3 validating reader (outside library, not served): validates a stream against an
// XmlSchemaSet through System.Xml's XSD validation and keeps the errors with the XPath of the element they
// were found at. Only the members LorveTecLib calls.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace VSAX3
{
    public enum EVsaxValidateType { VSAX_XS }

    public class ErrorsStruct
    {
        public string IdDocNaim;
        public string ErrorCode;
        public string ErrorText;
        public string Value;
        public string XPath;
    }

    public interface IVsaxErrorHandler
    {
        List<ErrorsStruct> Errors { get; }
    }

    class ErrorHandler : IVsaxErrorHandler
    {
        public List<ErrorsStruct> Errors { get; } = new List<ErrorsStruct>();
    }

    public class SnpXmlValidatingReader
    {
        public EVsaxValidateType ValidatingType { get; set; }
        /// <summary>Most errors kept; 0 means no limit.</summary>
        public int ErrorCounter { get; set; }
        public IVsaxErrorHandler ErrorHandler { get; private set; } = new ErrorHandler();

        XmlReader reader;

        public void Validate(Stream xml, string docName, XmlSchemaSet schemas)
        {
            var errors = ErrorHandler.Errors;
            errors.Clear();
            // Errors raised while an element is read get its path once the read is over.
            var pending = new List<ErrorsStruct>();
            var path = new List<string>();
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = schemas };
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += (s, e) =>
            {
                if (ErrorCounter > 0 && errors.Count + pending.Count >= ErrorCounter) return;
                var r = (XmlReader)s;
                bool atr = r.NodeType == XmlNodeType.Attribute;
                pending.Add(new ErrorsStruct
                {
                    IdDocNaim = docName,
                    ErrorCode = e.Severity.ToString(),
                    ErrorText = e.Message,
                    Value = atr || r.NodeType == XmlNodeType.Text ? r.Value : "",
                    XPath = atr ? "@" + r.Name : null
                });
            };
            reader = XmlReader.Create(xml, settings);
            try
            {
                while (reader.Read())
                {
                    bool element = reader.NodeType == XmlNodeType.Element;
                    if (element) path.Add(reader.Name);
                    string cur = "/" + string.Join("/", path);
                    foreach (var p in pending) p.XPath = p.XPath == null ? cur : cur + "/" + p.XPath;
                    errors.AddRange(pending);
                    pending.Clear();
                    if (element && reader.IsEmptyElement || reader.NodeType == XmlNodeType.EndElement)
                        path.RemoveAt(path.Count - 1);
                }
            }
            catch (XmlException ex)
            {
                errors.Add(new ErrorsStruct { IdDocNaim = docName, ErrorCode = "XmlException", ErrorText = ex.Message, Value = "", XPath = "/" + string.Join("/", path) });
            }
        }

        public void Close()
        {
            if (reader != null) reader.Close();
        }
    }
}
