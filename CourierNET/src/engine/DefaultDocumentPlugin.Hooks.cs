using MelveLin.GUI;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    public partial class DefaultDocumentPlugin
    {
        /// <summary>Состояние документа после успешной проверки.</summary>
        public virtual string getCheckedDocState()
        {
            return CourierDocument.STATE_CHECKED;
        }

        /// <summary>Имя полученного транспортного контейнера документа в файловом хранилище.</summary>
        protected virtual string getTransportContainerNameInFilestore()
        {
            return document.getXmlDocHeader(document.getDocumentXmlNode(), "MailAttachmentName");
        }

        /// <summary>Ответ на документ; для документов без ответа (по умолчанию) - сообщение пользователю.</summary>
        protected virtual int? performReplyAction()
        {
            GenericArmGUI.getInstance().showWarningMessage("Ответ на документы данного типа не предусмотрен.");
            return null;
        }

        /// <summary>Решение по ретроконверсии ПФР (принять/отвергнуть): отметка в истории документа.</summary>
        protected virtual void performReplyRetro(string category)
        {
            document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, CourierAction.ARM_ACTION_REPLY_RETRO, category);
        }
    }
}
