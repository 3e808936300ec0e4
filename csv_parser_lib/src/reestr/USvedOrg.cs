/*
 * Describes a counterparty or a taxpayer name as either an organization or a person. The row
 * constructor reads the INN, KPP and name from columns 5, 6 and 4. getTrickyFIO splits a full name
 * into surname, first name and patronymic. write picks the element and attributes from isUl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace csv_parser_lib.reestr
{
    public class USvedOrg : Uploader
    {

        public string inn;
        public string kpp;
        public string naimorg;
        public string fam;
        public string ima;
        public string otch;

        /// <summary>
        /// Set to false only when the row constructor sees a 12-character INN; it selects both the
        /// tag and the attributes that write emits.
        /// </summary>
        private bool isUl = true;

        /// <summary>
        /// A lone "-" counts as no value.
        /// </summary>
        private string getVal(string s) {
            string tmp = s.Trim();
            if(tmp == "-") tmp = "";
            return tmp;
        }

        /// <summary>
        /// Splits on spaces and ignores repeated spaces. For example, "A B C D" gives fam "A", ima
        /// "B" and otch "C D". The input needs at least one word, because sarr[0] is read without a
        /// check.
        /// </summary>
        public static USvedOrg getTrickyFIO(string fioString) {
            string[] sarr = fioString.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            USvedOrg o2 = new USvedOrg();
            o2.fam = sarr[0];
            if(sarr.Length > 1) o2.ima = sarr[1];
            if(sarr.Length > 2) {
                if(sarr.Length == 3) {
                    o2.otch = sarr[2];
                } else {
                    List<string> lst = new List<string>();
                    for(int i = 2; i < sarr.Length; i++) {
                        lst.Add(sarr[i]);
                    }
                    o2.otch = string.Join(" ", lst);
                }
            }
            return o2;
        }

        private USvedOrg() {

        }

        public USvedOrg(string[] sarr) {
            /*
           Сведения об ОРГАНИЗАЦИИ/ФИЗЛИЦЕ
           */
            inn = getVal(sarr[4]);
            kpp = getVal(sarr[5]);
            // Any INN that is not 12 characters long, including an empty one, is treated as an
            // organization.
            if(inn.Length == 12) {
                string fioString = sarr[3].Trim();
                USvedOrg o2 = getTrickyFIO(fioString);
                fam = o2.fam;
                ima = o2.ima;
                otch = o2.otch;
                isUl = false;
            } else {
                naimorg = sarr[3].Trim();
            }

        }

        protected override string getTag() {
            return isUl ? "СведОрг" : "СведФЛ";
        }

        public override void write(XmlTextWriter w) {
            w.WriteStartElement(getTag());
            // INN and KPP are omitted when blank, while name attributes are always written.
            if(isUl) {
                runAtrib(w, "ИННЮЛ", inn);
                runAtrib(w, "КПП", kpp);
                runAtribRequired(w, "НаимОрг", naimorg);
            } else {
                runAtrib(w, "ИННФЛ", inn);
                w.WriteStartElement("ФИО");
                runAtribRequired(w, "Фамилия", fam);
                runAtribRequired(w, "Имя", ima);
                runAtrib(w, "Отчество", otch);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}
