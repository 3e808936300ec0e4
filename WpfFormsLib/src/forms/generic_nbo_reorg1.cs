/*
 * Form base that writes PanelMul elements through their own procTags, builds the month reference
 * list for reorganisation periods, and follows the base XML load with an automatic load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WpfFormsLib.classes;
using CommonWpfLib.utils;
using System.Windows;
using System.Xml;


namespace WpfFormsLib.forms
{
    /// <summary>
    /// отличается от generic_nbo_reorg только ссылками в полях ручного ввода номера реорганизации
    /// </summary>
    public abstract class generic_nbo_reorg1 : generic_nbo_reorg
    {
        public override void processTags(XmlTextWriter w, UIElement ui)
        {


            PanelMul panelMul = ui as PanelMul;
            if (panelMul == null)
            {
                base.processTags(w, ui);
                return;
            }

            // Every PanelMul writes its own tags, with this form and sbResLog passed along.
            panelMul.procTags(w, this, sbResLog, "");



        }

        private string getRefContentReorgDefaultMonth()
        {
            string res = createMon(71);
            return res;
        }

        /// <summary>
        /// Produces twelve lines, one per month, numbered from x upward. Example: x = 71 gives
        /// "71-январь ..." through "82-декабрь ...".
        /// </summary>
        private string createMon(int x)
        {
            List<string> l = new List<string>("январь,февраль,март,апрель,май,июнь,июль,август,сентябрь,октябрь,ноябрь,декабрь".Split(new[] { ',' }));

            StringBuilder sb = new StringBuilder();
            foreach (var s in l)
            {
                sb.AppendLine(x.ToString() + "-" + s + " при реорганизации (ликвидации) организации");
                x = x + 1;
            }
            return sb.ToString();
        }


        protected override string getRefContentPeriodsReorg()
        {
            // Quarterly periods use the base quarter list; any other category gets the month list.
            if (FormInfo.PeriodOnForm.Period.Cat == PerCat.kvartal)  return getRefContentReorgDefaultKvartal();
            return getRefContentReorgDefaultMonth();
        }

        public override void xmlLoadFromDoc(XmlDocument doc)
        {
            base.xmlLoadFromDoc(doc);
            // xmlLoadAuto runs after the base load, on the same document.
            xmlLoadAuto(doc);
        }


    }
}
