/*
 * Edit plugin for the 1160200 form that adds no warrant. After the base afterEdit runs, it copies
 * the file name shown in the form's FileNDSLabel into the document XML as the ФайлНДС header.
 */
using System;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using Courier.NET.engine;
using System.Xml;
using Courier.NET.VisualComponents;
using System.Windows.Forms;

namespace CourierPluginCustomForms.standard_plugins
{
    public class EditOTTRNDSPlugin : EditUT229Plugin534
    {

        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1160200";
        }

        protected override void afterEdit(CourierDocumentBaseForm form, XmlNode docnode)
        {
            base.afterEdit(form, docnode);
            Form1160200 f1200 = form as Form1160200;

            string FileNDS =  f1200.FileNDSLabel.Text;
            
            // An empty label writes no header; OTTRNDSDocPlugin.performCreateOpis reads this
            // header back as the original NDS file name.
            if (!String.IsNullOrEmpty(FileNDS))
                this.document.addXmlDocHeader(docnode, "ФайлНДС", FileNDS, true);

        }
        protected override void addWarrantIfNeeded(string TaxCode2, string TaxCode1)
        {
            //ничего не делаем для отказа
        }
       
 
    }
}
