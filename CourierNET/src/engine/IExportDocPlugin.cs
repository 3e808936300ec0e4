using System;
using System.Text;

namespace Courier.NET.engine
{
    /// <summary>
    /// Export of a document to the exchange format.
    /// </summary>
    public interface IExportDocPlugin
    {
        // возвращает содержимое документа в виде XML-строки
        String exportToExchangeFormat();

        // Возвращает кодировку XML для плюгина - необходимо при экспорте из Внешних документов
        System.Text.Encoding getExternalEncoding();
    }
}
