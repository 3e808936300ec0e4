using Courier.NET.DB;

namespace Courier.NET.engine
{
    public partial class DefaultSignDocPlugin
    {
        /// <summary>Проверка одной подписи документа (ЭП и, по настройкам, сертификат подписанта).</summary>
        protected virtual void checkSignature(byte[] content, CourierSignature signature)
        {
            signature.check();
        }
    }
}
