/*
 * Letter-document plugin for the 1125045 form that blocks deleting attachments from the list:
 * performDeleteAttachmentAction never calls the base action and only shows a warning.
 */
using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using MelveLin.GUI;

namespace CourierPluginCustomForms.standard_plugins
{
    public class ONUVNPDUSPlugin : UT229LetterDocPlugin534
    {
        protected override void init() 
        {

            base.init();
          
            docType = "UT229";
            code = "1125045";
          
        }
        protected override void performDeleteAttachmentAction(int attId)
        {
            CourierAttachment att = Courier.NET.DB.AGenericDBRecord.getById<CourierAttachment>(attId);
            // Attachments of type доверенность get a warning about warrants, and every other
            // attachment gets a warning about generated attachments; in both cases nothing is
            // deleted.
            if (att.attDocType == "доверенность")
                GenericArmGUI.getInstance().showWarningMessage("Доверенности из списка вложений удалять нельзя!");
            else              
           //Иначе сообщение о запрете удаления сгенеренных вложений
          GenericArmGUI.getInstance().showWarningMessage("Вложения, приложенные согласно сгенерированному уведомлению, удалять нельзя!");
        }
    }
}
