/*
 * Edit plugin for the 1165034 form that brings the document's attachments in line with the files
 * held by the Form1165034_502 form. updateAttachments collects both file lists from the form and
 * deletes stored attachments that are no longer listed or that will be re-sent with fresh content.
 * It then attaches every form file that has content, with both insert helpers calling
 * document.attachFile with the "приложение" type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using Courier.NET.standard_actions;

namespace CourierPluginCustomForms.standard_plugins
{
    [CourierDocPlugin]
    public class EditOPDOCNOPlugin534 : EditUT229Plugin534
    {
        /// <summary>
        /// Working list rebuilt on each updateAttachments call; it is used only for the name lookup
        /// and the content check there.
        /// </summary>
        List<MemoryFile> attFiles = new List<MemoryFile>();

        protected override void init()
        {
            base.init();
            docType = "UT229";
            code       = "1165034";            
        }


        private void insertNFDAttachments(Form1165034_502 form1)
        {            
            foreach (MemoryFile file in form1.getAllFormalFiles())
            {
                // Files without content are skipped, so an attachment already stored under that
                // name is neither replaced nor duplicated.
                if (file.Content == null)
                    continue;
                document.attachFile(file.FileName, file.Content, "приложение", true);
            }
        }

        private void insertFormalizedAttachments(Form1165034_502 form1)
        {           
            foreach (MemoryFile file in form1.getAllNonFormalFiles())
            {
                if (file.Content == null)
                    continue;
                document.attachFile(file.FileName, file.Content, "приложение", true);
            }
        }

        protected override void updateAttachments(CourierExtDocForm form)
        {
            Form1165034_502 form1 = form as Form1165034_502;
            // attFiles is a field, so it is cleared before the form's current files are collected.
            attFiles.Clear();
            foreach (MemoryFile memoryFile in form1.getAllFormalFiles())
                attFiles.Add(memoryFile);
            foreach (MemoryFile nonFormalFile in form1.getAllNonFormalFiles())
                attFiles.Add(nonFormalFile);
            IEnumerable<string> formalizedFilenames = attFiles.Select(f => f.FileName);
            List<CourierAttachment> attachments = document.getAttachments();
            foreach (CourierAttachment att in attachments)
            {
                // Example: a stored a.pdf is kept only when the form lists a.pdf with null
                // Content. If the form lists it with content, it is deleted and attached again
                // afterwards; if the form does not list it at all, it is deleted.
                if (!formalizedFilenames.Contains(att.FileName) 
                    || formalizedFilenames.Contains(att.FileName) 
                    &&  attFiles.Where(f=>f.FileName.Equals(att.FileName)).FirstOrDefault().Content != null)           
                {
                     att.delete();
                }
            }
            insertFormalizedAttachments(form1);
            insertNFDAttachments(form1);
        }
    }
}
