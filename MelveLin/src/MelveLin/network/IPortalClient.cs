using System.Collections.Generic;
using System.Xml;

namespace MelveLin.network
{
    /// <summary>
    /// Почтовый ящик обмена сообщениями (портал или каталог): отправка, список, получение, отметка о прочтении
    /// </summary>
    public interface IPortalClient
    {
        XmlDocument PostMessage(string filename, string exchangeId, string mailTo, byte[] content, out string warningMsg, int sentBytesCount = 0, string subject = "");
        byte[] getMessage(string id, string filename, int startPos = 0);
        XmlDocument MarkMessageRead(string id, string filename);
        void GetMessageStat(out int count, out long size);
        List<HttpMsgInfo> GetMessageList(bool isQuickCheck = false);
    }
}
