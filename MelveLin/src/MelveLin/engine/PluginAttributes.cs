using System;

namespace MelveLin.engine
{
    /// <summary>
    /// Отмечает класс действия (IActionPlugin), который менеджер плагинов регистрирует при загрузке.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PluginAttribute : Attribute { }

    /// <summary>
    /// Отмечает плагин форматирования колонки списка документов (AbstractColumnPlugin).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ColumnPluginAttribute : Attribute { }

    /// <summary>
    /// Отмечает плагин-фильтр папки (DefaultFilterPlugin).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class FilterPluginAttribute : Attribute { }

    /// <summary>
    /// Отмечает плагин видимости папки дерева (DefaultTreeFolderPlugin).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TreeFolderPluginAttribute : Attribute { }

    /// <summary>
    /// Прерывание импорта пользователем.
    /// </summary>
    public class ImportCancelException : Exception
    {
        public ImportCancelException() : base("Импорт отменен пользователем") { }
        public ImportCancelException(string msg) : base(msg) { }
    }
}
