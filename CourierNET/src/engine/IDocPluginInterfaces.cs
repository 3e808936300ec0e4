using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    /// <summary>Импорт документа из файла.</summary>
    public interface IImportDocPlugin : IGenericDocPlugin
    {
        bool import(string filename);
        string getFileDialogFilter();
        /// <summary>
        /// When this returns false, errorMessage holds the reason to show.
        /// </summary>
        bool isAvailableForAbonent(CourierAbonent abn, out String errorMessage);
        bool isMultiFile();
        Type getFileParsingFilterType();
    }

    /// <summary>Подпись документа.</summary>
    public interface ISignDocPlugin : IGenericDocPlugin
    {
        bool sign(CourierCert courierCert);
        bool unsign();
        bool checkSignaturesSet();
    }

    /// <summary>Отбор тегов XML документа при потоковом разборе.</summary>
    public interface IXMLFilterPlugin : IGenericDocPlugin
    {
        bool isTagFilterable(XmlNode node);
        bool isTagNeeded(XmlNode node);
    }

    /// <summary>Отбор тегов XML по имени с добавлением нужных узлов.</summary>
    public interface IXMLFilterPlugin2
    {
        bool isTagFilterable(string tagName);
        XmlNode appendIfTagNeeded(XmlNode parentNode, string outerXml);
    }

    /// <summary>Разбор файла для диалога выбора импортируемых файлов (колонки, предпросмотр, оформление строки).</summary>
    public interface IFileParsingFilter : System.Collections.IComparer
    {
        string getFileDialogTitle();
        string getOnlineHelpPage();
        bool parse(string fullpath);
        bool isContentSuitable();
        /// <summary>
        /// The prototype font is set before getItemFont and getItemForeColor are asked for a row's
        /// look.
        /// </summary>
        void setItemFontPrototype(Font prototype);
        Color getItemForeColor();
        string getItemIconName();
        Font getItemFont();
        Dictionary<string, string> getHeaders();
        string getFullPath();
        bool strikeoutAlreadyImported { get; set; }
        string getFilePreview();
        string[] getExtraColumnNames();
        bool showCbStrikeoutAlreadyImported();
        Int32 SortColumnIndex { get; set; }
        Boolean SortAscending { get; set; }
    }

    /// <summary>Плагин категории справочника.</summary>
    public interface IReferencePlugin
    {
        void init(ReferenceForm form);
        bool isItemNeeded(ListViewItem item, CourierRefEntry entry);
        bool customCheckEntry(CourierRefEntry entry, out string errorMessage);
        void highlightItem(ListViewItem item, CourierRefEntry entry);
        ReferenceEntryForm createReferenceEntryForm();
    }

    /// <summary>Отбор записей справочника при показе.</summary>
    public interface IReferenceFilter
    {
        bool isItemNeeded(CourierRefEntry entry);
    }

    /// <summary>Формирование XML для транспортного контейнера.</summary>
    public interface IFormatXMLGenerator
    {
        XmlDocument generateXMLForTransport();
    }
}
