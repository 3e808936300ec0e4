using Courier.NET.DB;
using Courier.NET.engine;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Интерфейс должны унаследовать все формы для визуального отображения документов
    /// </summary>
    public interface ICourierDocumentBaseForm
    {
        /// <summary>
        /// Определяет, идет ли в данный момент загрузка формы
        /// </summary>
        bool IsFormLoading { get; set; }

        /// <summary>
        /// Движок, реализующий функционал системы
        /// </summary>
        CourierEngine Engine { get; set; }

        /// <summary>
        /// Инициализация курьерской формы, присвоение ей документа
        /// </summary>
        /// <param name="engine">Движок системы</param>
        /// <returns></returns>
        void init(CourierEngine engine);

        /// <summary>
        /// Загрузка из XML документа в форму
        /// </summary>
        /// <param name="docNode">Корневой узел с данными для загрузки</param>
        /// <returns></returns>
        void loadFromXML(XmlNode docNode);

        /// <summary>
        /// Запись формы в XML-документ
        /// </summary>
        /// <param name="docNode">Корневой узел, в котором нужно сохранить данные из формы</param>
        void saveToXML(XmlNode docNode);

        /// <summary>
        /// Открыть в режиме редактирования
        /// </summary>
        /// <param name="node">XML-узел</param>
        /// <returns></returns>
        bool edit(XmlNode node);

        /// <summary>
        /// Проверка формы на корректность введенных значений
        /// </summary>
        /// <returns></returns>
        List<VisualComponentUtils.ComponentWithError> check();

        /// <summary>
        /// Вид документа - должен совпадать с ID-шниками в таблице COURIER.DOC_TYPE
        /// </summary>
        string DocType { get; set; }

        /// <summary>
        /// Код документа согласно спецификации обмена
        /// </summary>
        string DocCode { get; set; }

        /// <summary>
        /// Версия документа согласно спецификации обмена
        /// </summary>
        string DocVersion { get; set; }

        /// <summary>
        /// Описание типа
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Курьерский документ, который содержится в данной форме
        /// </summary>
        CourierDocument Document { get; set; }

        /// <summary>
        /// Содержит расширенные ToolTips для данной формы
        /// </summary>
        Dictionary<string, ToolTip> ToolTips { get; set; }

        /// <summary>
        /// Содержит компоненты дизайнера для данной формы. Необходимо для корректной работы Tooltip.
        /// Если не указано, нужно вернуть null
        /// </summary>
        IContainer Components { get; }
    }
}
