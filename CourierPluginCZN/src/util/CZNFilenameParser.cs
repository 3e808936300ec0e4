using MelveLin.transport;

namespace CourierPluginCZN.util
{
    /// <summary>
    /// Разбор имени транспортного контейнера ЦЗН: CZN_отправитель_получатель_идентификатор_кодДокументооборота_кодТранзакции.zip
    /// (его составляет ExchangeCZNDocPlugin.generateAttachmentName).
    /// </summary>
    public class CZNFilenameParser : Filename534Parser
    {
        protected override string getPrefix()
        {
            return "CZN";
        }
    }
}
