/*
 * Extends the 5.01 inventory form with a tab of PDF documents. Each document sits on its own
 * cloned page with one uc1184002_502_pdf control. The constructor returns early during plugin
 * loading, so pdfCloneTab can be null and updateNFDFileNames checks for that. getAllPdfFiles
 * collects every named PDF and its signature for sending, and createGenerator switches to the 5.02
 * generator.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.generators;
using CourierPluginCustomForms.uc;
using MelveLin.util;

namespace CourierPluginCustomForms
{
    /// <summary>
    /// Опись документов, направляемых в налоговый орган (КНД 1184002), версия 5.02: вкладки описи 5.01 и вкладка
    /// документов PDF с дополнительными сведениями (uc1184002_502_pdf, каждый документ - на своей странице).
    /// </summary>
    public class Form_1184002_502 : form1184002_501
    {
        public TabPage pdfPage;
        public CourierCloneTabControl pdfCloneTab;
        public CourierMultitabControls courierMultitabControls3;

        public Form_1184002_502()
        {
            // Set before the early return so the version is known even while plugins are loading.
            DocVersion = "5.02";
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;
            // New pages get the "Стр. " prefix, which matches the title of the first page.
            pdfCloneTab = new CourierCloneTabControl { ExternalXMLField = "ДопСвед", XmlTagName = "ВклPDF", TabNumPrefix = "Стр. ", Dock = DockStyle.Fill };
            pdfCloneTab.TabPages.Add(new TabPage("Стр. 1"));
            // getAllPdfFiles and updateNFDFileNames expect this control at Controls[0] on every
            // page.
            pdfCloneTab.TabPages[0].Controls.Add(new uc1184002_502_pdf { Dock = DockStyle.Fill });
            courierMultitabControls3 = new CourierMultitabControls { ClonedTabControl = pdfCloneTab, Dock = DockStyle.Top };
            pdfPage = new TabPage("Документы PDF (дополнительные сведения)");
            pdfPage.Controls.Add(pdfCloneTab);
            pdfPage.Controls.Add(courierMultitabControls3);
            // Adds the tab to the base form's courierTabControl1, after the 5.01 tabs.
            courierTabControl1.TabPages.Add(pdfPage);
            Text = "Опись документов, направляемых в налоговый орган КНД 1184002 версия 5.02";
        }

        public override IFormatXMLGenerator createGenerator()
        {
            return new Generator_ON_DOCNPNO_502(this, docPlugin.getDocument() as CourierDocument);
        }

        /// <summary>Файлы PDF всех страниц вкладки и их приложенные подписи.</summary>
        public override List<MemoryFile> getAllPdfFiles()
        {
            List<MemoryFile> result = new List<MemoryFile>();
            foreach (TabPage page in pdfCloneTab.TabPages)
            {
                uc1184002_502_pdf pdf = page.Controls[0] as uc1184002_502_pdf;
                // Pages without a document name are skipped. A signature is added only when its
                // field is enabled and filled. For example, three pages where the second is empty
                // and the first has a signature give three files.
                if (pdf.docNamePDF.getValue() == "") continue;
                result.Add(new MemoryFile(pdf.docNamePDF.getValue(), pdf.FileContent));
                if (pdf.ecpNamePDF.Enabled && pdf.ecpNamePDF.getValue() != "")
                    result.Add(new MemoryFile(pdf.ecpNamePDF.getValue(), pdf.SignContent));
            }
            return result;
        }

        /// <summary>Имена файлов PDF, как и сканов, зависят от кода НО.</summary>
        protected override void updateNFDFileNames()
        {
            base.updateNFDFileNames();
            // This is null when the constructor returned early during plugin loading.
            if (pdfCloneTab == null) return;
            foreach (TabPage page in pdfCloneTab.TabPages)
                (page.Controls[0] as uc1184002_502_pdf).updateFileName();
        }
    }
}
