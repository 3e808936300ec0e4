/*
 * Edits UT229 documents with code 1184002, whose form is cast to Form1165034_502 for the request
 * file name and to form1184002_501 for files. updateXMLHeaders looks up the original request
 * document by the name in TrebFileNameEdit, adds extra headers from it and links the document to
 * it. updateAttachments rebuilds the attachments from the form's formal, non-formal and PDF file
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using Courier.NET.engine;
using Courier.NET.engine.docflow;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using Courier.NET.VisualComponents;
using Courier.NET.GUI;
using MelveLin.util;
using System.Windows.Forms;

namespace CourierPluginCustomForms.standard_plugins
{
    [CourierDocPlugin]
    public class EditONDOCNPNOPlugin534 : EditUT229Plugin534
    {
        /// <summary>
        /// Cleared at the start of each updateAttachments call and filled from all three form
        /// lists.
        /// </summary>
        private List<MemoryFile> attFiles = new List<MemoryFile>();

        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1184002";
        }

        protected override void beforeEdit(CourierDocumentBaseForm form)
        {
            base.beforeEdit(form);
            (form as Form1165034_502).TrebFileNameEdit.ReadOnly = true;
        }

        private void insertNFDAttachments(form1184002_501 form1)
        {
            foreach (MemoryFile nfdf in form1.getAllNonFormalFiles())
            {
                if (nfdf.Content == null) continue;
                // Non-formal and PDF files get the extra "приложение" argument, formal files do
                // not; entries with null Content are skipped.
                document.attachFile(nfdf.FileName, nfdf.Content, "приложение");

            }
            foreach(MemoryFile pdff in form1.getAllPdfFiles()){
                if (pdff.Content == null) continue;
                document.attachFile(pdff.FileName, pdff.Content, "приложение");
            }
        }

        protected override System.Xml.XmlNode updateXMLHeaders(CourierExtDocForm form, System.Xml.XmlDocument xml)
        {
            XmlNode docnode = base.updateXMLHeaders(form, xml);
            Form1165034_502 form1165 = form as Form1165034_502;
            CourierDocument origTrebDoc = UT229OpisUtils.findOrigTrebDoc(form1165.TrebFileNameEdit.Text);
            CreateOPDOCNOPlugin534.addExtraHeaders(form1165, origTrebDoc, docnode);
            // The relation is written only when a document was found and its id differs; otherwise
            // relatedDocId keeps its value.
            if (origTrebDoc != null && document.relatedDocId != origTrebDoc.Id)
            {
                document.relatedDocId = origTrebDoc.Id;
            }

            return docnode;
        }

        private void insertFormalizedAttachments(form1184002_501 form1)
        {
            foreach (MemoryFile nfdf in form1.getAllFormalFiles())
            {
                if (nfdf.Content == null) continue;
                document.attachFile(nfdf.FileName, nfdf.Content);

            }
           
        }


        protected override void updateAttachments(CourierExtDocForm form)
        {
            form1184002_501 form1 = form as form1184002_501;
            attFiles.Clear();
            foreach (MemoryFile nfdf in form1.getAllFormalFiles())
            {
                attFiles.Add(nfdf);
            }
            foreach (MemoryFile nfdf in form1.getAllNonFormalFiles())
            {
                attFiles.Add(nfdf);
            }
            foreach (MemoryFile nfdf in form1.getAllPdfFiles())
            {
                attFiles.Add(nfdf);
            }
            IEnumerable<String> alreadyAttaches = attFiles.Select(f => f.FileName);

            List<CourierAttachment> oldAtts = document.getAttachments();
            // An existing attachment is deleted only when a form file of the same name has null
            // Content; names not in the form are kept. For example, an attachment a.xml whose form
            // entry has null Content is removed, and the insert calls skip it too.
            foreach (CourierAttachment att in oldAtts)
            {
                if (alreadyAttaches.Contains(att.FileName))
                {
                    if ((alreadyAttaches.Contains(att.FileName) && attFiles.Where(f => f.FileName.Equals(att.FileName)).FirstOrDefault().Content == null))
                    {
                        att.delete();
                    }
                }
            }

            insertFormalizedAttachments(form as form1184002_501);
            insertNFDAttachments(form as form1184002_501);
        }
    }
}
