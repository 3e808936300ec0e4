/*
 * Creates the inventory document as type UT229 with code 1165034. Callers set its public fields,
 * and optionally setAutoCreateMode, before the form opens; beforeDocumentEdit copies them into a
 * Form1165034_502. afterDocumentInserted attaches the form's files, writes the requirement headers
 * into the document XML, links the document to the requirement document and reads the chosen
 * taxpayer back into SelectedDoveritel. UT229OpisUtils finds a requirement document by attachment
 * file name and reads numbers and dates from XML attachments. OPDOCNO_EX_SelectListItemForm lists
 * documents from a query narrowed to a chosen period.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.uc;
using CourierPluginNalogPFR;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents.FZ229;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using MelveLin.GUI;
using MelveLin.util;

namespace Courier.NET.engine.docflow
{
    /// <summary>
    /// Создание описи в ответ на требование (КНД 1165034, наследники - опись 1184002): форма описи, требование -
    /// исходный документ (originalDocument) и его файл, формализованные документы, переданные заранее (beforeFrmAtts),
    /// файлы описи - вложения документа ("приложение").
    /// </summary>
    [CourierDocPlugin]
    public class CreateOPDOCNOPlugin534 : CreateUT229DocPlugin
    {
        /// <summary>Формализованные документы, которые попадут в опись (каждый - на свою вкладку).</summary>
        public List<MemoryFile> beforeFrmAtts = new List<MemoryFile>();
        /// <summary>Опись к уточненной декларации (пояснения НДС).</summary>
        public bool isUtochnenie = false;
        /// <summary>Имя файла исходной декларации НДС.</summary>
        public string origNDSFileName;
        /// <summary>Имя файла требования (вложения исходного документа).</summary>
        public string trebAttFile;
        /// <summary>Доверитель (налогоплательщик, за которого подается опись), выбранный в форме.</summary>
        public CourierAbonent SelectedDoveritel;

        /// <summary>
        /// Kept from setAutoCreateMode until beforeDocumentEdit uses them.
        /// </summary>
        private Action<CourierDocumentBaseForm> autoFill;
        private bool autoManualOK;

        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1165034";
        }

        /// <summary>Автоматическое создание: форма заполняется fill, OK нажимает программа (или пользователь, если manualOK).</summary>
        public void setAutoCreateMode(Action<CourierDocumentBaseForm> fill, bool manualOK)
        {
            autoFill = fill;
            autoManualOK = manualOK;
        }

        /// <summary>Файл требования среди вложений исходного документа (1165013*): один - он, несколько - выбор пользователя.</summary>
        public string selectTrebAttFile()
        {
            if (originalDocument == null) return null;
            List<CourierAttachment> atts = originalDocument.getAttachments().Where(a => a.FileName.StartsWith("1165013")).ToList();
            // No match returns null through FirstOrDefault, and exactly one match returns its
            // name; the dialog opens only for two or more.
            if (atts.Count <= 1) return atts.Select(a => a.FileName).FirstOrDefault();
            using (SelectListItemForm dlg = new SelectListItemForm())
            {
                dlg.Text = "Выберите файл требования";
                dlg.fillColumns("Имя файла");
                // Each item's Tag holds the file name; a selection result that is not a string
                // becomes null.
                foreach (CourierAttachment a in atts) dlg.list.Items.Add(a.FileName).Tag = a.FileName;
                return dlg.selectItem() as string;
            }
        }

        protected override void beforeDocumentEdit(CourierDocumentBaseForm form)
        {
            base.beforeDocumentEdit(form);
            Form1165034_502 f = form as Form1165034_502;
            // For any other form type only the base handling applies.
            if (f == null) return;
            f.setUtochnenie(isUtochnenie);
            if (originalDocument != null)
            {
                CourierDocumentBaseForm.setNPNOByIncomingFile(originalDocument, f);
                // A trebAttFile set by the caller is kept; otherwise it is chosen from the
                // original document's attachments.
                if (trebAttFile == null) trebAttFile = selectTrebAttFile();
            }
            if (!string.IsNullOrEmpty(trebAttFile)) f.TrebFileNameEdit.setValue(trebAttFile);
            if (SelectedDoveritel != null)
            {
                // The item whose value equals the abonent Id as text is selected; if several
                // match, the last one wins.
                for (int i = 0; i < f.npComboBox.Items.Count; i++)
                    if ((f.npComboBox.Items[i] as TextAndValueItem)?.value == SelectedDoveritel.Id.ToString()) f.npComboBox.SelectedIndex = i;
            }
            for (int i = 0; i < beforeFrmAtts.Count; i++)
            {
                // The first file goes to the existing first tab, and each later file adds a cloned
                // page first, so three files cause two addClonedPage calls and page i always
                // exists.
                if (i > 0) f.frmCloneTab.addClonedPage();
                f.frmCloneTab.TabPages[i].Controls.OfType<uc1165034_502_frm>().First().attachFile(beforeFrmAtts[i].FileName, beforeFrmAtts[i].Content);
            }
            if (autoFill != null)
            {
                autoFill(f);
                // autoFill runs before the form is shown. Unless manualOK was set, OK is pressed
                // as soon as the form appears.
                if (!autoManualOK) f.Shown += (s, e) => f.okButton.PerformClick();
            }
        }

        protected override void afterDocumentInserted(CourierDocumentBaseForm form)
        {
            base.afterDocumentInserted(form);
            Form1165034_502 f = form as Form1165034_502;
            if (f == null) return;
            // Formal, non-formal and PDF files with content are attached under the type
            // "приложение"; files with null Content are skipped.
            foreach (MemoryFile file in f.getAllFormalFiles().Concat(f.getAllNonFormalFiles()).Concat(f.getAllPdfFiles()))
                if (file.Content != null) document.attachFile(file.FileName, file.Content, "приложение", true);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(document.getDocContentXML());
            XmlNode docnode = document.getDocumentXmlNode(xml);
            // Without an original document, the requirement document is looked up by the file name
            // entered in the form.
            CourierDocument origTrebDoc = originalDocument ?? UT229OpisUtils.findOrigTrebDoc(f.TrebFileNameEdit.getValue());
            addExtraHeaders(f, origTrebDoc, docnode);
            // ФайлНДС is written only for a corrected declaration that has a file name.
            if (isUtochnenie && !string.IsNullOrEmpty(origNDSFileName)) document.addXmlDocHeader(docnode, "ФайлНДС", origNDSFileName, true);
            document.updateDocContentXML(xml);
            if (origTrebDoc != null)
            {
                // Both link fields point at the requirement document, which also records a history
                // entry with the new inventory's Id.
                document.relatedDocId = document.relatedOriginalDocId = origTrebDoc.Id;
                document.update();
                origTrebDoc.addDocHistoryItem("INFO", "OTHER", "Сформирована опись " + document.filename, document.Id);
            }
            // Index 0 leaves SelectedDoveritel unchanged; a higher index loads the abonent whose
            // ABN_ID is the item's value.
            if (f.npComboBox.SelectedIndex > 0)
                SelectedDoveritel = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", int.Parse((f.npComboBox.SelectedItem as TextAndValueItem).value));
        }

        /// <summary>Заголовки описи: файл требования и документ требования.</summary>
        public static void addExtraHeaders(Form1165034_502 form, CourierDocument origTrebDoc, XmlNode docnode)
        {
            form.Document.addXmlDocHeader(docnode, "ФайлТреб", form.TrebFileNameEdit.getValue(), true);
            // ФайлТреб is always written, ДокТреб only when a requirement document is known.
            if (origTrebDoc != null) form.Document.addXmlDocHeader(docnode, "ДокТреб", origTrebDoc.filename, true);
        }
    }
}

namespace CourierPluginNalogPFR.standard_plugins.nalog534.ut229
{
    /// <summary>Поиск требований, на которые отвечают описи.</summary>
    public static class UT229OpisUtils
    {
        /// <summary>Документ, к которому приложен файл требования (имя с расширением или без); null - не найден.</summary>
        public static CourierDocument findOrigTrebDoc(string trebFileName)
        {
            if (string.IsNullOrEmpty(trebFileName)) return null;
            string name = Path.GetFileNameWithoutExtension(trebFileName);
            // "T.xml" matches an attachment named exactly "T.xml" or any name "T." plus an
            // extension, such as "T.zip".
            CourierAttachment att = AGenericDBRecord.get<CourierAttachment>("ATT_FILENAME=@param1 OR ATT_FILENAME LIKE @param2", trebFileName, name + ".%");
            return att == null ? null : AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", att.DocId);
        }

        /// <summary>
        /// Номера и даты требований - XML-вложений документа doc (ключ - имя файла без расширения в верхнем регистре):
        /// дата - Документ/@ДатаДок, номер - первый атрибут Документа или его элементов с именем на "Ном".
        /// </summary>
        public static Dictionary<string, FZ229InfSoobDoc.InfSoobData> getTrebNumbersAndDates(CourierDocument doc)
        {
            Dictionary<string, FZ229InfSoobDoc.InfSoobData> result = new Dictionary<string, FZ229InfSoobDoc.InfSoobData>();
            foreach (CourierAttachment att in doc.getAttachments().Where(a => a.FileName.ToUpper().EndsWith(".XML")))
            {
                XmlDocument xml = new XmlDocument();
                using (Stream s = new MemoryStream(att.getFile())) xml.Load(s);
                XmlElement d = xml.SelectSingleNode("/Файл/Документ") as XmlElement;
                if (d == null) continue;
                // The first attribute in document order whose name starts with "Ном": those of
                // Документ itself come before those of its descendants.
                XmlAttribute num = d.SelectNodes("descendant-or-self::*/@*").Cast<XmlAttribute>().FirstOrDefault(a => a.Name.StartsWith("Ном"));
                DateTime date;
                // When the date does not parse, TryParseExact leaves date at DateTime.MinValue.
                DateTime.TryParseExact(d.GetAttribute("ДатаДок"), "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                // Keys are upper-case base names, so a later attachment with the same base name
                // replaces an earlier one.
                result[Path.GetFileNameWithoutExtension(att.FileName).ToUpper()] = new FZ229InfSoobDoc.InfSoobData { DocNumber = num?.Value, DocDate = date };
            }
            return result;
        }
    }
}

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Выбор документа (имя файла, дата) из базы за период: запрос, условия начала и конца периода (параметры
    /// после переданных), сортировка. Тег строки - имя.
    /// </summary>
    public class OPDOCNO_EX_SelectListItemForm : SelectListItemForm
    {
        /// <summary>Периоды выбора: название - число дней назад (0 - за все время).</summary>
        public static readonly Dictionary<string, int> _periods = new Dictionary<string, int>
        {
            { "За последний месяц", 31 }, { "За последние 3 месяца", 92 }, { "За последний год", 366 }, { "За все время", 0 }
        };

        /// <summary>
        /// The base query, the period conditions, the ordering clause and the caller's parameters
        /// stay fixed for the dialog's lifetime.
        /// </summary>
        private readonly string sql, fromCond, toCond, orderBy;
        private readonly object[] args;
        private readonly ComboBox periodBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Dock = DockStyle.Right };

        public OPDOCNO_EX_SelectListItemForm(string sql, string fromCond, string toCond, string orderBy, object[] args, Dictionary<string, int> periods)
        {
            this.sql = sql;
            this.fromCond = fromCond;
            this.toCond = toCond;
            this.orderBy = orderBy;
            this.args = args;
            Text = "Выберите документ";
            fillColumns("Имя файла", "Дата");
            foreach (var p in periods) periodBox.Items.Add(new TextAndValueItem(p.Key, p.Value.ToString()));
            searchPanel.Controls.Add(periodBox);
            // The handler is attached before SelectedIndex is set, so selecting the first period
            // runs fill and the dialog opens filled; with no periods the list stays empty.
            periodBox.SelectedIndexChanged += (s, e) => fill();
            if (periodBox.Items.Count > 0) periodBox.SelectedIndex = 0;
        }

        private void fill()
        {
            int days = int.Parse((periodBox.SelectedItem as TextAndValueItem).value);
            string q = sql;
            List<object> p = args.ToList();
            // For a period longer than zero, both conditions are appended and their two dates
            // follow the caller's parameters. With two args the dates are the third and fourth
            // parameters. A 31-day period runs from midnight 31 days ago until now.
            if (days > 0)
            {
                q += " " + fromCond + " " + toCond;
                p.Add(DateTime.Now.Date.AddDays(-days));
                p.Add(DateTime.Now);
            }
            list.Items.Clear();
            foreach (var row in DBHelper.executeQuery(q + " " + orderBy, p.ToArray()))
            {
                ListViewItem item = list.Items.Add(Convert.ToString(row["name"]));
                // A null date shows as empty text; any other date is shown as dd.MM.yyyy.
                item.SubItems.Add(row["date"] == null ? "" : Convert.ToDateTime(row["date"]).ToString("dd.MM.yyyy"));
                item.Tag = Convert.ToString(row["name"]);
            }
        }
    }
}
