using System;
using System.Collections.Generic;

namespace MelveLin.engine
{
    /// <summary>
    /// Действие АРМ, выполняемое плагином.
    /// </summary>
    public interface IActionPlugin
    {
        bool execute(GenericArmEngine engine, string parameter);
    }

    /// <summary>
    /// Действие, доступность которого зависит от текущего режима.
    /// </summary>
    public interface IActionPluginExt : IActionPlugin
    {
        bool isAvailableInCurrentMode();
    }

    /// <summary>
    /// Документ АРМ в том виде, в каком его видят движок и GUI.
    /// </summary>
    public interface IGenericArmDocument
    {
        int Id { get; }
        string state { get; }
        string extState { get; }
        string docType { get; }
        string Code { get; }
        string version { get; }
        string filename { get; }
        string description { get; }
        int? relatedDocId { get; }
        int? relatedOriginalDocId { get; }
        Dictionary<string, object> dbFields { get; set; }
        bool hasAttachments { get; }
        string getDocContentXML();
    }

    /// <summary>
    /// Плагин документа, выполняющий над ним действия.
    /// </summary>
    public interface IGenericArmDocumentPlugin
    {
        bool performAction(string actionName, string parameter = "", params object[] targets);
        bool isActionEnabled(string actionName);
        bool isActionVisible(string actionName);
        bool isActionAdvertised(string actionName);
    }

    /// <summary>
    /// Плагин форматирования значения колонки списка.
    /// </summary>
    public interface IColumnPlugin
    {
        void init();
        string formatLine(object val, IGenericArmDocument doc);
        bool isWithIcon();
        string getIconName(object val, IGenericArmDocument doc);
        Courier.NET.engine.CourierDocListColumn.CourierDocListCell getCellData(object val, IGenericArmDocument doc);
        bool isVisibleInCurrentMode();
    }

    /// <summary>
    /// Фильтр папки: отдает дополнительное SQL-условие и его параметры.
    /// </summary>
    public interface IFilterPlugin
    {
        string getSQLFilterExpression();
        Dictionary<string, object> getSQLFilterParams();
        void setGUIEnabled(bool enabled);
        void resetFilter();
        void setCustomPeriod(DateTime? from, DateTime? to);
        void init();
    }

    /// <summary>
    /// Форма параметров отчета.
    /// </summary>
    public interface IReportParamsForm
    {
        System.Windows.Forms.DialogResult ShowDialog();
    }
}

namespace Courier.NET.engine
{
    using MelveLin.engine;

    /// <summary>
    /// Плагин документа (создание, импорт, проверка, подпись, ...): ключ плагина - тип, код и версия документа.
    /// </summary>
    public interface IGenericDocPlugin
    {
        string getPluginDocType();
        string getPluginCode();
        string getPluginVersion();
        List<string> getPluginAliasTypes();
        void setPluginDocTypeToAlias(string alias);
        void setEngine(GenericArmEngine engine);
        GenericArmEngine getEngine();
        void setDocument(IGenericArmDocument document);
        IGenericArmDocument getDocument();
        Dictionary<String, Object> multiDocContext { get; set; }
        bool multiDocAbort { get; set; }
    }
}
