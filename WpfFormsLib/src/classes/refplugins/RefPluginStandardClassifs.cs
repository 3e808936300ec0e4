/*
 * Standard reference plugin whose add action opens the abonent editor for the classifier derived
 * from RefName and then refreshes the list. After an edit it replaces the current abonent and
 * reloads the form's references. It then rebuilds this plugin's rows from engineLib.getSarr for
 * the target box and re-initialises the window.
 */
using WpfFormsLib.classes;
using WpfFormsLib.forms;
using System;
using CommonLib;
using WpfFormsLib.uc;
using System.Windows.Controls;
using System.Windows;
using CommonWpfLib.utils;
using WpfFormsLib.classes.nabivalka.abn;

namespace WpfFormsLib.classes.refplugins
{
    public class RefPluginStandardClassifs : RefPluginStandard
    {
        public RefPluginStandardClassifs(string[] sarr1, TextBox1 tb1)
            : base(sarr1, tb1)
        {
        }
        public override Action<WinRefSelectExt, FormProcGeneric, string> getActionForAdd()
        {
            return adding;
        }
        private void adding(WinRefSelectExt w, FormProcGeneric proc1, string debugInfo)
        {
            // The last three characters of RefName are dropped before the name is passed to
            // editAbn, so RefName must be at least three characters long.
            String nameGet =  RefName.Substring(0, RefName.Length - 3);
            Abonent newAbn = WinOrganiz.editAbn(proc1.getAbn(), proc1.FormInfo.Sql, w, nameGet, null);
            if (newAbn == null) return;
            engineLib.abnCurr = newAbn;
            proc1.setAbonent(newAbn);
            // References are reloaded before getSarr, so the rebuilt array includes the edited
            // entries.
            proc1.loadReferencesPure();
            string[] sarrNew = engineLib.getSarr(proc1, tb);
            setArray (sarrNew);
                
            w.init(this, proc1, debugInfo);
        }

    }
}
