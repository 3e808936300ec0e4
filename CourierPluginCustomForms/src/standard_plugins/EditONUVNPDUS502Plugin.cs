/*
 * Edits UT229 documents with code 1125045, version 5.02, through Form_1125045_502.
 * updateAttachments collects the form's non-formal files. It then deletes any existing attachment
 * whose name matches a form file with null Content. Finally it attaches each form file that has
 * Content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using CourierPluginStandard.standard_plugins;
using MelveLin.util;

namespace CourierPluginCustomForms.standard_plugins
{
    [CourierDocPlugin]
    public class EditONUVNPDUS502Plugin : EditUT229Plugin534
    {
        /// <summary>
        /// Field, reset on each call to updateAttachments so it holds only the current form's
        /// files.
        /// </summary>
        private List<MemoryFile> attFiles = new List<MemoryFile>();

        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1125045";
            version = "5.02";
        }

        private void insertNFDAttachments(Form_1125045_502 form1)
        {
            // Only non-formal files are handled in this plugin. Entries with null Content are not
            // attached, and each attached file is passed "приложение".
            foreach (MemoryFile nfdf in form1.getAllNonFormalFiles())
            {
                if (nfdf.Content == null) continue;
                document.attachFile(nfdf.FileName, nfdf.Content, "приложение");

            }
        }



        protected override void updateAttachments(CourierExtDocForm form)
        {
            Form_1125045_502 form1 = form as Form_1125045_502;
            attFiles.Clear();
            foreach (MemoryFile nfdf in form1.getAllNonFormalFiles())
            {
                attFiles.Add(nfdf);
            }
            // This deferred query over attFiles is evaluated afresh on each Contains call.
            IEnumerable<String> alreadyAttaches = attFiles.Select(f => f.FileName);

            List<CourierAttachment> oldAtts = document.getAttachments();
            // Attachments named by no form file are kept. For example, if the form lists b.pdf
            // with null Content, an existing b.pdf attachment is removed and not re-added.
            foreach (CourierAttachment att in oldAtts)
            {
                if (alreadyAttaches.Contains(att.FileName))
                {
                    // FirstOrDefault takes the first entry with this name from the current form's
                    // files.
                    if ((alreadyAttaches.Contains(att.FileName) && attFiles.Where(f => f.FileName.Equals(att.FileName)).FirstOrDefault().Content == null))
                    {
                        att.delete();
                    }
                }
            }
            insertNFDAttachments(form as Form_1125045_502);
        }


    }
}
