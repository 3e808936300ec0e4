namespace Courier.NET.engine
{
    /// <summary>
    /// Плагин экспорта документа в дефолтном случае - копирование содержимого file в content .
    /// </summary>
    public class DefaultExportDocPlugin : GenericDocPlugin, IExportDocPlugin
    {
        // 1. Логическая операция: отдает документ вовне. В Экспорте у нас два метода - сам экспорт и получение кодировки, в
        // которой экспортируется документ (т.е. внешняя кодировка)
        
        public string exportToExchangeFormat()
        {
            // The export is the document's XML content as it stands, with no conversion applied
            // here.
            return document.getDocContentXML();
        }

        public System.Text.Encoding getExternalEncoding()
        {
            // Callers turn the exported string into bytes with this encoding, so it must match the
            // encoding the receiver expects.
            return System.Text.Encoding.GetEncoding("Windows-1251");
        }
    }
}
