/*
 * Standard reference plugin that shows each entry as a code, a description and a validity period.
 * addElement splits each source string into code and description, using the form when there is one
 * and PanelReference otherwise. It then cuts an optional '#DATE#from|to' tail off the description
 * and places it into the two date columns. The column widths returned by getWides line up with the
 * four headers.
 */
using WpfFormsLib.classes;
using WpfFormsLib.forms;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;
using WpfFormsLib.uc;
using System.Windows.Controls;
using System.Windows;
using CommonWpfLib.utils;
using WpfFormsLib.classes.nabivalka.abn;

namespace WpfFormsLib.classes.refplugins
{
    public class RefPluginStandardDates2018 : RefPluginStandard
    {
        public RefPluginStandardDates2018(string[] sarr1)
            :base(sarr1)
        {
        }
        public RefPluginStandardDates2018(string[] sarr1, TextBox1 tb1)
            : base(sarr1, tb1)
        {
        }
        public override string[] getHeaders()
        {
            return new string[] { "Код", "Значение", "С", "По" };
        }

        protected override void addElement(string sourceString, List<string[]> listAddTo, FormProcGeneric proc)
        {
            String code;
            String descr;
            // Without a form, the shared PanelReference parser is used; with one, the form decides
            // how the string is split.
            if (proc==null)
            {
                PanelReference.getValuesOfOneRefString(sourceString, out code, out descr);
            }
            else
            {
                proc.getValuesFromReference(sourceString, out code, out descr);
            }
            
            // Entries where both code and description are blank are skipped.
            if (!String.IsNullOrWhiteSpace(code) || !String.IsNullOrWhiteSpace(descr))
            {
                string dateFrom = "";
                string dateTo = "";
                string kodaSlug = "#DATE#";
                // Example: the description "Name#DATE#X|Y" becomes "Name", with X as the start and
                // Y as the end. Everything from the tag onward is removed from the description.
                if (descr.Contains(kodaSlug))
                {
                    int ind1 = descr.IndexOf(kodaSlug);
                    string dates = descr.Substring(ind1 + kodaSlug.Length);
                    descr = descr.Remove(ind1);
                    string [] dpart = dates.Split('|');
                    dateFrom = dpart[0];
                    // A "#DATE#" section without a "|" leaves the end date empty.
                    dateTo = dpart.Length > 1 ? dpart[1] : "";

                }
                string[] itemArr = new string[]{  code, descr, dateFrom, dateTo };
                listAddTo.Add(itemArr);
            }
        }

        public override int[] getWides()
        {
            // One width for each header column, in the same order.
            return new int[] { 100, 400, 80, 80 }; 
        }
    }
}
