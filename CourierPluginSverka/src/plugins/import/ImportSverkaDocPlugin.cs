/*
 * Imports a book file as a Сверка document addressed to the local organization. import first reads
 * a digest to fill the confirmation dialog. It then parses the whole file with the parser from
 * getParser, creates the document with headers from generateXmlContent and stores the file. Before
 * inserting, it looks up the latest stored book with the same code and quarter. If the user
 * agrees, compareWithBook collects differences and insertProtocol saves them in a protocol
 * document linked to the new one. Subclasses supply the parser, extra headers, filter and
 * description.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginSverka.util;
using MelveLin.util;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using MelveLin.GUI;
using System.Drawing;
using MelveLin.engine;
using Courier.NET.GUI;
using Courier.NET.standard_plugins;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;

namespace CourierPluginSverka.plugins.import {
    [CourierDocPlugin]
    public class ImportSverkaDocPlugin : DefaultImportDocPlugin {

        protected string senderRSCode = "";

        /// <summary>
        /// Differences found by compareWithBook, which insertProtocol writes under the previous
        /// book's node. Each comparison replaces the list rather than appending to it.
        /// </summary>
        protected List<string> bookDiffs = new List<string>();
        /// <summary>
        /// The latest earlier book with the same code and quarter, or null. It decides whether the
        /// new document is linked and whether the protocol lists differences.
        /// </summary>
        protected CourierDocument previousBook = null;

        protected string description = null;
        /// <summary>
        /// Created by parseInputFile through getParser and reused for the full parse in import, so
        /// parseInputFile must run first.
        /// </summary>
        protected KnigaSaxParser parser;
        /// <summary>
        /// Summary values from parser.getDigest. addBookHeaders, checkFormat and the quarter
        /// lookups index it directly, so the keys НомКорр and ДатаСчФПрод must be present or a
        /// KeyNotFoundException is thrown.
        /// </summary>
        protected Dictionary<string, string> digest;

        protected override void init() {
            docType = "Сверка";
        }

        /// <summary>
        /// Returns false when checkImportAvailability throws ImportCancelException, when the dialog
        /// is not confirmed or when the content XML cannot be inserted. If the user refuses the
        /// multi-quarter warning, RegularExceptionWithMessage is thrown instead.
        /// </summary>
        public override bool import(string filename) {
            FullFileName = filename;
            // FullFileName keeps the raw argument; the working name has every | removed and is
            // trimmed.
            filename = filename.Replace("|", "").Trim();
            try {
                checkImportAvailability();
            }catch(ImportCancelException) {
                return false;
            }
            GenericArmGUI.showProgressForm("Проверка документов", -1);
            GenericArmGUI.hideProgressForm();
            checkRecipientEmailDomain = false;

            using (DefaultImportDocForm importDlg = new DefaultImportDocForm())
            {

                //Сначала заполняем поля формы, потом - остальное
                docstr = null;
                importDlg.MsgTextBox.BackColor = Color.BlanchedAlmond;
                importDlg.Text = "Импорт файлов Книг Покупок/Продаж";
                importDlg.SetEnableViewFormLink = false;
                // The combo box is filled and then locked. The chosen entry is later looked up in
                // rcptList by SelectedIndex, so both must list recipients in the same order.
                List<CourierAbonent> rcptList = fillRecipientsList(importDlg.RcptBox);
                importDlg.RcptBox.Enabled = false;
                ComitaLogger.info("Разбор файла " + filename);
                // Only the digest is read here; every record is parsed after the dialog is
                // confirmed.
                parseInputFile(filename);
                // In the base class checkFormat only warns, so a period mismatch does not stop the
                // import.
                checkFormat(filename, content);
                string newFileName = generateInternalFileName(filename);
                importDlg.FileNameBox.Text = newFileName;
                // When nothing has set docstr, the preview is decoded from the file's leading
                // bytes as code page 1251.
                if (docstr == null)
                    docstr = Encoding.GetEncoding(1251).GetString(FileUtils.ReadNoLessThan(filename, 4096));
                // The preview is cut to 4096 characters and a note is appended; shorter text is
                // shown whole.
                importDlg.MsgTextBox.Text = docstr.Length > 4096 ? docstr.Substring(0, 4096) + @"
[Выведены первые 4кб файла]" : docstr;
                importDlg.SubjectBox.Text = generateDescription();

                if (importDlg.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // Здесь производим операции с файлом
                bool result = true;
                // FileShare.ReadWrite lets the file be opened even while another process holds it
                // open for writing.
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    parser.parse(fs, null, null, null, null);
                }

                document = new CourierDocument(engine.getDBConnection(), engine);
                document.init(docType, code, version, newFileName, importDlg.SubjectBox.Text, engine.LocalOrganization.Id, rcptList[importDlg.RcptBox.SelectedIndex].Id, "STORED");
                document.description = importDlg.SubjectBox.Text.Trim();
                document.GUID = TextUtils.getGUIDNoDashes();
                // Headers are generated after the full parse, so totals, dates and counterparty
                // counts cover the entire book.
                XmlDocument docContent = generateXmlContent();
                XmlNode docnode = document.getDocumentXmlNode(docContent);

                //Если квартал получился не один - запрашиваем
                if (parser.Quaters.Keys.Count > 1)
                {
                    // Each line holds a quarter key, its deal count and a word form chosen by
                    // getWordFlexyForNumber. Declining the warning throws before anything is
                    // inserted.
                    string alldeals = "";
                    foreach (string q in parser.Quaters.Keys)
                    {
                        alldeals += q + ": " + parser.Quaters[q] + " " + TextUtils.getWordFlexyForNumber(parser.Quaters[q], "сдел", "ка", "ки", "ок") + "\r\n";
                    }
                    if (!CourierGUI.Instance.showWarningDlg("Внимание! В книге обнаружены сделки, принадлежащие к разным кварталам (иногда это допустимо):\r\n" + alldeals))
                        throw new RegularExceptionWithMessage("Импорт отменен пользователем", "INFO");
                }

                // Ищем предыдущие книги и сравниваем с ними, если находим
                string query = "SELECT * FROM ${V_OUT_DOCS} WHERE DT_TYPE='Сверка' AND DOC_SENDER_ABN_ID=@param1 AND DOC_PURGED=0 AND DOC_STATE=@param2 AND DT_CODE=@param3";
                query = GenericArmFolders.resolveVariables(query);
                // The inner query is joined with the Квартал header and then wrapped, so only the
                // newest row by DOC_ID for the current book's quarter is taken.
                query = "SELECT TOP(1) * FROM(" + CourierEngine.Instance.dbAdapter.joinDocHeadersToQuery(query, new string[] { "Квартал" }) + ") AS TTTTT WHERE [Квартал]=@param4 ORDER BY DOC_ID DESC";
                ComitaLogger.infoDevMode(query);
                // Parameters bind in order: local organization id, state STORED, this plugin's
                // code and the quarter derived from the digest's ДатаСчФПрод.
                previousBook = AGenericDBRecord.getFromQuery<CourierDocument>(query, new object[] { CourierEngine.Instance.LocalOrganization.Id, "STORED", code, VypiskaComparer.getQuater(digest["ДатаСчФПрод"]) });
                CourierDocument protocol = null;

                if (previousBook != null)
                {
                    // Declining skips the comparison and the protocol, but the previous book is
                    // still linked below.
                    if (CourierGUI.Instance.showConfirmDlgYesNo("Обнаружена более ранняя версия импортированной книги за тот же период.\r\nПроизвести сверку c книгой " + previousBook.filename + " от " + previousBook.createDate.Value.ToString("dd.MM.yyyy") + " ?"))
                    {
                        compareWithBook(previousBook);
                        protocol = generateProtocol();
                    }
                }

                // Linking happens whenever an earlier book exists. The new document copies that
                // book's relatedOriginalDocId, so both refer to the same original.
                if (previousBook != null)
                {
                    document.relatedDocId = previousBook.Id;
                    document.relatedOriginalDocId = previousBook.relatedOriginalDocId;
                }

                // insert comes before the content XML, the history item and the file store write,
                // because each of these uses document.Id.
                document.insert();
                if (!document.insertDocContentXML(docContent))
                    return false;
                document.update();
                document.addDocHistoryItem("INFO", "IMPORT", "Документ импортирован из файла " + filename);

                //Сохраняем документ в файловом хранилище
                ICourierFilestore store = CourierEngine.Instance.getFileStore();
                // Пишем XML
                store.writeFileFromFS(document.Id, newFileName, filename);

                //Вставляем протокол в БД и пишем в файловое хранилище
                if (protocol != null)
                    insertProtocol(protocol);

                // The new document is remembered as the last selected one. The folder opened
                // afterwards depends on the code: STORED_POKUP for КнигаПокупок, STORED_PRODAZH
                // otherwise.
                GenericArmGUI armScr = (GenericArmGUI)engine.getGUI();
                armScr.lastSelectedDocId = document.Id;
                importedDocs.Add(document);
                ((GenericArmGUI)CourierGUI.Instance).selectFolder(code == "КнигаПокупок" ? "STORED_POKUP" : "STORED_PRODAZH");

                return result;
            }
        }

        /// <summary>
        /// Parses the previous book's stored file with a fresh parser and compares header totals
        /// first, passing KnigaComparer the new document's headers and the book's node. The user is
        /// offered a record-level compare only when header differences exist; its results are
        /// appended to bookDiffs.
        /// </summary>
        protected void compareWithBook(CourierDocument book) {
            ComitaLogger.info("Сравниваем книги...");
            KnigaSaxParser bookParser = getParser();
            using (Stream bookStream = book.getStream()) {
                bookParser.parse(bookStream, null, null, null, null);
                // generateXmlContent reads the current parser, so these headers describe the new
                // book, not the stored one.
                XmlDocument headersDoc = generateXmlContent();
                XmlNode headersNode = document.getDocumentXmlNode(headersDoc);
                KnigaComparer comparer = new KnigaComparer();
                bookDiffs = comparer.compareHeaders(headersNode, book.getDocumentXmlNode());
                if (bookDiffs.Count > 0) {
                    StringBuilder bookDiffsSB = new StringBuilder("Обнаружены следующие расхождения на уровне итоговых величин:\r\n");
                    foreach (string diff in bookDiffs) {
                        bookDiffsSB.AppendLine(diff);
                    }
                    if (CourierGUI.Instance.showConfirmDlgYesNo(bookDiffsSB.ToString() + "Провести более тщательное сравнение?")) {
                        bookDiffs.AddRange(comparer.compare(parser, bookParser));
                    }
                    // The second message is rebuilt from the whole of bookDiffs, so it also
                    // repeats the header-level lines.
                    bookDiffsSB = new StringBuilder("Обнаружены следующие расхождения на уровне контрагентов:\r\n");
                    foreach (string diff in bookDiffs) {
                        bookDiffsSB.AppendLine(diff);
                    }
                    CourierGUI.Instance.showMessage(bookDiffsSB.ToString() + "Результаты сравнения будут добавлены в протокол импорта книги.");
                } else {
                    CourierGUI.Instance.showMessage("Расхождений не обнаружено.");
                }
            }
        }

        /// <summary>
        /// Builds, without inserting, a service-message document sent from and to the local
        /// organization. Its GUID-based file name is later replaced in insertProtocol.
        /// </summary>
        private CourierDocument generateProtocol() {
            CourierDocument protocol = null;
            protocol = new CourierDocument(engine.getDBConnection(), engine);
            protocol.init(docType, "КнигаПротоколИмпорта", "", "SVERKA_IMPORTLOG_" + TextUtils.getGUIDNoDashes() + ".xml", @"Протокол импорта книги", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "STORED");
            protocol.GUID = TextUtils.getGUIDNoDashes();
            protocol.isServiceMessage = true;
            return protocol;
        }

        /// <summary>
        /// Subclasses must override this, because parseInputFile calls getDigest on the returned
        /// parser.
        /// </summary>
        protected virtual KnigaSaxParser getParser() {
            return null;
        }

        /// <summary>
        /// Must run after the new document is inserted, since it copies document.Id and
        /// relatedOriginalDocId. It records the book name, quarter, import date and deal count per
        /// quarter; under a Книга node it adds the previous book's name, date and each difference.
        /// The protocol is then inserted, its headers are saved and its body is written to the file
        /// store as code page 1251.
        /// </summary>
        private void insertProtocol(CourierDocument protocol) {
            protocol.relatedDocId = document.Id;
            protocol.relatedOriginalDocId = document.relatedOriginalDocId;
            SverkaImportProtocolXmlDocument protocolXml = new SverkaImportProtocolXmlDocument();
            AbonentInfo org = CourierEngine.Instance.LocalOrganization.getAbonentInfo();
            protocolXml.Sender = protocolXml.Recipient = org;
            XmlDocument xmlDoc = protocolXml.generateXml();
            XmlNode sverkaNode = protocolXml.getSverkaNode();
            XmlUtil.setAttrValue(sverkaNode, "ИмяКниги", document.filename);
            XmlUtil.setAttrValue(sverkaNode, "Квартал", VypiskaComparer.getQuater(digest["ДатаСчФПрод"]));
            XmlUtil.setAttrValue(sverkaNode, "ДатаИмпорта", document.createDate.Value.ToString("dd.MM.yyyy"));
            XmlElement quartNode = XmlUtil.AppendNode(sverkaNode, "Периоды", null);
            foreach (string quart in parser.Quaters.Keys) {
                XmlElement node = XmlUtil.AppendNode(quartNode, "Период", null);
                XmlUtil.setAttrValue(node, "Квартал", quart);
                XmlUtil.setAttrValue(node, "КолСделок", parser.Quaters[quart] + "");
            }
            if (previousBook != null) {
                XmlElement diffsNode = XmlUtil.AppendNode(sverkaNode, "ОтличияОтПредыдущей", null);
                XmlElement bookNode = XmlUtil.AppendNode(sverkaNode, "Книга", null);
                XmlUtil.setAttrValue(bookNode, "ИмяКниги", previousBook.filename);
                XmlUtil.setAttrValue(bookNode, "ДатаИмпорта", previousBook.createDate.Value.ToString("dd.MM.yyyy"));
                foreach(string diff in bookDiffs){
                    XmlElement node = XmlUtil.AppendNode(bookNode, "Различие", diff);
                }
            }
            // The file name comes from the protocol XML id, so the stored file name and the record
            // agree.
            protocol.filename = protocolXml.idFile + ".xml";
            protocol.insert();

            //Теперь сохраняем протокол в БД
            XmlDocument docXml = protocol.generateXmlHeaders();
            XmlUtil.setAttrValue(protocol.getDocumentXmlNode(docXml), "Источник", "IMPORTED");
            protocol.updateDocContentXML(docXml);
            byte[] content = XmlUtil.getXmlByteArray(xmlDoc, Encoding.GetEncoding(1251), false);
            ICourierFilestore store = CourierEngine.Instance.getFileStore();
            store.writeFile(protocol.Id, protocol.filename, content);
        }

        /// <summary>
        /// When ExtraParams is not blank, it is compared with the quarter derived from the digest's
        /// ДатаСчФПрод. A mismatch only shows a warning.
        /// </summary>
        protected virtual void checkFormat(string filename, byte[] content) {
            if (!String.IsNullOrWhiteSpace(this.ExtraParams)) {
                string fromDigest = VypiskaComparer.getQuater(digest["ДатаСчФПрод"]);
                if (fromDigest != this.ExtraParams) {
                    CourierGUI.Instance.showWarningMessage("Период выбранной книги (определенный по первым сделкам) "+ fromDigest+" не совпадает с периодом, указанным Вами: " + this.ExtraParams);
                }
            }
        }

        protected override string generateInternalFileName(string filename) {
            return Path.GetFileName(filename);
        }

        /// <summary>
        /// Reads only the digest and closes the stream; import reopens the file for the full parse.
        /// </summary>
        protected virtual void parseInputFile(string filename) {
            parser = getParser();
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                digest = parser.getDigest(fs);
            }
        }

        /// <summary>
        /// Starts from document.generateXmlHeaders, so document must already be set. It marks the
        /// source as IMPORTED, then adds the common book headers followed by the subclass extras.
        /// </summary>
        protected override XmlDocument generateXmlContent() {
            XmlDocument docContent = document.generateXmlHeaders();
            XmlNode docnode = document.getDocumentXmlNode(docContent);
            XmlUtil.setAttrValue(docnode, "Источник", "IMPORTED");
            addBookHeaders(docnode, parser);
            addExtraHeaders(docnode);
            return docContent;
        }

        private void addBookHeaders(XmlNode docnode, KnigaSaxParser parser) {
            // Amounts use en-US, so the decimal separator is a dot whatever the system culture;
            // for example 1234.5 becomes 1234.50.
            CultureInfo culture = CultureInfo.GetCultureInfo("en-US");

            XmlUtil.setAttrValue(docnode, "НомКорр", digest["НомКорр"]);
            XmlUtil.setAttrValue(docnode, "Квартал", VypiskaComparer.getQuater(digest["ДатаСчФПрод"]));
            XmlUtil.setAttrValue(docnode, "ВсегоСделок", parser.TotalDeals.ToString());
            XmlUtil.setAttrValue(docnode, "ВсегоСумма", parser.TotalSum.ToString("0.00", culture));
            XmlUtil.setAttrValue(docnode, "ВсегоКонтрагентов", parser.contragentData.Count.ToString());
            XmlUtil.setAttrValue(docnode, "ВсегоНДС", parser.TotalNDS.ToString("0.00", culture));
            XmlUtil.setAttrValue(docnode, "МинДата", parser.MinFoundDate.ToString("dd.MM.yyyy", culture));
            XmlUtil.setAttrValue(docnode, "МаксДата", parser.MaxFoundDate.ToString("dd.MM.yyyy", culture));
        }

        /// <summary>
        /// Hook for subclasses to add attributes after the common headers; empty here.
        /// </summary>
        protected virtual void addExtraHeaders(XmlNode docnode) {

        }

        /// <summary>
        /// Only abonents whose type equals СверкаКлиент may use this import; errorMessage is always
        /// empty.
        /// </summary>
        public override bool isAvailableForAbonent(CourierAbonent abn, out string errorMessage) {
            errorMessage = "";
            return abn.type.Equals("СверкаКлиент");
        }

        public override bool isMultiFile() {
            return false;
        }

        protected override string getTargetAbonentsQuery() {
            return "ABN_ID=" + engine.LocalOrganization.Id;
        }

        protected virtual string generateDescription() {
            return "Книга покупок-продаж";
        }

        protected override void chooseDefaultRecipient(ComboBox combo) {
            // Нас не интересует выбор получателя, всегда только свой
        }
    }
}
