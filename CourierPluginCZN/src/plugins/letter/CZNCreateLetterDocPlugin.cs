/*
 * Creates a new free-form CZN letter through a dialog, or a reply when originalDocument is set.
 * Recipients are limited to the opposite abonent type: a local organization of type ЦЗН writes to
 * КлиентЦЗН, and any other writes to ЦЗН. After the dialog is confirmed, the record is inserted
 * first. Next come the XML header with body, subject and letter GUID, then the body text as a
 * Windows-1251 file, and finally the attachments, each working on the inserted document.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Courier.NET.DB;
using MelveLin.util;
using System.Xml;
using MelveLin.engine;

using predefForm = Courier.NET.standard_plugins.pfr.EditPfrMsgForm;
using Courier.NET.engine;

namespace CourierPluginCZN.plugins.letter
{
	/// <summary>
	/// Расширенные возможности создания документов вида "письмо".
	/// </summary>
	/// 
	[CourierDocPlugin]
	public class CZNCreateLetterDocPlugin : DefaultCreateDocPlugin
	{		
		/// <summary>
		/// Returns null when no recipients are found or the dialog is cancelled, otherwise the new
		/// document id; the form is disposed in finally on every path.
		/// </summary>
		public override int? createDoc(String doctype, String code, string version, CourierDocument docToClone)
		{
			this.checkRecipientEmailDomain = false;

			// A fresh name map on each call, so duplicate detection in addAttachments covers only
			// this letter's files.
			attNames = new Dictionary<string, string>();
			EditCZNLetterForm cdf = new EditCZNLetterForm();

			try
			{

				cdf.Text = @"Создание неформализованного сообщения";
				cdf.MsgTextBox.ReadOnly = false;
				cdf.MsgTextBox.BackColor = System.Drawing.Color.White;
				cdf.categoryComboBox.Enabled = false;
				cdf.FaqLink = @"cr_letter_czn.htm";

				String abntype;
				if (engine.LocalOrganization.type == "ЦЗН")
					abntype = "КлиентЦЗН";
				else
                    abntype = "ЦЗН";
                // The filter is applied by fillRecipientsList below and so limits the list the
                // dialog offers.
                this.targetAbonentFilterExtraCondition = "ABN_TYPE='" + abntype + "'";

				List<CourierAbonent> abns = fillRecipientsList(cdf.RcptBox);
				if (abns.Count == 0)
				{
					MelveLin.GUI.GenericArmGUI.getInstance().showErrorMessage("Не найдено абонентов для такого типа сообщений!");
					return null;
				}
                if (originalDocument != null)
                {
                    cdf.SubjectBox.Enabled = false;
                    // Replies reuse the original subject with an "RE: " prefix, and the subject
                    // box is locked.
                    cdf.SubjectBox.Text = "RE: " + originalDocument.description;
                }
                cdf.availableAbonents = abns;

				if (cdf.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return null;

				String guid = TextUtils.getGUIDNoDashes();

				this.document = new CourierDocument(engine.getDBConnection(), engine);
				// The recipient box's selected index indexes abns directly. The body file name is
				// the GUID plus .txt, the description is the subject, and the initial state is
				// CHECKED.
				document.init(docType, code, version, guid + ".txt", cdf.SubjectBox.Text, engine.LocalOrganization.Id, abns[cdf.RcptBox.SelectedIndex].Id, "CHECKED");
			
				//create document
                selectGroupForPrimaryDocument(false,false);
				document.GUID = guid;
				if (cdf.getAttachments().Count > 0)
					document.hasAttachments = true;
                //в случае ответа на предудущее сообщение, указываем что новое сообщение - ответ на предыдущее 
                //и копируем код запроса ( для того чтобы понимать , что новое сообщение относится к предыдущему запросу с указанным кодом)
                if (originalDocument != null)
                {
                    // The original's related id is carried forward (or the original itself when it
                    // is the first request), so every reply in a chain points at the same first
                    // request, while relatedDocId points at the immediate parent.
                    document.relatedOriginalDocId = originalDocument.relatedOriginalDocId ?? originalDocument.Id;
                    document.relatedDocId = originalDocument.Id;
                }
                document.insert();

                generateXmlHeaders(cdf);

				// The body is stored as Windows-1251 bytes; with the default encoder fallback,
				// characters outside that code page are replaced.
				byte[] bb =  System.Text.Encoding.GetEncoding(1251).GetBytes(cdf.MsgTextBox.Text);
				engine.getFileStore().writeFile(document.Id, document.filename, bb);
				
				//attachments.
				addAttachments(cdf);

				// Refreshes the draft folder counters so the new letter is counted.
				engine.getGUI().MainFoldersTree.refreshHotCount("DRAFT", "DRAFT_ALL");
				document.addDocHistoryItem("INFO", "CREATEDOC", @"Документ создан");

				return document.Id;
			}
			finally
			{
				if (cdf != null) cdf.Dispose();
			}			
		}

		/// <summary>
		/// Возвращает доступных адресатов.
		/// </summary>
		public override List<CourierAbonent> getAvailableRecipients()
		{
			// With no original, or an original whose sender id is 0, this offers all non-deleted,
			// non-blocked abonents of the opposite type, ordered by ABN_ID. For a reply, only the
			// original sender is returned, without the deleted/blocked filter.
			if (this.originalDocument == null || this.originalDocument.senderAbnId == 0)
			{
				String abntype;
				if (engine.LocalOrganization.type == "ЦЗН")
					abntype = "КлиентЦЗН";
				else
					abntype = "ЦЗН";

				String sql = "ABN_TYPE='" + abntype + "' AND ABN_DELETED=" + engine.dbAdapter.SQLFALSE
					+ " AND ABN_BLOCKED=" + engine.dbAdapter.SQLFALSE;

				return AGenericDBRecord.getAll<CourierAbonent>(sql, "ABN_ID");
			}
			else
			{
				// ответ
				return AGenericDBRecord.getAll<CourierAbonent>("ABN_ID=@param1", "ABN_ID", this.originalDocument.senderAbnId);
			}
		}


		/// <summary>
		/// Добавляет вложения к документу.
		/// </summary>
		/// <param name="cdf"></param>
		private void addAttachments(predefForm cdf)
		{
			// Attachments are keyed by file name only. Dictionary.Add throws on a repeated name,
			// which is caught to warn and skip. So two paths ending in report.pdf yield one
			// attachment, while Report.pdf and report.pdf are both kept because the comparison is
			// case-sensitive.
			foreach (String path in cdf.getAttachments())
			{
				String fileName = Path.GetFileName(path);
				try
				{
					this.attNames.Add(fileName, fileName);
				}
				catch
				{
					//for those damn duplicates....
					engine.getGUI().showWarningDlg(@"Вложение с именем " + fileName + @" уже существует - второе/последующее будет пропущено!");
					continue;
				}
				byte[] content = File.ReadAllBytes(path);
				// Each attachment is typed приложениеПисьма and gets its own new GUID.
				document.attachFile(fileName, content, @"приложениеПисьма", TextUtils.getGUIDNoDashes(), true);
			}

		}
		
		private Dictionary<String, String> attNames = null;

		/// <summary>
		/// Дополняем общий заголовок документом 
		/// </summary>
		protected void generateXmlHeaders(predefForm cdf)
		{
			// Extends the standard header XML with Источник=CREATED and three children: the
			// trimmed body text, the trimmed subject and the letter GUID. It then stores the
			// result as the document's XML content, so document.GUID must be set beforehand.
			XmlDocument xmlDoc = document.generateXmlHeaders();
			XmlNode docNode = document.getDocumentXmlNode(xmlDoc);

            MelveLin.util.XmlUtil.setAttrValue(docNode, "Источник", "CREATED");

			XmlNode node = xmlDoc.CreateElement("Содержимое");
			node.AppendChild(xmlDoc.CreateTextNode(cdf.MsgTextBox.Text.Trim()));
			docNode.AppendChild(node);

			node = xmlDoc.CreateElement("тема");
            node.InnerText = cdf.SubjectBox.Text.Trim();
			docNode.AppendChild(node);

			node = xmlDoc.CreateElement("идентификаторПисьма");
			node.InnerText = document.GUID;
			docNode.AppendChild(node);
			
			document.insertDocContentXML(xmlDoc);
		}

        /// <summary>
        /// Accepts only abonents whose type is exactly КлиентЦЗН or ЦЗН, compared case-sensitively.
        /// </summary>
        public override bool isAvailableForAbonent(CourierAbonent abn)
        {
            return abn.type.Equals("КлиентЦЗН") || abn.type.Equals("ЦЗН");
        }

        protected override void init()
        {
            docType = CZNDocPlugin.CZN_TYPE_PREFIX + @"_письмо";
            code = @"письмо";
        }
	}
}
