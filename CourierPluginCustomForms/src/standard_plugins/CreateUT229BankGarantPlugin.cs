/*
 * Creates UT229 documents with code 1114319 and adds one extra step after creation. Once the base
 * plugin has made the document, it reloads the record by DOC_ID. If the record is already in
 * CHECKED state, it has the document's own plugin run the CREATE_OPIS_FOR_BANK_GARANT action.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.standard_plugins {
    [CourierDocPlugin]
    public class CreateUT229BankGarantPlugin : CreateUT229DocPlugin {
        protected override void init() {
            base.init();

            docType = "UT229";
            code = "1114319";
        }

        /// <summary>
        /// The empty override means creating this document never adds a warrant.
        /// </summary>
        public override void addWarrantIfNeed(String TaxCode2, String TaxCode1) { }

        public override int? createDoc(string doctype, string code, string version, CourierDocument docToClone) {
            // The version is stored on the plugin before base creation, so the base logic sees the
            // version the caller passed in.
            this.version = version;
            int? res = base.createDoc(doctype, code, version, docToClone);
            if (res.HasValue) {
                // The record is read again from the database so that its state reflects what base
                // creation wrote.
                CourierDocument doc = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", res);
                XmlNode docNode = doc.getDocumentXmlNode();
                // The follow-up action runs only for CHECKED documents; any other state returns
                // the new id unchanged.
                if (doc.state == "CHECKED") {
                    ((IGenericArmDocumentPlugin)doc.getDocPlugin()).performAction("CREATE_OPIS_FOR_BANK_GARANT", "");
                }
            }
            return res;
        }
    } 
}
