/*
 * Defines the three abstract plugin bases for the bank-guarantee notification: checking, creating
 * and editing. Each one calls base.init and then sets docType and code from FTSBGForm. Checking
 * reads the stored file and passes it to the version-specific parser from createParser. Creating
 * and editing build the transport XML with the version-specific generator from createGenerator,
 * then store it through FTSBGTransportFile.write. Creating stores it after insertion and editing
 * stores it after the edit.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using com.rennefen.mns.formatchecker;
using com.rennefen.mns.formatchecker.intf;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using CourierPluginBank.forms;
using CourierPluginBank.util;
using MelveLin.util;

namespace CourierPluginBank.plugins
{
    /// <summary>Транспортный файл уведомления (XML генератора версии, UTF-8) в хранилище под именем документа.</summary>
    static class FTSBGTransportFile
    {
        /// <summary>
        /// Serializes the XML to UTF-8 bytes and writes them to the file store under the document's
        /// Id and filename. It returns the same bytes so callers can reuse them without reading the
        /// file back.
        /// </summary>
        public static byte[] write(CourierEngine engine, CourierDocument document, XmlDocument xml)
        {
            byte[] content = XmlUtil.getXmlByteArray(xml, Encoding.UTF8, false, " ");
            // The store key is document.filename as it is at call time, so the file name must
            // already be final. The create plugin changes it to .xml before insertion.
            engine.getFileStore().writeFile(document.Id, document.filename, content);
            return content;
        }
    }

    /// <summary>Проверка уведомления схемой его версии (createParser).</summary>
    public abstract class CheckFTSBGDocPlugin : DefaultCheckDocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = FTSBGForm.DOC_TYPE;
            code = FTSBGForm.DOC_CODE;
        }

        protected abstract BankGarantFileParser createParser();

        public override bool check()
        {
            return check(engine.getFileStore().readFile(document.Id, document.filename, true));
        }

        public override bool check(byte[] content)
        {
            // A new list is made on each call, so messages from an earlier check never carry over
            // into this result.
            errors = new List<IMNSFormatError>();
            // Each parser message becomes one MNSFormatError with only its text filled in.
            foreach (string e in createParser().check(content))
                errors.Add(new MNSFormatError("", "", e, 0));
            // Returns true only when the parser reports nothing. The parser returns an empty list
            // rather than null when the schema check yields null.
            return errors.Count == 0;
        }
    }

    /// <summary>Создание уведомления: форма версии, затем транспортный XML генератора версии (createGenerator).</summary>
    public abstract class CreateFTSBGDocPlugin : DefaultCreateDocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = FTSBGForm.DOC_TYPE;
            code = FTSBGForm.DOC_CODE;
            docDescription = "Уведомление о выдаче банковской гарантии";
        }

        protected abstract BankGarantXmlGenerator createGenerator(FTSBGForm form);

        public override XmlDocument generateXMLForTransport(CourierDocumentBaseForm form)
        {
            // The cast assumes the create form is an FTSBGForm, so any other form type throws
            // InvalidCastException here.
            return createGenerator((FTSBGForm)form).generateXMLForTransport();
        }

        protected override void beforeDocumentInserted(CourierDocumentBaseForm form)
        {
            base.beforeDocumentInserted(form);
            // ChangeExtension replaces whatever extension is present. For example, "notice.tmp"
            // and "notice" both become "notice.xml", so the transport file is stored under an .xml
            // name.
            document.filename = Path.ChangeExtension(document.filename, ".xml");
        }

        protected override void afterDocumentInserted(CourierDocumentBaseForm form)
        {
            base.afterDocumentInserted(form);
            // Runs after the base hook. The file is written under the .xml name set in
            // beforeDocumentInserted.
            FTSBGTransportFile.write(engine, document, generateXMLForTransport(form));
        }
    }

    /// <summary>Редактирование уведомления: после формы транспортный XML формируется заново.</summary>
    public abstract class EditFTSBGDocPlugin : DefaultEditDocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = FTSBGForm.DOC_TYPE;
            code = FTSBGForm.DOC_CODE;
        }

        protected abstract BankGarantXmlGenerator createGenerator(FTSBGForm form);

        public override XmlDocument generateXMLForTransport(CourierDocumentBaseForm form)
        {
            return createGenerator((FTSBGForm)form).generateXMLForTransport();
        }

        protected override void afterEdit(CourierDocumentBaseForm form, XmlNode docnode)
        {
            base.afterEdit(form, docnode);
            // Regenerates the whole transport file from the edited form and overwrites the stored
            // one. Because the generator stamps ДатаФорм with today's date, every edit also
            // refreshes that attribute.
            FTSBGTransportFile.write(engine, document, generateXMLForTransport(form));
        }
    }
}
