/*
 * Creates a document of type UT229 with code 1160200 as a reply to an incoming document whose
 * filename starts with ON_INFSOOB_ or ON_DOCNPNO_. createDoc takes a tax code from the filename,
 * picks one request attachment, looks up the original NDS document it refers to, then delegates
 * creation to the base plugin and records both files in the new document's XML header and history.
 * The chosen attachment, NDS document and tax code are kept in fields so that beforeDocumentEdit
 * can fill the form later; createDoc must run first for them to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534.fz229;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents.FZ229;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using IOPath = System.IO.Path;

namespace CourierPluginCustomForms.standard_plugins {
    [CourierDocPlugin]
    class CreateOTTRNDSPlugin : CreateUT229DocPlugin {

        /// <summary>
        /// Request attachment chosen in createDoc; read again in beforeDocumentEdit.
        /// </summary>
        private CourierAttachment trebAtt;
        /// <summary>
        /// Original NDS document found for the request, or null when no name was found.
        /// </summary>
        private CourierDocument origNDSDoc;

        /// <summary>
        /// Fifth underscore-separated part of the incoming filename.
        /// </summary>
        private string TaxCode;

        /// <summary>
        /// Runs base init first so these assignments override whatever the base sets.
        /// </summary>
        protected override void init() {
            base.init();
            docType = "UT229";
            code = "1160200";
        }

        public override int? createDoc(string doctype, string code, string version, CourierDocument docToClone) {
            this.version = version;
            // Any other incoming filename, or no incoming document, falls through and creates
            // nothing.
            if (null != originalDocument && ((originalDocument.filename ?? "").ToUpper().StartsWith("ON_INFSOOB_")
                || (originalDocument.filename ?? "").ToUpper().StartsWith("ON_DOCNPNO_"))) {
                // For example, ON_INFSOOB_A_B_C_D splits into ON, INFSOOB, A, B, C, D, so TaxCode
                // becomes C.
                string[] f1Arr = originalDocument.filename.Split(
                            "_".ToArray());
                TaxCode = f1Arr[4];
                var attachments = originalDocument.getAttachments("приложение");
                List<CourierAttachment> xmlTrebAttachments = new List<CourierAttachment>();
                // XML attachments are searched first; trebAtt ends up as the last match, and every
                // match is collected for a possible choice.
                foreach (CourierAttachment att in attachments) {
                    if (att.FileName.StartsWith("1165050") && att.FileName.ToUpper().EndsWith(".XML")) {
                        trebAtt = att;
                        xmlTrebAttachments.Add(att);
                    }
                }
                // PDF attachments are searched only when no XML one matched.
                if (null == trebAtt) {
                    foreach (CourierAttachment att in attachments) {
                        if (att.FileName.StartsWith("1165050") && att.FileName.ToUpper().EndsWith(".PDF")) {
                            trebAtt = att;
                            xmlTrebAttachments.Add(att);
                        }
                    }
                }
                if (null == trebAtt) {
                    ((GenericArmGUI)engine.getGUI()).showWarningMessage(
                        "Не найден файл xml с требованием о пояснениях!");
                    return null;
                }
                // With more than one candidate the user must choose; with exactly one, trebAtt
                // already holds it.
                if (xmlTrebAttachments.Count > 1) {
                    Dictionary<string, FZ229InfSoobDoc.InfSoobData> numDateTreb =
                        UT229OpisUtils.getTrebNumbersAndDates(originalDocument);
                    using(SelectListItemForm dlg = new SelectListItemForm()) {
                        dlg.fillColumns(new string[] {"Номер", "Дата", "Имя файла"});
                        dlg.ShowPreviewButton = true;
                        dlg.showItem = e => {
                            CourierExtDocForm.showAttFile((int)e.Tag);
                        };
                        foreach (CourierAttachment att in xmlTrebAttachments) {
                            FZ229InfSoobDoc.InfSoobData fz;
                            // Key is the attachment name without extension in upper case; a
                            // missing key leaves fz null, so placeholder text is shown.
                            numDateTreb.TryGetValue(IOPath.GetFileNameWithoutExtension(att.FileName).ToUpper(), out fz);
                            var item = dlg.list.Items.Add(fz?.DocNumber ?? "[Не определен]");
                            item.SubItems.Add(fz?.DocDate.ToString("dd.MM.yyyy") ?? "[Не определена]");
                            item.SubItems.Add(att.FileName);
                            // The attachment Id in Tag drives both the preview and the lookup of
                            // the selected record.
                            item.Tag = att.Id;
                        }
                        var sel = dlg.selectItem();
                        // Cancelling the choice aborts creation with a warning-level exception.
                        if (sel == null) throw new RegularExceptionWithMessage("Не выбран файл с требованием - без этого опись не может быть сформирована!", RegularExceptionSeverityLevel.WARN.ToString());
                        trebAtt = AGenericDBRecord.get<CourierAttachment>("ATT_ID=@param1", sel);
                    }
                }
                string origNDSName = FZ229DocPlugin534.findOrigNDSDoc(originalDocument, trebAtt.FileName);
                // An empty name leaves origNDSDoc null, which skips the NDS header and history
                // entry below.
                origNDSDoc = string.IsNullOrEmpty(origNDSName) ? null : AGenericDBRecord.get<CourierDocument>("DOC_FILENAME=@param1", origNDSName);
                int? docID = base.createDoc(doctype, code, version, docToClone);
                if (null != docID) {
                    CourierDocument ottrNDSDoc = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", docID);
                    // Both link fields point at the incoming document.
                    ottrNDSDoc.relatedOriginalDocId = ottrNDSDoc.relatedDocId = originalDocument.Id;
                    XmlNode contentNode = ottrNDSDoc.getDocumentXmlNode();
                    if (null != origNDSDoc) {
                        ottrNDSDoc.addXmlDocHeader(contentNode, "ФайлНДС", origNDSDoc.filename, true);
                    }
                    ottrNDSDoc.addXmlDocHeader(contentNode, "ФайлТреб", trebAtt.FileName, true);
                    // Header changes live only in contentNode until written back here and
                    // persisted by update.
                    ottrNDSDoc.updateDocContentXML(contentNode.OwnerDocument);
                    ottrNDSDoc.update();
                    if (null != origNDSDoc) {
                        ottrNDSDoc.addDocHistoryItem("INFO", "INFO", "Исходный НДС: " + origNDSDoc.filename, origNDSDoc.Id);
                    }
                    // The opis action runs only when the new document is already in CHECKED state.
                    if (ottrNDSDoc.state == "CHECKED") {
                        ottrNDSDoc.getDocPlugin().performAction("CREATE_OPIS_FOR_OTTRNDS", "");
                    }
                }
                return docID;
            } else {
                return null;
            }
        }

        protected override void beforeDocumentEdit(CourierDocumentBaseForm form) {
            Form1160200 form1 = form as Form1160200;
            if (null != originalDocument)
                CourierExtDocForm.setNPNOByIncomingFile(originalDocument, form1);
            // Relies on trebAtt and origNDSDoc set by createDoc on this same plugin instance.
            form1.fillGridsFromNDSAndTreb(trebAtt, origNDSDoc);
            form1.taxAgency.setValue(TaxCode);
        }

        /// <summary>
        /// Overridden with an empty body, so no warrant is added.
        /// </summary>
        public override void addWarrantIfNeed(String TaxCode1, String TaxCode2) {
        }
    }
}
