using System.Collections.Generic;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.refplugins
{
    //Плагин загружателя в ссылки участников налоговых отношений

    public interface IRefPlugin
    {
        /// <summary>
        /// Rows for the reference list; each row's values match getHeaders.
        /// </summary>
        List<string[]> getList(FormProcGeneric proc);
        string[] getHeaders();
    }
}
