/*
 * Holds one mailbox entry from the portal's message list: file name, message id, sender and
 * exchange id. All four are set once in the constructor and are read-only afterwards.
 */
namespace MelveLin.network
{
    /// <summary>
    /// Сообщение в почтовом ящике портала
    /// </summary>
    public class HttpMsgInfo
    {
        public string Filename { get; private set; }
        public string Id { get; private set; }
        public string From { get; private set; }
        public string ExchangeId { get; private set; }

        public HttpMsgInfo(string filename, string id, string from, string exchangeId)
        {
            Filename = filename;
            Id = id;
            From = from;
            ExchangeId = exchangeId;
        }
    }
}
