using System;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    /// <summary>
    /// Editing and viewing of documents and their attachments.
    /// </summary>
    public interface IEditDocPlugin : IGenericDocPlugin
    {
        /// <summary>
        /// Редактировать документ. С учетом прав на документ. При установленном uiMode=false - выдает результат как
        /// в предыдущей версии без отображения окон
        /// </summary>
        /// <returns>Признак необходимости обновить краткий паспорт</returns>
        Boolean edit();

        /// <summary>
        /// Просмотр документа
        /// </summary>
        void view();

        /// <summary>
        /// Просмотр документа в виде простого текста (желательно УТФ8)
        /// </summary>
        void viewDocAsText();

        /// <summary>
        /// Просмотр вложения
        /// </summary>
        /// <param name="attachment"></param>
        void viewAttachment(CourierAttachment attachment);

        /// <summary>
        /// Просмотр вложения в виде простого текста (желательно УТФ8)
        /// </summary>
        /// <param name="attachment"></param>
        void viewAttachmentAsText(CourierAttachment attachment);

        /// <summary>
        /// Создает HTML-ное представление документа
        /// </summary>
        void previewDocument();

        /// <summary>
        /// Преобразует данный документ в HTML-строку
        /// </summary>
        /// <returns></returns>
        String previewDocumentToStr();

        /// <summary>
        /// Просмотр документа в формате зависимом от вида документа. Иногда используется для внешних программ, таких как Excel, Adobe Acrobat Reader и т.д.
        /// </summary>
        /// <param name="filename">Имя файла для просмотра</param>
        Boolean nativePreview(out String filename);

        /// <summary>
        /// Чтение содержимого файла с указанной транскодировкой UTF-8 в Windows-1251
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        byte[] getContentInWin1251(byte[] content);

        /// <summary>
        /// Преобразование данного содержимого XML документа в HTML
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        String getContentAsHtml(Byte[] content);
    }
}
