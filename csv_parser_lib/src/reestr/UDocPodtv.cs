using System;
using System.Linq;
using System.Xml;

namespace csv_parser_lib.reestr
{
    /// <summary>
    /// One supporting document row: kind, number and date taken from columns 7–9.
    /// </summary>
    public class UDocPodtv : Uploader
    {
        public string vidDok;
        public string nomDok;
        public string dataDok;
        /// <summary>
        /// Document kind is cut to this length, ending in "...", e.g. 50 characters become 37 plus
        /// "...".
        /// </summary>
        private int max = 40;

        public UDocPodtv(string[] sarr) {
            vidDok = getShort(sarr[6].Trim());
            nomDok = sarr[7].Trim();
            string sdat = sarr[8].Trim();
            // For a range such as "01.02.2021-05.02.2021" only the left date is kept: the part before
            // the first hyphen, or the first 10 characters when that part alone is not a date.
            if(sdat.Contains("-") && !DateTime.TryParse(sdat, out _)) {//только левую часть даты если указаны 2 даты через дефис
                string left = sdat.Split('-')[0].Trim();
                sdat = (sdat.Length >= 10 && !DateTime.TryParse(left, out _)) ? sdat.Substring(0, 10) : left;
            }
            // Swaps the first two parts, so "03/09/2021" becomes "09/03/2021" before parsing with
            // the current culture.
            if(sdat.Contains("/")) {
                //03/09/2021
                string[] sarr2 = sdat.Split('/');
                if(sarr2.Length == 3) {
                    string tmp = sarr2[1];
                    sarr2[1] = sarr2[0];
                    sarr2[0] = tmp;
                    sdat = string.Join("/", sarr2);
                }
            }
            // An unparseable date leaves dataDok null, which is written as an empty attribute.
            if(DateTime.TryParse(sdat, out DateTime d1)) {
                dataDok = d1.ToShortDateString();
            }
        }

        private string getShort(string s) {
            if(s.Length > max) {
                s = s.Substring(0, max - 3) + "...";
            }
            return s;
        }

        protected override string getTag() {
            return "ДокПОбНЛ";
        }

        public override void write(XmlTextWriter w) {
            w.WriteStartElement(getTag());
            runAtribRequired(w, "ВидДок", vidDok);
            runAtribRequired(w, "НомДок", nomDok);
            runAtribRequired(w, "ДатаДок", dataDok);
            w.WriteEndElement();
        }

    }
}
