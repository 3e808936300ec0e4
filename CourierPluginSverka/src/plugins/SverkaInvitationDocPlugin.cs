/*
 * Drives an incoming or outgoing reconciliation invitation through its reply steps.
 * isActionAdvertised, isActionEnabled and performAction gate and dispatch the actions using the
 * direction of the shared `document`, its `extState` and its attached extracts. Accept and decline
 * build answer XML through fillHeaders and createDoc and open the new draft in a wizard. Building
 * an extract lets the user pick a book, which a SAX parser filters down to one counterparty.
 * Processing compares the attached extract with our own and sets `extState` to "EOD_OK" or
 * "EOD_UU".
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierPluginSverka.documents;
using CourierPluginSverka.util;

#endregion

namespace CourierPluginSverka.plugins
{
	[CourierDocPlugin]
	public class SverkaInvitationDocPlugin : SverkaDocPlugin
	{
		/// <summary>Инициализация переменных</summary>
		protected override void init()
		{
			// Editing and format checking are turned off for invitations; only the actions below
			// apply.
			docType = SVERKA_DOC_TYPE;
			code = SVERKA_INVITATION_DOC_CODE;
			isEditApplicable = false;
			isFormatCheckApplicable = false;
		}

		/// <summary>
		/// Определеяем, какие действия доступны для данного документа в текущем состоянии
		/// </summary>
		/// <param name="actionName">Название действия</param>
		/// <returns>Результат (стоит ли отображать действие)</returns>
		public override bool isActionAdvertised(string actionName)
		{
			// These actions are always listed; whether they can run is decided in isActionEnabled.
			if (actionName == "SVERKA_PROCESS" || actionName == "SVERKA_ACCEPT_INVITATION" ||
				actionName == "SVERKA_DECLINE_INVITATION" || actionName == "CREATE_VYPISKA")
				return true;
			if (actionName == "SVERKA_COMPARE_EXTRACTS")
				return GenericArmEngine.devMode &&
				       document.getAttachments(SVERKA_VYPISKA_DOC_CODE).Count == 1;
			if (actionName == "SVERKA_FIND_BOOK")
				return true;
			return base.isActionAdvertised(actionName);
		}

		/// <summary>
		/// Определяем, какие действия можно выполнить в зависимости от текущего статуса документа
		/// </summary>
		/// <param name="actionName">Название действия</param>
		/// <returns>Результат</returns>
		public override bool isActionEnabled(string actionName)
		{
			// Processing runs in two cases. An incoming invitation must be accepted, be in state
			// "PROCESSED" and have exactly one extract attached. An outgoing one must have
			// `extState` "VYPISKA_RCVD".
			if (actionName == "SVERKA_PROCESS")
				return
					(document.isIncoming && document.extState == "ACCEPTED" &&
					 document.getAttachments(SVERKA_VYPISKA_DOC_CODE).Count == 1 &&
					 document.state == "PROCESSED") ||
					(!document.isIncoming && document.extState == "VYPISKA_RCVD");

			// An extract can only be created while none is attached to an accepted incoming
			// invitation.
			if (actionName == "CREATE_VYPISKA")
				return document.isIncoming && document.extState == "ACCEPTED" &&
				       document.getAttachments(SVERKA_VYPISKA_DOC_CODE).Count == 0;
			// Accept and decline are only open until the invitation is answered: success moves
			// `extState` to "ACCEPTED" or "REJECTED", which closes both.
			if (actionName == "SVERKA_ACCEPT_INVITATION" || actionName == "SVERKA_DECLINE_INVITATION")
				return document.isIncoming &&
				       (document.extState == "" || document.extState == "UNREAD") && document.state == "PROCESSED";
			// Comparing extracts is a dev-mode tool and needs exactly one attached extract to
			// compare against.
			if (actionName == "SVERKA_COMPARE_EXTRACTS")
				return GenericArmEngine.devMode &&
				       document.getAttachments(SVERKA_VYPISKA_DOC_CODE).Count == 1;
			if (actionName == "SVERKA_FIND_BOOK")
				return true;
			return base.isActionEnabled(actionName);
		}

		/// <summary>
		/// Выполняет требуемое действие с документом
		/// </summary>
		/// <returns>Результат</returns>
		public override bool performAction(string actionName, string parameter, params object[] targets)
		{
			// performReplyAction yields null when the user cancels or no document is created, so
			// this returns false.
			if (actionName == "CREATE_VYPISKA")
				return performReplyAction().HasValue;
			if (actionName == "SVERKA_PROCESS")
				return performProcessVypiska(parameter);
			if (actionName == "SVERKA_ACCEPT_INVITATION")
				return performAcceptInvitation(parameter);
			if (actionName == "SVERKA_DECLINE_INVITATION")
				return performDeclineInvitation(parameter);
			if (actionName == "SVERKA_COMPARE_EXTRACTS")
				return performCompareExtracts(parameter);
			if (actionName == "SVERKA_FIND_BOOK")
				return performFindBook(parameter);
			return base.performAction(actionName, parameter, targets);
		}

		private bool performFindBook(string parameter)
		{
			// The book name is the "ИмяКниги" header that performReplyAction and
			// performProcessVypiska write into the invitation.
			string bookFileName = document.getXmlDocHeader(document.getDocumentXmlNode(), "ИмяКниги");
			if (String.IsNullOrEmpty(bookFileName))
			{
				CourierGUI.Instance.showWarningMessage("Данное приглашение не связано с какой-либо книгой покупок или продаж!");
				return false;
			}

			// Only a non-purged "STORED" document whose file name matches exactly is accepted as
			// the book.
			var book = CourierDocument.get<CourierDocument>("DOC_FILENAME=@param1 AND DOC_PURGED=0 AND DOC_STATE='STORED'", bookFileName);
			if (book == null)
			{
				CourierGUI.Instance.showWarningMessage("Не удалось найти исходную книгу по имени файла " + bookFileName + "!");
				return false;
			}

			// The book id is set as the last selection before the STORED folder is opened, and the
			// same id is passed to selectGUIFolder.
			CourierGUI.Instance.lastSelectedDocId = book.Id;
			CourierGUI.Instance.selectGUIFolder("STORED", book.Id);
			return true;
		}

		private bool performCompareExtracts(object parameters)
		{
			string f2Path = GenericArmGUI.showOpenFileDlg("Выберите выписку для сравнения",
				"Выписки|SVERKA_EXTRACT_*.xml");
			if (String.IsNullOrEmpty(f2Path))
				return false;
			var vypiska1 = new VypiskaXmlDocument();
			// Always compares the first attached extract; the action is only enabled when there is
			// exactly one.
			vypiska1.parse(document.getAttachments(SVERKA_VYPISKA_DOC_CODE)[0].getFile());

			var vypiska2 = new VypiskaXmlDocument();
			vypiska2.parse(f2Path);

			var vc = new VypiskaComparer();
			var result = vc.compare(vypiska1, vypiska2);

			// An empty result means the extracts match. Otherwise each discrepancy is shown on its
			// own line.
			if (result.Count == 0)
			{
				CourierGUI.Instance.showMessage("Расхождений не обнаружено!");
			}
			else
			{
				var sb = new StringBuilder();
				foreach (string rasch in result)
					sb.AppendLine(rasch);
				CourierGUI.Instance.showWarningMessage("Обнаружены расхождения:\r\n" + sb);
			}
			return true;
		}

		protected override int? performReplyAction()
		{
			var invDoc = new InvitationXmlDocument();
			invDoc.parse(document.getDocContent());
			CourierDocument kniga;
			//Даем выбрать одну из книг покупок и продаж

			VypiskaXmlDocument answer = generateVypiskaForInvitation(invDoc, out kniga);

			if (answer == null)
				return null;

			// An empty deal list may mean the wrong book was chosen. Cancelling returns null so
			// the user can retry with another book.
			if (answer.sdelkiList.Count == 0)
			{
				if (!CourierGUI.Instance.showWarningDlg("В выбранной книге не обнаружено ни одной подходящей сделки. " +
					"Возможно, выбрана неверная книга.\r\n" +
					"Продолжить и сгенерировать пустую выписку (если Вы планируете выбрать другую книгу и повторить процесс, нажмите \"Отмена\")?"))
					return null;
			}

			// The extract is created by the plugin for the extract code and sent back to the
			// invitation's sender. It is linked to this invitation and carries the chosen book's
			// file name.
			var docplugin = engine.PluginsManager.getCreateDocPlugin(SVERKA_DOC_TYPE, SVERKA_VYPISKA_DOC_CODE,
				CURRENT_INVITATION_VERSION);

			var replyPlugin = docplugin as CreateVypiskaDocPlugin;
			replyPlugin.Recipient = document.sender;
			replyPlugin.invitationDoc = document;
			replyPlugin.vypiska = answer;
			replyPlugin.bookName = kniga.filename;

			int? id = replyPlugin.createDoc();

			// On success the invitation is marked "ANSWER" and stores the book name and the
			// extract headers in its XML. The new draft then opens in the wizard.
			if (id.HasValue)
			{
				document.updateDocExtState("ANSWER");
				var docXmlNode = document.getDocumentXmlNode();
				document.addXmlDocHeader(docXmlNode, "ИмяКниги", kniga.filename, true);
				answer.addXmlHeaders(document, docXmlNode);
				document.updateDocContentXML(docXmlNode.OwnerDocument);

				var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", id);
				((GenericArmGUI) engine.getGUI()).selectFolder("DRAFT");
				runWizard(doc, null);
			}
			return id;
		}

		//Генерация выписки без создания исходящего документа
		protected VypiskaXmlDocument generateVypiskaForInvitation(InvitationXmlDocument inv, out CourierDocument kniga)
		{
			//Продавец или покупатель?
			bool IsContragentVendor = inv.Role == "Продавец";

			// The quarter of the period end and the counterparty's role filter the books on offer.
			// Books whose `extState` is "FINISHED" are hidden.
			string quater = VypiskaComparer.getQuater(inv.periodEnd);
			ComitaLogger.info("Вычислили квартал по приглашению: " + quater + " по дате конца периода " + inv.periodEnd.ToShortDateString());

			using (var sbf = new SelectBookForm())
			{
				sbf.invquater = quater;
				sbf.isContragentVendor = IsContragentVendor;
				sbf.selectCondition = p => p.extState != "FINISHED";
				sbf.refreshBooksList();
				// kniga is null when the user closes the form without choosing, and the method
				// then returns null.
				kniga = sbf.selectItem() as CourierDocument;
			}

			if (kniga == null)
				return null;
			GenericArmGUI.showProgressForm("Идет просмотр книги...", -1);

			KnigaSaxParser ksParser;
			// The parser follows the role: KnigaPokupokSaxParser when the counterparty is
			// "Продавец", otherwise KnigaProdazhSaxParser.
			if (!IsContragentVendor)
				ksParser = new KnigaProdazhSaxParser();
			else
				ksParser = new KnigaPokupokSaxParser();

			ComitaLogger.infoDevMode("Отправитель приглашения: " + inv.Sender.name + " " + inv.Sender.inn + " " + inv.Sender.kpp);
			ComitaLogger.infoDevMode("Получатель приглашения: " + inv.Recipient.name + " " + inv.Recipient.inn + " " + inv.Recipient.kpp);
			ComitaLogger.infoDevMode("Покупатель: " + inv.Buyer.name + " " + inv.Buyer.inn + " " + inv.Buyer.kpp);
			ComitaLogger.infoDevMode("Продавец: " + inv.Vendor.name + " " + inv.Vendor.inn + " " + inv.Vendor.kpp);

			var contragentData = IsContragentVendor ? inv.Vendor : inv.Buyer;

			var inn = contragentData.inn;

			ComitaLogger.info("Пытаемся сгенерировать выписку для контрагента " + contragentData.name + " " +
			                  contragentData.inn + " " + contragentData.kpp);

			// The parser key is the INN, or INN_KPP when a KPP is present, e.g. INN "7701" with
			// KPP "01" gives "7701_01". The same key reads the result back from ksParser.vypiski.
			if (!String.IsNullOrEmpty(contragentData.kpp))
				inn = inn + "_" + contragentData.kpp;

			// Deals are filtered by the key, by the invitation's period and, when the invitation
			// lists them, by its operation codes.
			ksParser.parse(kniga.getStream(), new HashSet<string> { inn },
				inv.OperationCodes == null ? null : new HashSet<string>(inv.OperationCodes), 
				inv.periodStart, inv.periodEnd);
			GenericArmGUI.hideProgressForm();
			var extract = ksParser.vypiski[inn];
			extract.Buyer = inv.Buyer;
			extract.Vendor = inv.Vendor;
			// Sender and recipient are swapped relative to the invitation, because this extract
			// goes back to the invitation's sender.
			extract.Sender = document.recipient.getAbonentInfo();
			extract.Recipient = document.sender.getAbonentInfo();
			extract.BookFileName = kniga.filename;
			extract.BookFileDate = kniga.createDate.Value;
			// Must run after every field is set, because the generated XML is built from them.
			extract.generateXml();
			return extract;
		}

		private bool performDeclineInvitation(string parameter)
		{
			var answer = new SverkaDenialXmlDocument();
			fillHeaders(answer);

			// An empty reason aborts the decline before anything is created.
			answer.Comment = GenericArmGUI.getSimpleMultilineTextInputFromUser("Введите причину отказа", "", "", 0);
			if (String.IsNullOrEmpty(answer.Comment))
			{
				return false;
			}

			int? id = createDoc(answer, SVERKA_DOC_TYPE, SVERKA_DENIAL_DOC_CODE, CURRENT_INVITATION_VERSION,
				SverkaReference.getDescription(SverkaConsts.EXCH_SVERKA_CODE, "04", "06"));

			if (id.HasValue)
			{
				// "REJECTED" is only set once the denial draft exists; it closes accept and
				// decline.
				document.updateDocExtState("REJECTED");
				((GenericArmGUI) engine.getGUI()).selectFolder("DRAFT");
				var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", id);
				runWizard(doc, null);
			}

			return true;
		}

		private void fillHeaders(SverkaXmlDocBase answer)
		{
			// The answer is addressed from the local organization to the invitation's sender. It
			// copies the buyer, vendor, period and operation codes so that it refers to the same
			// reconciliation.
			fillAbonentsData(answer);
			var invdoc = new InvitationXmlDocument();
			invdoc.parse(document.getDocContent());
			answer.Buyer = invdoc.Buyer;
			answer.Vendor = invdoc.Vendor;
			answer.periodStart = invdoc.periodStart;
			answer.periodEnd = invdoc.periodEnd;
			answer.OperationCodes = invdoc.OperationCodes;
		}

		private bool performAcceptInvitation(string parameter)
		{
			var answer = new SverkaAgreementXmlDocument();
			fillHeaders(answer);
			string inputtext = "";
			using (var f = new SimpleEnterTextForm())
			{
				f.Text = "Введите комментарий";
				f.AllowEmptyInput = true;
				f.setComment("Рекомендуем добавить контактные данные, ФИО отв. лица и т.д.");
				f.setMultiline();
				f.Width = 400;
				// Cancel aborts the accept. A blank comment needs a second confirmation, and the
				// stored comment is trimmed.
				if (f.ShowDialog() != DialogResult.OK)
					return false;
				if (String.IsNullOrWhiteSpace(f.textBox1.Text))
				{
					if (!
						    CourierGUI.Instance.showWarningDlg("Отправить согласие на сверку без комментариев и контактных данных?"))
					{
						return false;
					}
				}
				inputtext = f.textBox1.Text.Trim();
			}

			answer.Comment = inputtext;

			int? id = createDoc(answer, SVERKA_DOC_TYPE, SVERKA_AGREEMENT_DOC_CODE, CURRENT_INVITATION_VERSION,
				SverkaReference.getDescription(SverkaConsts.EXCH_SVERKA_CODE, "04", "05"));
			// The invitation is marked "ACCEPTED" and the DRAFT folder is selected before the
			// result of createDoc is checked.
			document.updateDocExtState("ACCEPTED");
			((GenericArmGUI) engine.getGUI()).selectFolder("DRAFT");
			if (id.HasValue)
			{
				var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", id);
				runWizard(doc, null);
			}
			return id.HasValue;
		}

		private bool performProcessVypiska(string parameter)
		{
			var ui = GenericArmGUI.getInstance();
			var attachments = document.getAttachments(SVERKA_VYPISKA_DOC_CODE);

			// Without an attached extract there is nothing to compare, so processing stops with a
			// "WARN" exception.
			if (attachments.Count == 0)
				throw new RegularExceptionWithMessage("К данному приглашению не приложена ни одна выписка (была удалена?)", "WARN");

			var inVypiska = new VypiskaXmlDocument();
			inVypiska.parse(attachments[0].getFile());

			VypiskaXmlDocument outVypiska;
			// For an incoming invitation our own extract is rebuilt from a book the user picks.
			// For an outgoing one it is the reply extract found among the linked documents.
			if (document.isIncoming)
			{
				CourierDocument kniga;
				var inv = new InvitationXmlDocument();
				inv.parse(document.getDocContent());
				outVypiska = generateVypiskaForInvitation(inv, out kniga);
				if (outVypiska == null)
					return false;
				if (outVypiska.sdelkiList.Count == 0)
				{
					if (
						!CourierGUI.Instance.showWarningDlg("В выбранной книге не обнаружено ни одной подходящей сделки. " +
						                                    "Возможно, выбрана неверная книга.\r\n" +
						                                    "Продолжить и сгенерировать пустую выписку (если Вы планируете выбрать другую книгу и повторить процесс, нажмите \"Отмена\")?"))
						return false;
				}

				// The extract is serialized in code page 1251. Dev mode also writes a copy to the
				// tmp folder. outVypiska is then parsed back from those bytes, so the comparison
				// uses the serialized form.
				var answerbytes = XmlUtil.getXmlByteArray(outVypiska.getXmlDocument(), Encoding.GetEncoding(1251), false);
				if (GenericArmEngine.devMode)
				{
					File.WriteAllBytes(Application.StartupPath + "/tmp/vypiska" + TextUtils.getGUIDNoDashes() +
					                   ".xml", answerbytes);
				}
				document.updateDocExtState("ANSWER");
				var docXmlNode = document.getDocumentXmlNode();

				document.addXmlDocHeader(docXmlNode, "ИмяКниги", kniga.filename, true);

				document.updateDocContentXML(docXmlNode.OwnerDocument);
				outVypiska.parse(answerbytes);
			}
			else
			{
				// The reply is the document with the same original related id whose file name
				// starts with "SVERKA_EXTRACT_".
				var answerDoc = CourierDocument.get<CourierDocument>("DOC_ORIG_REL_DOC_ID=@param1 AND " +
				                                                     "DOC_FILENAME LIKE 'SVERKA_EXTRACT_%'",
					document.relatedOriginalDocId);
				if (answerDoc == null)
				{
					ui.showWarningMessage("Не обнаружено связанной с приглашением ответной выписки!");
					return false;
				}
				outVypiska = new VypiskaXmlDocument();
				outVypiska.parse(answerDoc.getDocContent());
			}

			List<string> rasch;
			//Формируем документ о результатах сверки
			int? id = createSverkaResult(document, inVypiska, outVypiska, out rasch);
			if (id.HasValue)
			{
				document.updateDocExtState((rasch.Count == 0) ? "EOD_OK" : "EOD_UU");
				var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", id);
				RunWizardForSverkaResult(doc, rasch.Count > 0 && document.isIncoming);
			}
			return id.HasValue;
		}

		public void fillAbonentsData(SverkaXmlDocBase doc)
		{
			doc.Sender = engine.LocalOrganization.getAbonentInfo();
			doc.Recipient = document.sender.getAbonentInfo();
		}

		public int? createDoc(SverkaXmlDocBase sverkadoc, string doctype, string code, string version, string description)
		{
			// Builds an answer document linked to this invitation. generateXml runs first so that
			// idFile gives the file name. The document is inserted before its content and file are
			// written, so those steps can use its new Id. It is stored as "CHECKED" and shares the
			// invitation's original related id and GUID.
			var answerDoc = new CourierDocument(engine.getDBConnection(), engine);
			var ud = engine.LocalOrganization;
			sverkadoc.generateXml();
			answerDoc.init(doctype, code, version,
				sverkadoc.idFile + ".xml", description, engine.LocalOrganization.Id, document.sender.Id, "CHECKED");
			XmlDocument headers = answerDoc.generateXmlHeaders();
			answerDoc.relatedDocId = document.Id;
			answerDoc.relatedOriginalDocId = document.relatedOriginalDocId;
			answerDoc.GUID = document.GUID;
			answerDoc.insert();
			answerDoc.insertDocContentXML(headers);
			engine.Filestore.writeFile(answerDoc.Id, answerDoc.filename, XmlUtil.getXmlByteArray(sverkadoc.getXmlDocument(),
				Encoding.GetEncoding(1251), false));
			return answerDoc.Id;
		}

		protected override bool isAttachmentDeletable(CourierAttachment att)
		{
			// Extract attachments cannot be deleted, because comparing and processing read them.
			return att.attDocType != SVERKA_VYPISKA_DOC_CODE;
		}
	}
}
