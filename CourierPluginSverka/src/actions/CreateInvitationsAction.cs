/*
 * Shows CreateSverkaInvForm modally. When the user confirms with a book chosen, it asks that
 * book's document plugin to perform CREATE_INVITE_TO_SVERKA for the "quarter-year" period. It
 * returns the plugin's result and stores the Id of the document from ExtraData in InvitationDocId,
 * or null.
 */
using System;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using CourierPluginSverka;
using System.Windows.Forms;

namespace CourierPluginSverka.actions
{
    /// <summary>
    /// Диалог создания приглашения для сверки расчетов.
    /// </summary>
    [Plugin()]
    public class CreateInvitationsAction : IActionPlugin
    {

        public int? InvitationDocId = null;

        public bool execute(GenericArmEngine engine, string parameter)
        {
            using (CreateSverkaInvForm dlg = new CreateSverkaInvForm())
            {
                DialogResult dr = dlg.ShowDialog();
                if (dr == DialogResult.OK && dlg.SelectedBook != null)
                {
                    var docPlugin = dlg.SelectedBook.getDocPlugin();
                    // The period is rebuilt from the dialog controls in the same "quarter-year"
                    // form that the form itself uses.
                    var res = docPlugin.performAction("CREATE_INVITE_TO_SVERKA", (dlg.QuaterComboBox.SelectedIndex + 1) + "-" + dlg.YearTextBox.Text.Trim());
                    var invDoc = (docPlugin as Courier.NET.engine.GenericDocPlugin).ExtraData;
                    this.InvitationDocId = (invDoc == null) ? null : (int?)(invDoc as Courier.NET.DB.CourierDocument).Id;
                    return res;
                }
            }
            // Cancel, or OK without a selected book, returns false and leaves InvitationDocId
            // null.
            return false;
        }
    }
}
