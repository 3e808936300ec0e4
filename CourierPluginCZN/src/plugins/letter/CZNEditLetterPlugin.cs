/*
 * Edits and previews CZN letters. Editing reopens the letter dialog with the recipient controls
 * locked to the current receiver. On OK it writes back the receiver and subject, stamps the
 * last-edited date and records history. Viewing transforms the preview XML with the XSLT
 * transformer and shows tmp/view.htm in a browser form.
 */
using System.Collections.Generic;
using Courier.NET;
using Courier.NET.DB;
using MelveLin.util;
using System.Xml;
using MelveLin.engine;
using Courier.NET.engine;

namespace CourierPluginCZN.plugins.letter
{
	/// <summary>
	/// Возможностти по редактированию писем (из ЦЗН).
	/// </summary>
	[CourierDocPlugin]
	public class CZNEditLetterPlugin : DefaultEditDocPlugin
	{
		public override bool edit()
		{
			using (EditCZNLetterForm cdf = new EditCZNLetterForm())
			{

				cdf.MsgTextBox.ReadOnly = false;
				cdf.MsgTextBox.BackColor = System.Drawing.Color.White;
				cdf.categoryComboBox.Enabled = false; // вопросов можно слать только много : выбор не нужен
				cdf.Document = this.document;

                // Limits the recipient list to abonents of type ЦЗН.
                this.targetAbonentFilterExtraCondition = "ABN_TYPE='ЦЗН'";
				List<CourierAbonent> abns = fillRecipientsList(cdf.RcptBox);
				cdf.availableAbonents = abns;
				
				cdf.RcptBox.Enabled = false;
				cdf.selectRcptBtn.Enabled = false;
				// Preselects the current receiver; if it is not in the list, the box keeps no
				// selection.
				for (int i = 0; i < abns.Count; i++)
				{
					if (this.document.receiverAbnId == abns[i].Id)
					{
						cdf.RcptBox.SelectedIndex = i;
						break;
					}
				}

				cdf.ShowDialog();
				if (cdf.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					this.document.receiverAbnId = abns[cdf.RcptBox.SelectedIndex].Id;
					this.document.description = cdf.SubjectBox.Text;

					document.updateDocStateWithDate(document.state, "DOC_LAST_EDITED_DATE");
					document.addDocHistoryItem("INFO", "EDIT", @"Документ отредактирован");
					document.update();

					return true;
				}
				else
					return false;
			}
		}

		public override List<CourierAbonent> getAvailableRecipients()
		{
			// Only the document's current recipient is offered.
			return AGenericDBRecord.getAll<CourierAbonent>("ABN_ID=@param1", "ABN_ID", this.document.recipient.Id);
		}

		public override void view()
		{
			using (ViewDocForm frm = new ViewDocForm())
			{
				frm.Text = @"Просмотр документа " + document.filename + document.description;
				XmlDocument doc = getPreviewDocXMLContent();
				// The browser opens tmp/view.htm only after a successful transform; on failure a
				// message points to the log and the form is not shown.
				bool res = Courier.NET.GUI.XsltDocTransformer.transformDocument(doc.InnerXml, document, false);
                if (!res)
                {
                    System.Windows.Forms.MessageBox.Show(@"Не удалось отобразить печатную форму  (см. лог)!");
                    return;
                }

                MelveLin.GUI.GenericArmGUI.navigate(frm.WebBrowser, @"file://" + System.Windows.Forms.Application.StartupPath + @"/tmp/view.htm");
                frm.ShowDialog();
			}
		}

        /// <summary>
        /// Получение преобразованного в XML документа.
        /// </summary>
        /// <returns></returns>
        protected override XmlDocument getPreviewDocXMLContent()
        {
            return base.getPreviewDocXMLContent();
        }

		protected override void init()
		{
			this.docType = CZNDocPlugin.CZN_TYPE_PREFIX + @"_письмо";
			this.code = @"письмо";
		}

        public override List<string> getPluginAliasTypes()
        {
            List<string> ss = new List<string>();
            ss.Add(this.docType + "_IN");

            return ss;
        }

	}
}
