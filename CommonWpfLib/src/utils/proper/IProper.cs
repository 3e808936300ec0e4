using System;
using System.Reflection;

namespace CommonWpfLib.utils.proper
{
    /// <summary>
    /// Редактор одного свойства: показывает значение и пишет изменения во все объекты-слушатели.
    /// </summary>
    public interface IProper
    {
        void setTitleAndValue(string title, object elem, PropertyInfo pi, Action actOnChange);
        void addListener(object o);
    }
}
