/*
 * Reference plugin that lists the employees of the current abonent. getList returns them as string
 * rows and getListExt as the full object collection, both taken from proc.getAbn(). The columns
 * follow the header order: surname, first name, patronymic, position, INN, SNILS and birth date.
 * When a row is chosen, getResultValue passes the position column to a generic_rosstat or
 * generic_rosstat2 form and notifies the form through afterRefSelected. It then returns the first
 * three columns joined with spaces. The Podpisant variant instead passes columns 1 and 2 to an
 * IPodpisantFio form and returns column 0 alone.
 */
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsLib.forms;
using WpfFormsLib.uc;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;
using System.Windows;

namespace WpfFormsLib.classes.refplugins
{
    public class RefPluginEmplo : RefPluginGeneric
    {
        /// <summary>
        /// Set by getList; getListExt reads the abonent into a local variable instead.
        /// </summary>
        private Abonent abn;


        public override Action<WinRefSelectExt, FormProcGeneric, string> getActionForAdd()
        {

            return adding;
        }
        public override List<object> getListExt(FormProcGeneric proc1)
        {
            Abonent abn = proc1.getAbn();
            List<object> res = abn.getEmploFullCollection();
            return res;
        }

        private void adding(WinRefSelectExt w, FormProcGeneric proc1,string debugInfo)
        {
            editSprav(w, proc1, debugInfo, "tabEmplo");
        }

        public override List<string[]> getList(FormProcGeneric proc)
        {
            abn = proc.getAbn();
            List< string[]> res = abn.getListEmplo();
            
            return res;
        }

        public override string[] getHeaders()
        {
            return "Фамилия,Имя,Отчество,Должность,ИНН,СНИЛС,Дата рождения".Split(new char[] {','});
        }

        public override string getResultValue(string[] sarr, FormProcGeneric proc, System.Windows.Controls.Button btn)
        {
            // Position (column 3) goes to whichever of the two form types proc is; other forms get
            // no position.
            generic_rosstat r = proc as generic_rosstat;
            if (r != null) r.setDolgnost( sarr[3]);
            else
            {
                generic_rosstat2 r2 = proc as generic_rosstat2;
                if (r2 != null)
                {
                    r2.setDolgnost(sarr[3]);
                }
            }
            proc.afterRefSelected(sarr,btn);
            // For example, a row {"A","B","C","D",...} returns "A B C", while "D" goes to
            // setDolgnost.
            return String.Join(" ", new string[] { sarr[0], sarr[1], sarr[2] });
        }

        public override string getDescr()
        {
            return "Выбор сотрудника из списка зарегистрированных для текущей учетной записи";

        }
    }
    public class RefPluginEmploPodpisant : RefPluginEmplo
    {
        public override string getResultValue(string[] sarr, FormProcGeneric proc, System.Windows.Controls.Button btn)
        {
            IPodpisantFio r = proc as IPodpisantFio;
            // Forms that do not implement IPodpisantFio get null, and nothing is set.
            if (r == null) return null;
            // An empty string is passed as the first argument, with columns 1 and 2 after it and
            // true last.
            r.setPodpFio("", sarr[1], sarr[2],true);
            return sarr[0]; 
        }
    }
}
