using System;
using System.Collections.Generic;
using Courier.NET.DB;
using MelveLin.util;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents.FZ229;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using System.IO;
using System.Linq;
using Courier.NET;
using CourierPluginCustomForms.uc;

namespace CourierPluginCustomForms.autoscript.FZ229
{
    public class FZ229OpisAutoFiller
    {
        public Action<String, int> LogCallback { get; set; } = null;

        public CourierDocument TrebDoc { get; set; }

        public string TrebAttFile { get; set; }

        public string OpisDir { get; set; }
         
        public Form_1184002_502 OpisForm { get; set; }

        public String PayerKPP { get; set; }

        public String SignerRefEntryGuid { get; set; }


        public void autoFill()
        {
            String TaxAgCode = null;

            //В acsi_document.doc_header хранится буфер ИдОтпр, из которого можно extract код НО, 
            //но если вдруг не будет, то fallback на файл вложения
            String val = TrebDoc.getHeader("ИдОтпр");
            // The sender header is tried first. Only when it is null or empty is the request body
            // parsed and its "КодНО" attribute read from the sender node, which costs a full
            // document load.
            if (String.IsNullOrEmpty(val))
            {
                byte[] doc = TrebDoc.getDocContent();
                FZ229DOCNPNO_501Document trebDoc538 = new FZ229DOCNPNO_501Document();
                trebDoc538.parse(doc);
                val = XmlUtil.getAttrValue(trebDoc538.senderNode, "КодНО");
            }
            TaxAgCode = val;

            // The code is set as found, and may still be null if neither the header nor the body
            // holds it.
            OpisForm.taxAgency.setValue(TaxAgCode);

            OpisForm.npComboBox.SelectedIndex = 0; //По умолчанию выбрать первый вариант

            //KPP
            OpisForm.kppTextBox.setValue(this.PayerKPP);

            //ФИО подписанта
            if (!String.IsNullOrEmpty(this.SignerRefEntryGuid))
            {
                OpisForm.signerComboBox.setValue(this.SignerRefEntryGuid); 
            }
            else
            {
                // With no signer given, the first entry is picked. This assumes the list holds at
                // least one item, or setting index 0 throws.
                OpisForm.signerComboBox.SelectedIndex = 0; //По умолчанию выбрать первый вариант
            }        
         
            //Заполнение обычных документов (неформализованных)
            this.fillFormalizedDocsTab(Path.Combine(this.OpisDir, "FormalizedDocs"));
            //Заполнение документов со сканами
            this.fillScanDocsTab(Path.Combine(this.OpisDir, "ScanDocs"));
            //Заполнение PDF-документов (дополнительные сведения) - НЕ реализованы
            this.fillPDFDocsTab(Path.Combine(this.OpisDir, "PDFDocs"));            
        }

        private List<DirectoryInfo> getTabDirs(string dir)
        {
            DirectoryInfo diT = new DirectoryInfo(dir);
            ComitaLogger.info("Сканируем подкаталог " + diT.Name);
            // Only direct subfolders whose names start with "DocGroup" are taken; other folders
            // are skipped.
            return diT.GetDirectories("DocGroup*").ToList();
        }

        //Документы PDF (дополнительные сведения)
        private void fillPDFDocsTab(string dir)
        {
            if (!Directory.Exists(dir))
                return;
            List<DirectoryInfo> dirs = this.getTabDirs(dir);
        }

        //Документы, сформированные в электронном виде в формате PDF, и (или) отсканированных образов документов на бумажном носителе,
        //являющихся неформализованными (кроме уточняющих документов)
        private void fillScanDocsTab(string dir)
        {
            // A missing ScanDocs folder leaves the tab empty and is not an error.
            if (!Directory.Exists(dir))
                return;
            //Получили массив подкаталогов: в каждом подкаталоге один документ
            List<DirectoryInfo> dirs = this.getTabDirs(dir);
            //Пробежать по всем DocGroup(REF_DOC) и добавить каждую группу во вкладку scanDocsTab
            foreach (DirectoryInfo dg in dirs)
            {
                //В папке будет множество подпапок (секций вкладки), каждый подкаталог - отдельный вид документа
                this.fillScanDocsGroupTab(dg);
            }
        }

        private void fillScanDocsGroupTab(DirectoryInfo tabDir)
        {
            ComitaLogger.info("Заполняем вкладку содержимым " + tabDir.Name);
            //Разбить на токены по _ 
            //DocGroup_1184002_01_0012021_02_0002 - первый элемент - всегда DocGroup, второй - код документа, третий - его номер
            string[] names = tabDir.Name.Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Folder names are split on "_" with empty pieces dropped, so
            // "DocGroup_1184002_01_0012021_02_0002" gives kodDoc "1184002" and docNum "01". A
            // folder named just "DocGroup" with no underscore throws IndexOutOfRangeException
            // here.
            string kodDoc = names[1];
            string docNum = names[2];

            // Each DocGroup folder becomes its own new tab. The "as" cast yields null if the tab
            // control creates another type, and the next line would then throw.
            uc1184002_501_nfd nfduc = OpisForm.nfmCloneTab.MultiTabControls.addNewTab() as uc1184002_501_nfd;
            nfduc.kodDocRefPicker.setValue(kodDoc);
            nfduc.serialDocNumNFD.setValue(docNum);

            //Пробегаем по папке, добой каждый файл в таблицу вложенных документов
            FileInfo[] allFiles = tabDir.GetFiles();
            // Files are added in the order GetFiles returns them, which the filesystem decides and
            // is not guaranteed to be sorted. Subfolders inside a group are not listed.
            foreach (FileInfo file in allFiles)
            {
                nfduc.addRow(file.FullName);
            }
        }

        //Документы, сформированные в электронном виде в формате PDF, и (или) отсканированных образов документов на бумажном носителе,
        //являющихся формализованными, составленными в установленной для них форме на бумажном носителе
        private void fillFormalizedDocsTab(string dir)
        {
            if (!Directory.Exists(dir))
                return;
            List<DirectoryInfo> dirs = this.getTabDirs(dir);
        }

        /// <summary>
        /// Messages go to LogCallback when it is set; otherwise they go to ComitaLogger at info
        /// level, and alertLevel is not used.
        /// </summary>
        private void log(string msg, int alertLevel = 3)
        {
            if(this.LogCallback!=null)
            {
                this.LogCallback(msg, alertLevel);
            } else
            {
                ComitaLogger.info(msg);
            }
        }
    }
}
