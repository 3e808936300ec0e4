/*
 * Generates JavaScript source for the helper functions that form formulas can call. map holds
 * generators that return a single expression, mostly a quoted abonent value or a part of the
 * current date. map2 holds full function bodies with a parameter list. getFunctions calls every
 * generator and wraps each result in a function declaration. getFunctionsNames lists the raw keys,
 * whose text after '|' is a description.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using WpfFormsLib.classes;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using CommonLib;
using CommonLib.forms;
using System.Windows.Input;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// класс для заполнения формы, функциями в программе
    /// </summary>
    public class FormulasHelper
    {

        /// <summary>
        /// FormInfo is only taken from proc when proc is not null; the period and correction
        /// generators read it.
        /// </summary>
        WpfFormsLib.classes.FormInfo FormInfo;
        Dictionary<string, Func<string>> map;
        Dictionary<string, MyWrapper> map2;
        proc2018_hierar proc;
        WpfFormsLib.classes.Abonent abn;

        public FormulasHelper(proc2018_hierar proc1, WpfFormsLib.classes.Abonent abn1)
        {
            proc = proc1;

            abn = abn1;
            if (proc != null)
                FormInfo = proc.FormInfo;

            map = new Dictionary<string, Func<string>>();

            map2 = new Dictionary<string, MyWrapper>();




            // A key may carry a description after '|'; only the part before it becomes the
            // JavaScript function name.
            map.Add("getNomCorr|номер корректировки", getNomCorr);
            map.Add("getFilteredPeriodCode", getFilteredPeriodCode);
            map.Add("getAdrFacticalIfSingle", getAdrFacticalIfSingle);



            map.Add("getInn", () =>
            {
                // The value is wrapped in single quotes so the generated function returns a
                // JavaScript string literal.
                return "'"+proc.q( abn.Inn)+"'";
            });

            map.Add("getKpp", () =>
            {
                return "'" + proc.q(abn.Kpp) + "'";
            });

            map.Add("getOgrn", () =>
            {
                return "'" + proc.q(abn.Ogrn) + "'";
            });

            map.Add("getFssRegNum", () =>
            {
                return "'" + proc.q(abn.FssRegNom) + "'";
            });

            map.Add("getFssKodPodchi", () =>
            {
                return "'" + proc.q(abn.FssKodPodchi) + "'";
            });

            map.Add("getYear", () =>
            {
                // Date parts are read when getFunctions runs, not when this helper is built.
                return "'" + DateTime.Now.Year.ToString()+ "'";
            });

            map.Add("getMonth", () =>
            {
                // Month and day are padded to two digits; for example, month 3 becomes '03'.
                return "'" + DateTime.Now.Month.ToString().PadLeft(2,'0') + "'";
            });

            map.Add("getDay", () =>
            {
                return "'" + DateTime.Now.Day.ToString().PadLeft(2, '0') + "'";
            });


            map.Add("getTaxCodeName", () =>
            {
                return "'" + proc.q(abn.Taxcode2NameAnyway) + "'";
            });

            
            map2.Add("parseDate|дату вида 2020-01-01 или 01.01.2020 превращает в JS-объект Date", new MyWrapper( () =>
            {
                // Dotted input is read as day.month.year and dashed input as year-month-day; one
                // is subtracted from the month because JavaScript Date months start at zero.
                return @"
 if (s.indexOf('.')>=0)
  {
    //fns
    var arr=s.split('.');
    var d = new Date(+arr[2],+arr[1]-1, +arr[0]);
    return d;
  }
  else
  {
    var arr=s.split('-');
    var d = new Date(+arr[0],+arr[1]-1, +arr[2]);
    return d;
  }
"; 
            }) { args = "s" });
            
        }

        private string getAdrFacticalIfSingle()
        {
            return "'"+abn.getAdrFacticalIfSingle()+"'";
        }

        private string getFilteredPeriodCode()
        {
            // Returns -1 unquoted, so the generated function yields a number when there is no
            // process info or no period filter.
            if (FormInfo.ProcInfo == null)
                return "-1";
            else
                if (!FormInfo.ProcInfo.IsHasPeriodFilters)
                return "-1";
            else
            {
                string pCodeFull = FormInfo.PeriodOnForm.getFull();
                return FormInfo.ProcInfo.getFilteredPeriodCode(pCodeFull);
            }
        }

        private string getNomCorr()
        {
            // The correction number is emitted without quotes.
            return FormInfo.Corr.ToString() ?? "";
        }



        public List<string> getFunctionsNames()
        {
            List<string> res = new List<string>();
            foreach (var kvp in map)
            {
                res.Add(kvp.Key);
            }

            foreach (var key in map2.Keys)
            {
                res.Add(key);
            }

            return res;
        }

        

        internal string getFunctions()
        {
            StringBuilder sb = new StringBuilder();


            // Every generator is invoked here, each time getFunctions is called.
            foreach (var kvp in map)
            {
                string val = kvp.Value();
                string key = kvp.Key;
                // Example: key "getNomCorr|<description>" produces function getNomCorr() returning
                // whatever getNomCorr generated.
                if (key.Contains("|"))
                {
                    //abc|def1
                    key = key.Split(new char[] { '|' }).First().Trim();
                }
                sb.AppendFormat(@"
 function {0}(){{ return {1}; }} 
", key, val);

            }

            foreach (var key in map2.Keys)
            {
                MyWrapper w = map2[key];

                string funkBody = w.funk();
                string funcName = key;

                if (funcName.Contains("|"))
                {
                    //abc|def1
                    funcName = funcName.Split(new char[] { '|' }).First().Trim();
                }

                string funcArgs = "";
                // A null args gives a function with no parameters.
                if (w.args != null)
                    funcArgs = w.args;

                sb.Append(@"
 function " + funcName + "("+ funcArgs + "){ " + funkBody + " } \r\n");

            }



            return sb.ToString();
        }

        /// <summary>
        /// Pairs a function-body generator with the parameter list text placed between the
        /// parentheses of the generated declaration.
        /// </summary>
        public class MyWrapper
        {
            public Func<string> funk;
            public string args;
            public MyWrapper(Func<string> f)
            {
                funk = f;
            }
        }

    }
    



}
