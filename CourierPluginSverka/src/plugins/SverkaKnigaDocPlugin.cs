/*
 * Runs the user actions on an imported book document: isActionAdvertised and isActionEnabled gate
 * them on the document's state and extState, and performAction sends each action name to one
 * handler. Invitation creation parses the book with the subclass parser, lets the user pick
 * contragents, and resolves each one through findRecipient against local abonents and the portal
 * client. It then parses the book again with a filter and creates one invitation, with its extract
 * attached, for each contragent whose extract has entries. The two comparison handlers build an
 * XML protocol, show it in the viewer and optionally save it as a related file. Closing the book
 * sets FINISHED and cascades CANCELLED to the invitations that carry this book's filename, and
 * every parse must run before the parser's vypiski dictionary is read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using MelveLin.util;
using System.IO;
using MelveLin.GUI;
using Courier.NET.GUI;
using Courier.NET.engine;
using System.Xml;
using MelveLin.engine;
using Courier.NET.DB;
using System.Globalization;
using MelveLin.mns;
using CourierPluginSverka.util;
using CourierPluginSverka.documents;
using MelveLin.network;
using Courier.NET.Utils;

namespace CourierPluginSverka.plugins {
    /// <summary>
    /// Subclasses supply the parser, the local role and the vendor and buyer lookups, and must set
    /// the three header fields. Those fields are used as form settings, getDBField names and
    /// bracketed SQL column names, so an unset field breaks the comparison, report and invitation
    /// paths.
    /// </summary>
    public abstract class SverkaKnigaDocPlugin : SverkaDocPlugin {

        /// <summary>
        /// Holds the contragent most recently resolved in performCreateInvitation and is
        /// overwritten for each label in its loops. findContragent dereferences it, so calling that
        /// method before any assignment throws a NullReferenceException.
        /// </summary>
        protected CourierAbonent recipient;

        /// <summary>
        /// Header field names for the contragent inn, kpp and name. They are copied into the report
        /// creator and SelectInvitationForm, read through getDBField, and spliced into the query in
        /// getExistingInvitationsForBook.
        /// </summary>
        protected String innContragentHeader;
        protected String kppContragentHeader;
        protected String nameContragentHeader;

        /// <summary>
        /// One portal client is reused by every findRecipient call on this instance; findRecipient
        /// reassigns its Url from the SverkaParams setting on each call before any portal request.
        /// </summary>
        private SOEDHttpPortalClient client = new SOEDHttpPortalClient();
        /// <summary>
        /// Called once per comparison, per period, per compared book or per invitation run; the
        /// caller always calls parse on the result before reading parser.vypiski or passing it to a
        /// comparer.
        /// </summary>
        protected abstract KnigaSaxParser getParser();

        /// <summary>
        /// Its value becomes the Role of every invitation generated by performCreateInvitation.
        /// </summary>
        protected abstract String getLocalParticipantRole();

        protected SverkaKnigaDocPlugin() {
        }

        /// <summary>
        /// Both lookups are called once per generated invitation with the inn and kpp split from
        /// the extract key, and their results go onto both the invitation and its extract.
        /// </summary>
        protected abstract AbonentInfo findVendor(String inn, String kpp);
        protected abstract AbonentInfo findBuyer(String inn, String kpp);

        /// <summary>
        /// Fixes the document type and code handled by this plugin and turns off editing and format
        /// checking for it.
        /// </summary>
        protected override void init() {
            this.docType = SVERKA_DOC_TYPE;
            this.code = SVERKA_KNIGA_CODE;
            isEditApplicable = false;
            isFormatCheckApplicable = false;
        }

        /// <summary>
        /// Only CREATE_INVITE_TO_SVERKA is added to the base list; the other actions handled in
        /// performAction must be advertised elsewhere, such as in the base class.
        /// </summary>
        public override bool isActionAdvertised(String actionName) {
            if (actionName == "CREATE_INVITE_TO_SVERKA") {
                return true;
            } else
                return base.isActionAdvertised(actionName);
        }

        /// <summary>
        /// The four actions that change or extend the book need a stored document that is not yet
        /// FINISHED. Report and contragent check need only STORED, and VIEW_SPECIAL is always
        /// enabled. After SVERKA_BOOK_FINISH sets extState to FINISHED, for example, comparison is
        /// disabled while the report stays available.
        /// </summary>
        public override bool isActionEnabled(String actionName) {
            if (actionName == "CREATE_INVITE_TO_SVERKA"
                    || actionName == "SVERKA_COMPARE_BOOKS"
                    || actionName == "SVERKA_COMPARE_BOOK_WITH_EXTRACTS"
                    || actionName == "SVERKA_BOOK_FINISH") {
                return (document.state == "STORED")
                    && (document.extState != "FINISHED");
            }
            else
                if (actionName == "SVERKA_BOOK_REPORT" || actionName == "CHECK_NDS_CONTRAGENTS") {
                return (document.state == "STORED");
            }
            else if (actionName == "VIEW_SPECIAL") {
                return true;
            } else
                return base.isActionEnabled(actionName);
        }

        /// <summary>
        /// CHECK_NDS_CONTRAGENTS and VIEW_SPECIAL return true whatever their outcome, while the
        /// other handlers can return false when the user cancels or nothing is produced; unknown
        /// names fall through to the base plugin.
        /// </summary>
        public override bool performAction(String actionName, String parameter, params Object[] targets) {
            if (actionName == "CREATE_INVITE_TO_SVERKA") {
                return this.performCreateInvitation(parameter);
            }
            else
                if (actionName == "SVERKA_COMPARE_BOOKS") {
                return this.performCompareBooks(parameter);
            }
            else
                if (actionName == "SVERKA_COMPARE_BOOK_WITH_EXTRACTS") {
                return this.performCompareBookAndExtracts(parameter);
            }
            else
                if (actionName == "SVERKA_BOOK_FINISH") {
                return this.performCloseBook(parameter);
            }
            else
                if (actionName == "SVERKA_BOOK_REPORT") {
                return this.performReport(parameter);
            }
            else
                if (actionName == "CHECK_NDS_CONTRAGENTS") {
                this.performCheckContragents();
                return true;
            }
            else if (actionName == "VIEW_SPECIAL") {
                this.performViewSpecial(parameter);
                return true;
            }
            else
                return base.performAction(actionName, parameter, targets);
        }

        /// <summary>
        /// Does nothing when the edit plugin registered for this document is missing or is not a
        /// SverkaKnigaEditDocPlugin.
        /// </summary>
        protected void performViewSpecial(String parameter) {
            SverkaKnigaEditDocPlugin plgn = CourierEngine.Instance.PluginsManager.getEditDocPlugin(document) as SverkaKnigaEditDocPlugin;
            if (plgn == null)
                return;
            plgn.view(parameter);
        }

        /// <summary>
        /// Assigns a static field, so the local organization code stays set on FnsNboChecker for
        /// any later checker call as well.
        /// </summary>
        private void performCheckContragents() {
            FnsNboChecker.myINN = this.engine.LocalOrganization.code;

            bool checkResult;
            int contrCount = 0;
            // The -1 passed as the progress value is the same value every indeterminate progress
            // call in this class uses.
            GenericArmGUI.showProgressForm("Проверка контрагентов...", -1);
            using (System.IO.Stream in1 = this.document.getStream()) {
                bool isEmpty = false;
                // The isEmpty result is discarded; only the boolean result and contrCount choose
                // the message below.
                checkResult = FnsNboChecker.checkContragents(in1, this.document.filename, out isEmpty, out contrCount);
            }
            GenericArmGUI.hideProgressForm();

            if (checkResult)
                CourierGUI.Instance.showMessage("Все контрагенты (" + contrCount + ") успешно прошли проверку!");
            else
                CourierGUI.Instance.showErrorMessage("Часть контрагентов (из " + contrCount + ") не прошла проверку!");
        }

        /// <summary>
        /// Copies the header names and a parser into KnigaReportCreator, so the report reads the
        /// same columns as the other handlers. A null report returns false with no message to the
        /// user.
        /// </summary>
        private bool performReport(String parameter) {
            KnigaReportCreator rc = new KnigaReportCreator();
            rc.innContragentHeader = innContragentHeader;
            rc.kppContragentHeader = kppContragentHeader;
            rc.nameContragentHeader = nameContragentHeader;
            rc.parser = this.getParser();
            SverkaBookReportXmlDocument srep = rc.generateReport(this.document);

            if (srep == null)
                return false;

            // Serializes with code page 1251 (Windows-1251), the same encoding every protocol blob
            // in this class uses before viewing and saving.
            byte[] blob = XmlUtil.getXmlByteArray(srep.getXmlDocument(), Encoding.GetEncoding(1251), false);

            // Closes any progress form still open before the modal viewer opens.
            GenericArmGUI.hideProgressForm();
            MNSFileViewerUtil.viewXMLMNSFile(srep.idFile + ".xml", blob, true);

            // The report is saved only on confirmation, under the diff protocol code, through
            // saveGeneratedFile.
            if (CourierGUI.Instance.showConfirmDlg("Сохранить сгенерированный отчет (будет доступен в связанных сообщениях)?")) {
                this.saveGeneratedFile(srep, blob, SVERKA_KNIGA_DIFF_PROTOCOL_CODE, "Отчет по книге");
            }
            return true;
        }

        /// <summary>
        /// extState is set first, so isActionEnabled disables the compare, invite and finish
        /// actions for this book even if the cascade below fails.
        /// </summary>
        private bool performCloseBook(String parameter) {
            this.document.updateDocExtState("FINISHED");

            /* На все приглашения по этой книге проставляем статус CANCELLED (если не превышает высший). */
            String selQuery;
            // Only invitations in non-deleted state are considered; deleted ones keep their state.
            selQuery = "SELECT * FROM ${V_OUT_DOCS} WHERE DT_TYPE='Сверка' AND DT_CODE='Приглашение' AND DOC_STATE<>'DELETED'";
            selQuery = GenericArmFolders.resolveVariables(selQuery);

            String keyFields = "ИмяКниги";
            // joinDocHeadersToQuery is given the header name so the book name stored in each
            // invitation's header can be filtered on.
            selQuery = CourierEngine.Instance.dbAdapter.joinDocHeadersToQuery(selQuery, keyFields.Split(','));
            // The joined query is wrapped in a subquery so the header column can be compared with
            // @param1, which is bound to this book's filename, as written by
            // performCreateInvitation.
            selQuery = "SELECT * FROM(" + selQuery +") TT WHERE [ИмяКниги]=@param1";

            List<CourierDocument> rel_doc_list = CourierDocument.select<CourierDocument>(selQuery, this.document.filename);
            foreach (CourierDocument rel_doc in rel_doc_list) {
                // Each related invitation goes through updateExtStateByPriority with
                // getStatePriority, so the priority table decides whether CANCELLED replaces the
                // invitation's current extState.
                rel_doc.updateExtStateByPriority("CANCELLED", SverkaDocPlugin.getStatePriority, true);
            }

            return true;
        }

        /// <summary>
        /// The user selects invitations for this book's quarter, and the invitations are grouped by
        /// their start-end period. For each period the book is parsed once, restricted to that
        /// period's contragent labels. Each invitation's received extract is then compared with the
        /// extract built from the book, and all results go into one protocol document.
        /// </summary>
        private bool performCompareBookAndExtracts(String parameter) {
            String quater = this.document.getXmlDocHeader(this.document.getDocumentXmlNode(), "Квартал");

            // The dates are parsed with an explicit culture and the exact dd.MM.yyyy pattern, so
            // the result does not depend on the user's regional settings.
            CultureInfo enUS = CultureInfo.GetCultureInfo("en-US");

            // Both dictionaries share the same period key and are filled together, so every key of
            // the contragent dictionary also exists in the invitation dictionary.
            Dictionary<String, HashSet<String>> period2ContragentsDict = new Dictionary<String, HashSet<String>>();
            Dictionary<String, List<CourierDocument>> period2InvitationsDict = new Dictionary<String, List<CourierDocument>>();

            /* Формируем общий компаратор */
            SverkaBookExtrCmpXmlDocument comparator = new SverkaBookExtrCmpXmlDocument();
            AbonentInfo localParticipant = CourierEngine.Instance.LocalOrganization.getAbonentInfo();
            comparator.Sender = comparator.Recipient = localParticipant;
            XmlDocument xmldoc = comparator.generateXml();
            XmlNode BookNode = comparator.getSverkaNode();
            XmlUtil.setAttrValue(BookNode, "ИмяКниги", document.filename);
            XmlUtil.setAttrValue(BookNode, "Квартал", quater);

            /* Запрашиваем для факта наличия загруженных книг и приглашений */
            SelectInvitationForm sf = new SelectInvitationForm();
            try {
                sf.Quater = quater;
                sf.innContragentHeader = innContragentHeader;
                sf.kppContragentHeader = kppContragentHeader;
                sf.nameContragentHeader = nameContragentHeader;
                sf.refreshBooksList();
                // A null result means the user cancelled; the form is still disposed by the
                // finally block.
                List<CourierDocument> docs = sf.selectItems<CourierDocument>();
                if (docs == null)
                    return false;

                foreach (CourierDocument invdoc in docs) {
                    String invStart = invdoc.getDBField("Начало");
                    String invEnd = invdoc.getDBField("Конец");
                    String invINN = invdoc.getDBField(this.innContragentHeader);
                    String invKPP = invdoc.getDBField(this.kppContragentHeader);
                    String invName = invdoc.getDBField(this.nameContragentHeader);

                    // For a start S and end E the key is "S-E". dd.MM.yyyy contains no dash, so
                    // splitting on '-' later gives back both parts. An invitation with an empty
                    // start gives "-E", which leaves start null below.
                    String key = invStart + "-" + invEnd;
                    // The label is the inn alone or inn_kpp when a kpp is present. importKey1 is
                    // built the same way further down and used to index parser.vypiski, so the two
                    // formats must stay identical.
                    String label = invINN;
                    if (!String.IsNullOrEmpty(invKPP))
                        label += "_" + invKPP;

                    if (!period2ContragentsDict.ContainsKey(key)) {
                        period2ContragentsDict.Add(key, new HashSet<String>());
                        period2InvitationsDict.Add(key, new List<CourierDocument>());
                    }
                    if (!period2ContragentsDict[key].Contains(label))
                        period2ContragentsDict[key].Add(label);
                    period2InvitationsDict[key].Add(invdoc);
                }

                foreach (String key in period2ContragentsDict.Keys) {
                    String importKey = key;
                    // This period's parse is what fills parser.vypiski, which is read for every
                    // invitation in the period.
                    KnigaSaxParser parser = getParser();

                    String[] vals = importKey.Split('-');
                    DateTime? start = null;
                    if (!String.IsNullOrEmpty(vals[0]))
                        start = DateTime.ParseExact(vals[0], "dd.MM.yyyy", enUS);
                    // The end date is required: an empty end part makes ParseExact throw a
                    // FormatException and aborts the whole comparison.
                    DateTime end = DateTime.ParseExact(vals[1], "dd.MM.yyyy", enUS);

                    GenericArmGUI.showProgressForm("Сбор сведений из книги за период " + importKey + "...", -1);

                    XmlElement xmlPeriod = XmlUtil.AppendNode(BookNode,
                        "Период", null);
                    XmlUtil.setAttrValue(xmlPeriod, "Начало", vals[0]);
                    XmlUtil.setAttrValue(xmlPeriod, "Конец", vals[1]);

                    VerboseExtDocStatePlugin extStatePlg = new VerboseExtDocStatePlugin();

                    /* Сначала парсим саму книгу, чтобы получить список выписок с уникальными идентификаторами */
                    using (System.IO.Stream bookStream = this.document.getStream()) {
                        // The contragent set limits parsing to the labels gathered for this
                        // period, and start and end limit it to the period; the null argument
                        // leaves the third filter unset.
                        parser.parse(bookStream, period2ContragentsDict[key], null, start, end);
                    }

                    /* Теперь получим список приглашений */
                    foreach (CourierDocument invitation in period2InvitationsDict[key]) {

                        // Each invitation gets its own result node under BookNode, which receives
                        // the result, extract name, contragent and differences below.
                        XmlElement compareNode = XmlUtil.AppendNode(BookNode,
                            SVERKA_INVITATION_DOC_CODE, null);
                        XmlUtil.setAttrValue(xmlPeriod, "ИмяФайла", invitation.filename);

                        InvitationXmlDocument invoice = new InvitationXmlDocument();
                        invoice.parse(invitation.getDocContent());
                        XmlUtil.setAttrValue(xmlPeriod, "ДатаПриглашения", invoice.DocDate.ToString("dd.MM.yyyy"));
                        XmlUtil.setAttrValue(xmlPeriod, "Статус", extStatePlg.formatLine(invitation.extState, invitation));

                        String invINN = invitation.getDBField(this.innContragentHeader);
                        String invKPP = invitation.getDBField(this.kppContragentHeader);
                        String importKey1 = invINN;
                        if (!String.IsNullOrEmpty(invKPP))
                            importKey1 += "_" + invKPP;

                        byte[] bkExtractBytes = null;
                        String bkExtractFileName = "";

                        // The first extract attachment of the invitation is the default source of
                        // the received extract.
                        List<CourierAttachment> attachments = invitation.getAttachments(SVERKA_VYPISKA_DOC_CODE);
                        if (attachments.Count > 0) {
                            bkExtractBytes = attachments[0].getFile();
                            bkExtractFileName = attachments[0].FileName;
                        }
                        // For an incoming invitation, a matching extract document is looked up:
                        // sent by the local organization, not deleted or purged, with
                        // DOC_ORIG_REL_DOC_ID equal to this invitation's id. When found, it
                        // replaces the attachment.
                        if (invitation.isIncoming) {
                            /* Если мы - получатели, то еще проверим наличие вложения... */
                            String selQuery2 = "SELECT * FROM ${V_OUT_DOCS} WHERE DOC_SENDER_ABN_ID=@param1 AND DT_TYPE='Сверка' AND DT_CODE='Выписка' AND DOC_STATE<>'DELETED' AND DOC_PURGED=0 AND DOC_ORIG_REL_DOC_ID=@param2";
                            selQuery2 = GenericArmFolders.resolveVariables(selQuery2);

                            List<CourierDocument> rel_doc_list = CourierDocument.select<CourierDocument>(selQuery2, CourierEngine.Instance.LocalOrganization.Id, invitation.Id);
                            if (rel_doc_list.Count > 0) {
                                bkExtractBytes = rel_doc_list[0].getFile();
                                bkExtractFileName = rel_doc_list[0].filename;
                            }
                        }
                        // With no extract from either source, the invitation is reported and
                        // recorded in its node, and the loop continues with the next invitation.
                        if (bkExtractBytes == null) {
                            CourierGUI.Instance.showWarningMessage("Для приглашения " + invitation.filename + " не обнаружена выписка, пропускаем!");
                            XmlUtil.setAttrValue(compareNode, SVERKA_RESULT_DOC_CODE, "Для приглашения " + invitation.filename + " не обнаружена выписка, пропускаем!");
                        } else {
                            GenericArmGUI.showProgressForm("Сверка с приглашением " + invitation.filename + "...", -1);
                            ComitaLogger.info("Сверка с приглашением " + invitation.filename + "...");

                            XmlUtil.setAttrValue(compareNode, "ИмяВыписки", bkExtractFileName);

                            // The contragent is the sender of an incoming invitation and the
                            // recipient of an outgoing one.
                            CourierAbonent abn2Add = invitation.isIncoming ? invitation.sender : invitation.recipient;
                            abn2Add.getAbonentInfo().appendAbonentInfoXML(compareNode, "КонтрагентЮЛ", "КонтрагентФЛ");

                            // The dictionary indexer throws KeyNotFoundException if the book parse
                            // produced no extract under importKey1, which ends the comparison with
                            // only the form disposed.
                            VypiskaXmlDocument bookVypiska = parser.vypiski[importKey1];
                            bookVypiska.generateXml();

                            /* А теперь - сверяем */
                            VypiskaXmlDocument receivedVypiska = new VypiskaXmlDocument();
                            receivedVypiska.parse(bkExtractBytes);
                            // In dev mode both extracts are written to the tmp folder under the
                            // startup path, with a GUID in each name so repeated runs do not
                            // overwrite each other.
                            if (GenericArmEngine.devMode) {
                                File.WriteAllBytes(System.Windows.Forms.Application.StartupPath + @"/tmp/vyp1_" + importKey1 + "_" + TextUtils.getGUIDNoDashes() + ".xml", bookVypiska.getXmlContent());
                                File.WriteAllBytes(System.Windows.Forms.Application.StartupPath + @"/tmp/vyp2_" + importKey1 + "_" + TextUtils.getGUIDNoDashes() + ".xml", receivedVypiska.getXmlContent());
                            }

                            XmlUtil.setAttrValue(compareNode, "ДатаВыписки", receivedVypiska.DocDate.ToString("dd.MM.yyyy"));
                            XmlUtil.setAttrValue(compareNode, "КодыОпераций", TextUtils.getCommaSeparatedList(receivedVypiska.OperationCodes));

                            VypiskaComparer comparer = new VypiskaComparer();
                            // The comparer returns one string per difference; an empty list is
                            // what marks the node with the OK result.
                            List<String> l = comparer.compare(bookVypiska, receivedVypiska);
                            XmlUtil.setAttrValue(compareNode, SVERKA_RESULT_DOC_CODE, l.Count == 0 ? "ОК" : "Найдены различия");

                            if (l.Count > 0) {
                                XmlNode divsNode = XmlUtil.AppendNode(compareNode, "СписокРасхождений", null);
                                foreach (String s in l) {
                                    XmlUtil.AppendNode(divsNode, "Расхождение", s);
                                }
                            }

                        }

                    }

                }

                /* Показываем документ */
                byte[] blob = XmlUtil.getXmlByteArray(comparator.getXmlDocument(), Encoding.GetEncoding(1251), false);

                // Closes the last progress form, which was opened per period or per invitation
                // above.
                GenericArmGUI.hideProgressForm();
                MNSFileViewerUtil.viewXMLMNSFile(comparator.idFile + ".xml", blob, true);

                // Saving is optional; declining still returns true because the protocol was
                // produced and shown.
                if (CourierGUI.Instance.showConfirmDlg("Сохранить результаты как протокол сравнения (будет доступен в связанных сообщениях)?")) {
                    this.saveGeneratedFile(comparator, blob, SVERKA_KNIGA_DIFF_PROTOCOL_CODE, "Протокол сравнения книги с выписками");
                }
            } finally {
                // Runs on every exit, including the early return when the selection is cancelled
                // and any exception from parsing or comparing.
                if (sf != null)
                    sf.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Compares this book's headers with those of each book the user picks. When fastMode is
        /// true it also compares the fully parsed contents of both books, and all differences go
        /// into one protocol document.
        /// </summary>
        protected bool performCompareBooks(String parameter) {
            String quater = this.document.getXmlDocHeader(this.document.getDocumentXmlNode(), "Квартал");

            SelectBookForm bf = new SelectBookForm();
            List<CourierDocument> docs;
            try {
                bf.Text = "Выберите книги для сравнения";
                bf.invquater = quater;
                // The selection form is told whether contragents are vendors by comparing this
                // document's code with SVERKA_KNIGA_POKUPOK_CODE.
                bf.isContragentVendor = (this.document.Code == SverkaDocPlugin.SVERKA_KNIGA_POKUPOK_CODE);
                // The condition keeps this book itself out of the list offered for comparison.
                bf.selectCondition = book => book.Id != this.document.Id;
                bf.refreshBooksList();
                docs = bf.selectItems<CourierDocument>();
                if (docs == null)
                    return false;
            } finally {
                if (bf != null)
                    bf.Dispose();
            }

            // fastMode is the negation of the Yes answer: answering No makes it true, which
            // triggers the full parse below and the content comparison in the loop, while
            // answering Yes compares headers only.
            bool fastMode = !CourierGUI.Instance.showConfirmDlgYesNo("Провести быстрое сравнение (только по итоговым цифрам)?\r\nПри нажатии 'Нет' будет проведено более тщательное (медленное) сравнение.");

            SverkaBooksCmpXmlDocument comparator = new SverkaBooksCmpXmlDocument();
            AbonentInfo localParticipant = CourierEngine.Instance.LocalOrganization.getAbonentInfo();
            comparator.Sender = comparator.Recipient = localParticipant;
            XmlDocument xmldoc = comparator.generateXml();
            XmlNode BookNode = comparator.getSverkaNode();
            XmlUtil.setAttrValue(BookNode, "ИмяКниги", document.filename);
            XmlUtil.setAttrValue(BookNode, "Квартал", quater);
            // createDate is nullable; Value throws InvalidOperationException when a document has
            // no creation date, both here and for each compared book.
            XmlUtil.setAttrValue(BookNode, "ДатаИмпорта", document.createDate.Value.ToString("dd.MM.yyyy"));

            KnigaSaxParser myParser = this.getParser();

            GenericArmGUI.showProgressForm("Разбор книги " + document.filename, -1);
            if (fastMode) {
                /* Форсируем загрузку этой книги до конца, чтобы полностью заполнился парсер */
                using (System.IO.Stream bookStream = this.document.getStream()) {
                    // Passing null for every filter parses the whole book, so myParser holds all
                    // data before KnigaComparer.compare uses it.
                    myParser.parse(bookStream, null, null, null, null);
                }
            }

            // This book's header node is read once and reused for each compared book.
            XmlNode comparablebdhead = document.getDocumentXmlNode();
            foreach (CourierDocument book in docs) {
                GenericArmGUI.showProgressForm("Сравнение с книгой " + book.filename, -1);
                KnigaSaxParser theirParser = this.getParser();
                // Each compared book gets its own parser and a full unfiltered parse, even when
                // only headers are compared.
                theirParser.parse(book.getStream(), null, null, null, null);

                XmlElement compareNode = XmlUtil.AppendNode(BookNode,
                    SVERKA_KNIGA_CODE, null);
                XmlUtil.setAttrValue(compareNode, "ИмяКниги", book.filename);
                XmlUtil.setAttrValue(compareNode, "ДатаИмпорта", book.createDate.Value.ToString("dd.MM.yyyy"));

                KnigaComparer comparer = new KnigaComparer();
                // Header differences are always collected; content differences are appended only
                // in fastMode.
                List<String> l = comparer.compareHeaders(comparablebdhead, book.getDocumentXmlNode());
                if (fastMode)
                    l.AddRange(comparer.compare(myParser, theirParser));

                foreach (String s in l) {
                    XmlUtil.AppendNode(compareNode, "Расхождение", s);
                }

            }

            GenericArmGUI.hideProgressForm();

            /* Показываем документ */
            byte[] blob = XmlUtil.getXmlByteArray(xmldoc, Encoding.GetEncoding(1251), false);

            // The protocol is shown before the save prompt, so the user can inspect it before
            // deciding.
            MNSFileViewerUtil.viewXMLMNSFile(comparator.idFile + ".xml", blob, true);

            if (CourierGUI.Instance.showConfirmDlg("Сохранить результаты как протокол сравнения (будет доступен в связанных сообщениях)?")) {
                this.saveGeneratedFile(comparator, blob, SVERKA_KNIGA_DIFF_PROTOCOL_CODE, "Протокол сравнения книг");
            }

            return true;
        }

        /// <summary>
        /// The book is parsed so the user can choose contragents and a period, and each chosen
        /// label is resolved to a contragent online. A filtered second parse builds one extract per
        /// label, and one invitation with its extract is created per non-empty extract. ExtraData
        /// ends up holding the last created document, or null when none was created.
        /// </summary>
        private bool performCreateInvitation(String parameter) {
            // Reset first so that a cancelled or empty run leaves no document from an earlier run
            // in ExtraData.
            this.ExtraData = null;
            KnigaSaxParser myParser = this.getParser();
            using (System.IO.Stream bookStream = this.document.getStream()) {
                if (myParser == null)
                    throw new Exception("Не обнаружен специфический парсер для данной книги!");
                // The first full parse fills the parser for invForm.selectINNs, which offers the
                // contragents found in the book.
                myParser.parse(bookStream, null, null, null, null);
            }
            List<String> rel_docs = new List<String>();
            List<String> car_dkps = new List<String>();

            DateTime? start;
            DateTime? end;

            // Existing invitations for this book are passed to the form as grayedContragents; the
            // key format is built in getExistingInvitationsForBook.
            HashSet<String> gray = this.getExistingInvitationsForBook(this.document.filename);

            String[] quaterComps;
            Boolean setVypiska;
            Boolean updateCAInfo;
            using (GenerateSverkaInvitationForm invForm = new GenerateSverkaInvitationForm()) {
                invForm.document = this.document;
                invForm.grayedContragents = gray;

                // A parameter of the form "q-yyyy" splits into QuaterNum q and PeriodYear yyyy.
                // Without a parameter, the quarter is derived from the latest date found by
                // getDigest; either way int.Parse throws when a part is not an integer.
                if (!String.IsNullOrWhiteSpace(parameter)) {
                    quaterComps = parameter.Split('-');
                } else {
                    using (System.IO.Stream bookStream = this.document.getStream()) {
                        myParser.getDigest(bookStream);
                        quaterComps = VypiskaComparer.getQuater(myParser.MaxFoundDate).Split('-');
                    }
                }

                invForm.QuaterNum = int.Parse(quaterComps[0]);
                invForm.PeriodYear = int.Parse(quaterComps[1]);
                invForm.IsQuaterPredefined = true;

                // The form's results are copied into locals inside the using block, before the
                // form is disposed.
                rel_docs = invForm.selectINNs(myParser);
                start = invForm.PeriodStart;
                end = invForm.PeriodEnd;
                car_dkps = invForm.getOperCodes();
                setVypiska = invForm.AddVypiskaCheckbox.Checked;
                updateCAInfo = invForm.UpdateCAInfoCheckbox.Checked;
            }

            // A null or empty selection returns false before any contragent lookup or document
            // creation.
            if (rel_docs == null || rel_docs.Count == 0)
                return false;

            /* А теперь повторно - скармливаем параметры парсеру! */
            HashSet<string> visitedCompanies = new HashSet<String>();
            HashSet<String> visitedCompanies2 = new HashSet<String>();
            // Removes duplicate labels while keeping the form's order of first occurrence.
            foreach (String comp in rel_docs) {
                String inn = comp;
                if (visitedCompanies.Contains(inn))
                    continue;
                visitedCompanies.Add(inn);
            }
            StringBuilder errorMessages = new StringBuilder();

            using (System.IO.Stream bookStream = this.document.getStream()) {
                if (myParser == null)
                    throw new Exception("Не обнаружен специфический парсер для данной книги!");

                HashSet<string> importFilter = new HashSet<string>();
                foreach (String comp in visitedCompanies) {
                    String inn = comp;
                    String contragentInn = inn;
                    String contragentKpp = "";
                    // The label is split at the first underscore: "A_B" gives inn A and kpp B, and
                    // "A" gives kpp "". A label beginning with an underscore has ix 0 and stays
                    // whole as the inn.
                    int ix = contragentInn.IndexOf("_");
                    if (ix > 0) {
                        contragentInn = inn.Substring(0, ix);
                        contragentKpp = inn.Substring(ix + 1);
                    }

                    GenericArmGUI.showProgressFormWithCancel("Обновление информации по абоненту " + contragentInn + " " + contragentKpp, -1);

                    // The online refresh runs here only when the user ticked the update box. The
                    // recipient found is used only to filter labels; it is looked up again without
                    // the portal in the generation loop.
                    this.recipient = this.findRecipient(contragentInn, contragentKpp, updateCAInfo);
                    if (this.recipient != null) {
                        /* Многофилиальная организация! */
                        String fromServerKPP = recipient.getExtProperty("КПП");
                        // A recipient with KPP 000000000 turns the label into inn_000000000, and
                        // the inn is recorded. For labels A_B1 and A_B2 with such a recipient, the
                        // first becomes A_000000000 and the second is skipped through the
                        // recipient.code check.
                        if (fromServerKPP == "000000000") {
                            if (visitedCompanies2.Contains(recipient.code)) {
                                ComitaLogger.infoDevMode("Пропускаем контрагента " + contragentInn + " "+ contragentKpp +", так как уже взяли многофилиального!");
                                continue;
                            }
                            CourierGUI.Instance.showMessage("Абонент " + recipient.Name + " ИНН: " + recipient.code + " является многофилиальной организацией, выписка будет сформирована по всем КПП!");
                            contragentKpp = fromServerKPP;
                            inn = contragentInn + "_" + contragentKpp;
                            visitedCompanies2.Add(contragentInn);
                        }
                    } else {
                        // Unresolved contragents never reach importFilter, so no extract or
                        // invitation is produced for them.
                        errorMessages.AppendLine("Контрагент с ИНН " + contragentInn + (String.IsNullOrEmpty(contragentKpp) ? "" : (" и КПП " + contragentKpp)) + " не найден на сервере.");
                        continue;
                    }

                    importFilter.Add(inn);
                }

                // The second parse is narrowed to the resolved labels, the selected operation
                // codes and the form's period, and rebuilds parser.vypiski with one entry per
                // label that has data.
                myParser.parse(bookStream, importFilter, new HashSet<string>(car_dkps), start, end);

                GenericArmGUI.showProgressFormWithCancel("Генерация приглашений...", -1);
                // The percentage is vlencount*100/vlen; with 4 keys the third iteration shows 75.
                // An empty dictionary skips the loop, so vlen is never used as a divisor when it
                // is zero.
                int vlen = myParser.vypiski.Keys.Count;
                int vlencount = 0;
                int generatedCount = 0;
                CourierDocument ldoc = null;
                foreach (String comp in myParser.vypiski.Keys) {
                    String inn = comp;
                    vlencount++;
                    // Cancelling stops generation; documents already created stay in the database.
                    if (GenericArmGUI.showProgressFormWithCancel("Генерация приглашения " + inn.Replace("_", " "), vlencount * 100 / vlen))
                        break;

                    String contragentInn = inn;
                    String contragentKpp = "";
                    int ix = contragentInn.IndexOf("_");
                    if (ix > 0) {
                        contragentInn = inn.Substring(0, ix);
                        contragentKpp = inn.Substring(ix + 1);
                    }

                    // The lookup runs without the portal, so only local abonents and the local
                    // fallback rules in findRecipient apply. A null result throws and stops the
                    // remaining labels.
                    this.recipient = this.findRecipient(contragentInn, contragentKpp, false);
                    if (this.recipient == null)
                        throw new Exception("Не удалось обнаружить контрагента!");

                    AbonentInfo buyer = this.findBuyer(contragentInn, contragentKpp);
                    AbonentInfo vendor = this.findVendor(contragentInn, contragentKpp);
                    ICreateDocPlugin genp = this.engine.PluginsManager.getCreateDocPlugin(SverkaDocPlugin.SVERKA_DOC_TYPE, SverkaDocPlugin.SVERKA_INVITATION_DOC_CODE, CURRENT_INVITATION_VERSION);
                    // The as cast yields null when the registered create plugin is of another
                    // type, and the next line then throws a NullReferenceException.
                    CreateInvitationDocPlugin lgenp = genp as CreateInvitationDocPlugin;

                    lgenp.Contragent = recipient;

                    InvitationXmlDocument invitation = new InvitationXmlDocument();
                    invitation.Recipient = recipient.getAbonentInfo();
                    invitation.Sender = this.engine.LocalOrganization.getAbonentInfo();
                    invitation.Buyer = buyer;
                    invitation.Vendor = vendor;
                    invitation.Role = this.getLocalParticipantRole();
                    VypiskaXmlDocument vypiska = myParser.vypiski[inn];
                    invitation.periodStart = vypiska.periodStart;
                    invitation.periodEnd = vypiska.periodEnd;
                    invitation.softwareVersion = MelveLin.engine.GenericArmEngine.ProductName + " " + MelveLin.engine.GenericArmEngine.ProductVersion;
                    invitation.OperationCodes = vypiska.OperationCodes;

                    invitation.generateXml();

                    lgenp.invitation = invitation;
                    lgenp.Recipient = recipient;
                    lgenp.Taxpayer = this.engine.LocalOrganization;

                    // An extract with no entries creates no document; it is reported in the
                    // collected warnings instead.
                    if (vypiska.sdelkiList.Count == 0) {
                        errorMessages.AppendLine("Для контрагента " + recipient.Name + " " + (contragentInn + " " + contragentKpp).Trim() + " за выбранные период счета-фактуры отсутствуют, выписка пуста.");
                    } else {
                        vypiska.Buyer = invitation.Buyer;
                        vypiska.Vendor = invitation.Vendor;
                        vypiska.Sender = invitation.Sender;
                        vypiska.Recipient = invitation.Recipient;
                        vypiska.BookFileName = this.document.filename;
                        vypiska.BookFileDate = this.document.createDate.Value;
                        vypiska.generateXml();

                        lgenp.vypiska = vypiska;
                        int? res = genp.createDoc();
                        // This local variable hides the document field; from here until the end of
                        // the block, this.document is the book and document is the new invitation.
                        CourierDocument document = genp.getDocument() as CourierDocument;

                        this.ExtraData = document;

                        XmlNode dochead = document.getDocumentXmlNode();
                        // The book name header is what performCloseBook and
                        // getExistingInvitationsForBook later match invitations by, and the second
                        // header stores the checkbox choice as "true" or "false".
                        document.addXmlDocHeader(dochead,
                            "ИмяКниги", this.document.filename, true);
                        document.addXmlDocHeader(dochead,
                            "ПриложитьВыписку", setVypiska ? "true" : "false", true);
                        // The header changes are only in memory until the updated XML is written
                        // back here.
                        document.updateDocContentXML(dochead.OwnerDocument);

                        ldoc = document;
                        generatedCount++;
                    }
                }

                /* Если приглашения сгенерировались - сразу покажем! */
                if (!String.IsNullOrEmpty(errorMessages.ToString())) {
                    CourierGUI.Instance.showWarningMessage("Следующие приглашения не созданы:\r\n" + errorMessages.ToString());
                }
                GenericArmGUI.hideProgressForm();
                // The wizard opens only when exactly one invitation was created; with several,
                // none is opened.
                if (generatedCount == 1) {
                    this.runWizard(ldoc, null);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns one key per existing non-deleted invitation linked to bookName. The key is inn
        /// and kpp concatenated, then "_" start "_" end: inn A, kpp B, start S and end E give
        /// "AB_S_E". Duplicates collapse in the set.
        /// </summary>
        protected HashSet<String> getExistingInvitationsForBook(String bookName) {
            String selQuery;
            selQuery = "SELECT * FROM ${V_OUT_DOCS} WHERE DT_TYPE='Сверка' AND DT_CODE='Приглашение' AND DOC_STATE<>'DELETED'";
            selQuery = GenericArmFolders.resolveVariables(selQuery);

            String keyFields = "ИмяКниги,Начало,Конец,"+innContragentHeader+","+kppContragentHeader;
            selQuery = CourierEngine.Instance.dbAdapter.joinDocHeadersToQuery(selQuery, keyFields.Split(','));
            // The header names are placed inside brackets without escaping, so they must be plain
            // column names.
            selQuery = "SELECT DOC_ID, [ИмяКниги], ["+innContragentHeader+"], ["+kppContragentHeader+"], [Начало], [Конец] FROM(" + selQuery + ") TT WHERE [ИмяКниги]=@param1";

            HashSet<String> rel_doc_list = new HashSet<String>();
            List<Dictionary<String, Object>> qres = DBHelper.executeQuery(selQuery, bookName);
            foreach (Dictionary<String, Object> rec in qres) {
                // Columns are looked up by upper-cased names, and getSafe turns missing or null
                // values into "".
                String val = getSafe(rec, innContragentHeader.ToUpper()) + getSafe(rec, kppContragentHeader.ToUpper()) + "_" + getSafe(rec, "НАЧАЛО") + "_" + getSafe(rec, "КОНЕЦ");
                if (!rel_doc_list.Contains(val))
                {
                    if (GenericArmEngine.devMode)
                        ComitaLogger.info("Добавили для засеривания " + val);
                    rel_doc_list.Add(val);
                }
            }
            return rel_doc_list;
        }

        /// <summary>
        /// Returns "" when the column is missing or its value is null, so building a key never
        /// throws on absent data.
        /// </summary>
        private String getSafe(Dictionary<String, Object> dic, String name)
        {
            Object obj;
            if (dic.TryGetValue(name, out obj) && obj != null)
                return obj.ToString();
            return "";
        }

        /// <summary>
        /// Ignores inn and kpp and always returns the local organization's info.
        /// </summary>
        protected AbonentInfo findLocalParticipant(String inn, String kpp) {
            return this.engine.LocalOrganization.getAbonentInfo();
        }

        /// <summary>
        /// Writes the given inn and kpp onto the info object returned for the current recipient,
        /// which must already be set.
        /// </summary>
        protected AbonentInfo findContragent(String inn, String kpp) {
            AbonentInfo xabn = recipient.getAbonentInfo();
            xabn.inn = inn;
            xabn.kpp = kpp;
            return xabn;
        }

        /// <summary>
        /// Looks up non-deleted local abonents of type СверкаКонтрагент whose code equals inn,
        /// oldest id first. The first unblocked one with the exact kpp is preferred; otherwise the
        /// last unblocked 000000000 entry is used. With updateInfoOnline the portal is asked to
        /// refresh, create or block abonents, and without it only local data counts. A blocked
        /// final result yields null.
        /// </summary>
        private CourierAbonent findRecipient(String inn, String kpp, bool updateInfoOnline=true) {
            List<CourierAbonent> abonents = CourierAbonent.getAll<CourierAbonent>("ABN_CODE=@param1 AND ABN_TYPE='СверкаКонтрагент' AND ABN_DELETED=0", "ABN_ID ASC", inn);
            CourierAbonent result = null;

            CourierAbonent blockedResult = null;

            String soedurl = this.engine.getSetting("SverkaParams", "SOEDHTTPPortalURL").Trim();
            this.client.Url = soedurl;
            bool wasNetworkError = false;
            bool foundBlocked = false;
            foreach (CourierAbonent _abn in abonents) {
                CourierAbonent abn =_abn;
                String abnKPP = _abn.getExtProperty("КПП");
                String outMessage = "";
                String outCode = "";
                // For an exact kpp match the abonent can be refreshed from the portal. If the
                // portal reports ABN_NOT_FOUND, it is marked blocked locally and skipped.
                if (abnKPP == kpp) {
                    if (updateInfoOnline)
                    {
                        ComitaLogger.infoDevMode("Обновляем с портала информацию по абоненту " + _abn.subjectIdentifier);
                        abn = CourierAbonent.updateContragentInfoIfNecessary(client, _abn, "УчастникСверки", out wasNetworkError, out outMessage, out outCode);
                        if (abn == null)
                            ComitaLogger.infoDevMode(outMessage + " " + outCode);
                        if ((abn == null) && outCode.Contains("ABN_NOT_FOUND"))
                        {
                            CourierGUI.Instance.showWarningMessage("Абонент " + _abn.Name + " " + _abn.code+" "+ abnKPP+" не обнаружен на сервере - скорее всего, он удален из базы портала. В локальной базе он будет отмечен как блокированный!");
                            _abn.isBlocked = true;
                            _abn.update();
                            continue;
                        }
                    }

                    if (abn == null)
                        abn = _abn;
                    // foundBlocked records whether the last exact-kpp match was blocked, which
                    // later stops the portal from replacing the 000000000 fallback.
                    foundBlocked = abn.isBlocked;
                    /* Уточнение результата - переходим из BlockedResult в обычный. */
                    if (!abn.isBlocked)
                    {
                        result = abn;
                        break;
                    }
                }
                // An unblocked 000000000 entry becomes the fallback; a later one replaces an
                // earlier one, so the last wins.
                if (abnKPP == "000000000" && !abn.isBlocked) {
                    if (updateInfoOnline)
                    {
                        ComitaLogger.infoDevMode("Обновляем с портала информацию по абоненту " + _abn.subjectIdentifier);
                        abn = CourierAbonent.updateContragentInfoIfNecessary(client, _abn, "УчастникСверки", out wasNetworkError, out outMessage, out outCode);
                        if (abn == null)
                            ComitaLogger.infoDevMode(outMessage + " " + outCode);
                        if ((abn == null) && outCode.Contains("ABN_NOT_FOUND"))
                        {
                            CourierGUI.Instance.showWarningMessage("Абонент " + _abn.Name + " " + _abn.code + " " + abnKPP + " не обнаружен на сервере - скорее всего, он удален из базы портала. В локальной базе он будет отмечен как блокированный!");
                            _abn.isBlocked = true;
                            _abn.update();
                            continue;
                        }
                    }
                    // Despite its name, blockedResult holds the unblocked 000000000 fallback
                    // candidate.
                    blockedResult = abn;
                }
            }

            if (result == null && blockedResult != null)
            {
                result = blockedResult;
            }

            bool wasCreated = false;
            if (updateInfoOnline)
            {
                /* Проверяем только если НАЙДЕН! */
                if (result != null && result == blockedResult && !foundBlocked)
                {
                    // With no usable exact match and no blocked exact match, the portal is asked
                    // for the exact inn and kpp. A null answer keeps the fallback.
                    result = CourierAbonent.addOrUpdateContragent(client, inn, kpp, "УчастникСверки", "СверкаКонтрагент", out wasCreated, inn.Length == 10);
                    if (result == null)
                        result = blockedResult;
                }
            }

            if (result == null)
            {
                // In offline mode with nothing found locally, the method returns null without
                // contacting the portal.
                if (!updateInfoOnline)
                {
                    return null;
                }
                // The last argument passes whether inn has 10 characters; the same length test
                // decides whether a retry with an empty kpp is made below.
                result = CourierAbonent.addOrUpdateContragent(client, inn, kpp, "УчастникСверки", "СверкаКонтрагент", out wasCreated, inn.Length == 10);
                if ((result != null) && result.isBlocked)
                {
                    if (updateInfoOnline)
                        result = CourierAbonent.updateContragentInfoIfNecessary(client, result, "УчастникСверки", out wasNetworkError);
                }
                // Retries with an empty kpp only when nothing was returned, nothing was created
                // and inn has 10 characters.
                if (result == null && !wasCreated && inn.Length == 10) {
                    ComitaLogger.info("Не нашли с указанным КПП, ищем с пустым КПП...");
                    result = CourierAbonent.addOrUpdateContragent(client, inn, "", "УчастникСверки", "СверкаКонтрагент", out wasCreated, true);
                }
            } else {
				// A result found locally is refreshed from the portal before the blocked check.
				if (updateInfoOnline)
                    result = CourierAbonent.updateContragentInfoIfNecessary(client, result, "УчастникСверки", out wasNetworkError);
            }

            // Any result still blocked at this point is rejected with a warning, so callers never
            // receive a blocked contragent.
            if (result != null && result.isBlocked) {
                GenericArmGUI.getInstance().showWarningMessage("Судя по данным портала, Контрагент " + result.Name + " [" + result.subjectIdentifier + "] заблокирован.\r\nЭто возможно, кроме прочего, в следующих ситуациях: НП перешел от одного УП к другому, обновление регистрационных данных находится на модерации.\r\nПри необходимости, уточните причины в Службе Технической Поддержки.");
                return null;
            }

            return result;
        }
    }
}
