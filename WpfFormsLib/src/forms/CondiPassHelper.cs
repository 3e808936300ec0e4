/*
 * Decides whether a named condition passes for the abonent of a hierarchical form process. A fixed
 * set of '#' keys map to predicates on the abonent's isUl, isUP and PredstIsUl values. Any other
 * string is evaluated as a formula through CalcedUni and must yield a boolean, or an exception is
 * thrown.
 */
using System;
using System.Collections.Generic;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Класс для формирования гетеры для условий
    /// </summary>
    public class CondiPassHelper
    {

        proc2018_hierar proc;
        WpfFormsLib.classes.Abonent abn;

        public CondiPassHelper(proc2018_hierar proc1)
        { 
        
            proc=proc1;
            // Fetched once here and read by every predicate below; each predicate returns false
            // when it is null.
            abn = proc.getAbn();


            map.Add("#abnul", () => 
            {
                if (abn == null)
                    return false;
                else
                {
                    bool ul = abn.isUl();
                    return ul;
                }

            });
            map.Add("#abnfl", () => 
            {
                if (abn == null)
                    return false;
                else
                    return !abn.isUl();

            });
            map.Add("#up_mode_and_predst_ul", () => 
            {
                if (abn == null)
                    return false;
                else
                    return abn.isUP && abn.PredstIsUl;

            });
            map.Add("#up_mode_and_predst_fl", () => {
                if (abn == null)
                    return false;
                else
                    return abn.isUP && !abn.PredstIsUl;

            });
            // When the abonent is null this key also returns false, so in that case it is not the
            // plain negation of #up_mode_and_predst_ul.
            map.Add("#!up_mode_and_predst_ul", () => {
                if (abn == null)
                    return false;
                else
                {
                    bool up_mode_and_predst_ul=abn.isUP && abn.PredstIsUl;
                    return !up_mode_and_predst_ul;
                }

            });







        }

        /// <summary>
        /// Keys are matched exactly, including the leading '#' and letter case.
        /// </summary>
        Dictionary<string,Func<bool>> map=new Dictionary<string,Func<bool>>();

        internal bool isPass(string con)
        {
            
            if (map.ContainsKey(con))
            {
                Func<bool> f = map[con];
                bool passed = f();
                return passed;
            }
            else
            {
                // A null abonent fails every formula condition without evaluating it.
                if (abn == null)
                {
                    return false;//без всякого случае только так, ну не знаю, на всякий случай
                }
                else
                {
                    PanelError pe;
                    // A null result from the formula engine is treated as a calculation failure
                    // and thrown, not taken as false.
                    string strValue = CalcedUni.getCalcedFromFormula(proc, con, out pe);
                    if (strValue == null) {
                        string err = "Ошибка расчета формулы [" + con + "]";
                        throw new Exception(err);
                    }

                    // Example: a formula returning "True" or "false" parses; "1" or "yes" throws.
                    strValue = strValue.ToLower();
                    bool res1;
                    bool ok=Boolean.TryParse(strValue, out res1);
                    if (ok)
                        return res1;
                    else {
                        string err = "формула должна возвращать булево значение: " + con;
                        throw new Exception(err);
                    }

                 
                }
            }
        }

       




        class CPRes
        {
            public string key1 { get; set; }
            public bool val1 { get; set; }
        }
        
    }
}
