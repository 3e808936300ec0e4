using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.VisualComponents;

namespace Courier.NET.GUI
{
    /// <summary>
    /// Интерфейс, который должны реализовать компоненты, 
    /// читающие/записывающие информацию в XML-документ
    /// </summary>
    public interface ICourierVisualComponent
    {
        /// <summary>
        /// Тэг в XML, в который будет записан компонент.
        /// </summary>
        string XmlTagName { get; set; }

        /// <summary>
        /// Форматная маска для контрола
        /// </summary>
        string CheckPattern { get; set; }

        /// <summary>
        /// Определяет, что для данного поля не нужно проверять отсутствие значения при сохранении
        /// </summary>
        bool DontCheckEmpty { get; set; }

        /// <summary>
        /// Признак того, что это поле - внтуренний заголовок документов: ДатаНач, ДатаКон, АдресОтправителя, АдресПолучателя, ТипДок, ПодтвПриемка, Дон
        /// </summary>
        bool IsDocHeader { get; set; }

        /// <summary>
        /// Записывает состояние компонента в XML-документ
        /// </summary>
        /// <param name="parent">Родительский узел в документе, в который будет вставлен данный компонент</param>
        XmlNode writeToXML(XmlNode parent);

        /// <summary>
        /// Возвращает состояние компонента из XML-документа
        /// </summary>
        void readFromXML(XmlNode node);

        /// <summary>
        /// Инициализация компонента в тех случаях, когда нельзя это сделать в конструкторе (зависит от формы, и т.д.). В конце вызова init
        /// должен вызваться доп. обработчик CustomInit
        /// </summary>
        void init(ICourierDocumentBaseForm form);

        /// <summary>
        /// Описание компонента. На основе него строится ToolTip
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Ббольшое описание компонента в ToolTip
        /// </summary>
        string ToolTipText { get; set; }

        /// <summary>
        /// Считывает значения из контрола
        /// </summary>
        /// <returns></returns>
        string getValue();

        /// <summary>
        /// Присваивает значение в виде строки
        /// </summary>
        /// <param name="value"></param>
        void setValue(string value);

        /// <summary>
        /// Признак того, что это поле - не задействовано в текущем документе
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Признак того, что это поле обязательное к заполнению
        /// </summary>
        bool Required { get; set; }

        /// <summary>
        /// Сохранение реквизита в стандартной структуре служебной части XML (boo_date2)
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        XmlNode writeToExternalXML(XmlNode parent);

        /// <summary>
        /// Переопределяем поля для внешнего отображения XML, чтобы не вгонять все данные с значения полей
        /// </summary>
        String ExternalXMLField { get; set; }

        /// <summary>
        /// Проверка корректности данных
        /// </summary>
        bool check(out string errorMessage);

        /// <summary>
        /// Extra check that a form can attach; it follows the CheckFieldEventHandler signature and
        /// returns false with a message.
        /// </summary>
        event CheckFieldEventHandler CustomCheck;

        /// <summary>
        /// Owning form; generateTooltipForComponent reads its ToolTips and Components and works
        /// when it is null.
        /// </summary>
        ICourierDocumentBaseForm form { get; set; }

    }
}
