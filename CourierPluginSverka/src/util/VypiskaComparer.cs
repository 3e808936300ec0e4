/*
 * Checks two parsed statement documents against each other and returns a list of mismatch
 * messages. compare parses both documents, starts a fresh message list, and compares totals,
 * period bounds and operation codes. It then reports sdelki keys found on only one side, and for
 * keys found on both it compares each field. The cmp overloads write into the shared errs list, so
 * they only work after compare has created it. getQuater turns a date into a quarter label and
 * does not depend on the rest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using MelveLin.util;

using CourierPluginSverka.documents;

namespace CourierPluginSverka.util
{
    public class VypiskaComparer
    {

        /// <summary>
        /// A fixed culture keeps date and amount text the same whatever the machine's locale, and
        /// amounts print with a dot as the decimal separator.
        /// </summary>
        static CultureInfo nfi = CultureInfo.GetCultureInfo("en-US");

        public VypiskaComparer()
        {
        
        }

        /// <summary>
        /// Recreated on each compare call and returned as its result, so a list returned earlier is
        /// not changed by a later comparison.
        /// </summary>
        private List<String> errs = null;

        /// List<String> <- VypiskaXmlDocument*2
        public List<String> compare(VypiskaXmlDocument vyp1, VypiskaXmlDocument vyp2)
        {
            vyp1.parse(vyp1.getXmlContent());

            vyp2.parse(vyp2.getXmlContent());

            errs = new List<string>();

            // Messages name the other party's statement, so vyp2 is expected to come from the
            // counterparty of vyp1.
            bool isCostumer = vyp1.Role == "Покупатель";

            // A default entry has a null SFNum, which makes cmp leave the invoice description out
            // of the message.
            cmp(vyp1.Sum, vyp2.Sum, "Общая сумма СФ", new KnigaDigestEntry());

            cmp(vyp1.SumNDS, vyp2.SumNDS, "Общая сумма НДС", new KnigaDigestEntry());

            cmp(vyp1.periodStart, vyp2.periodStart, "Начало периода", new KnigaDigestEntry());

            cmp(vyp1.periodEnd, vyp2.periodEnd, "Конец периода", new KnigaDigestEntry());

            cmp(TextUtils.getCommaSeparatedList(vyp1.OperationCodes), TextUtils.getCommaSeparatedList(vyp2.OperationCodes), "Список кодов операций", new KnigaDigestEntry());

            Dictionary<String, KnigaDigestEntry>.KeyCollection keys1 = vyp1.sdelki.Keys;

            Dictionary<String, KnigaDigestEntry>.KeyCollection keys2 = vyp2.sdelki.Keys;

            foreach (string s in keys1)
            {
                if (!vyp2.sdelki.ContainsKey(s))
                {
                    errs.Add("В выписке " + (isCostumer ? "Продавца" : "Покупателя") + " не обнаружен " +
                        verboseKnigaEntry((KnigaDigestEntry)vyp1.sdelki[s]));
                }
            }

            foreach (string s in keys2)
            {
                if (!vyp1.sdelki.ContainsKey(s))
                {
                    errs.Add("В выписке " + (isCostumer ? "Покупателя" : "Продавца") + " не обнаружен " +
                        verboseKnigaEntry((KnigaDigestEntry)vyp2.sdelki[s]));
                }
            }

            // Only keys present in both documents reach the comparisons, and entry1 supplies the
            // invoice text shown in each message.
            foreach (string s in keys1)
            {
                if (vyp2.sdelki.ContainsKey(s))
                {
                    KnigaDigestEntry entry1 = (KnigaDigestEntry)vyp1.sdelki[s];
                    KnigaDigestEntry entry2 = (KnigaDigestEntry)vyp2.sdelki[s];

                    cmp(entry1.Sum, entry2.Sum, "Сумма", entry1);
                    cmp(entry1.NDS, entry2.NDS, "НДС", entry1);

                    cmp(entry1.Count, entry2.Count, "Количество", entry1);

                    cmp(entry1.MinDate, entry2.MinDate, "Первая сделка", entry1);
                    cmp(entry1.MaxDate, entry2.MaxDate, "Последняя сделка", entry1);

                    cmp(TextUtils.getCommaSeparatedList(entry1.OperationCodes), TextUtils.getCommaSeparatedList(entry2.OperationCodes), "Коды операций", entry1);
                }
            }

            return errs;

        }

        /// <summary>
        /// Builds a one-line description of an invoice; for example, a sum of 1234.5 prints as
        /// 1234.50.
        /// </summary>
        public String verboseKnigaEntry(KnigaDigestEntry entry) {
            return 
                "СФ " + entry.SFNum + 
                " от " + entry.SFDate.ToString("dd.MM.yyyy", nfi)+" (" +
                "коды операций "+TextUtils.getCommaSeparatedList(entry.OperationCodes)+", "+
                "сумма=" + entry.Sum.ToString("0.00", nfi) + "р, НДС=" + entry.NDS.ToString("0.00", nfi)+"р)";
        }

        public void cmp(String n1, String n2, String fieldName, KnigaDigestEntry entry)
        {
            // Surrounding spaces and letter case are ignored, and a null argument throws instead
            // of being reported.
            if (!n1.Trim().Equals(n2.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                errs.Add("Расхождение значения '"+fieldName+"': "+n1+" против "+n2 + 
                    (String.IsNullOrEmpty(entry.SFNum) ? "": " в " + verboseKnigaEntry(entry)));
            }
        }

        public void cmp(decimal n1, decimal n2, String fieldName, KnigaDigestEntry entry)
        {
            // Differences up to 0.005 are tolerated: 10.004 against 10.000 passes, while 10.01
            // against 10.00 is reported.
            if (Math.Abs(n1 - n2) > 0.005M)
            {
                errs.Add("Расхождение значения '"+fieldName+"': " + n1.ToString("0.00", nfi) + " против " + n2.ToString("0.00", nfi) +
                    (String.IsNullOrEmpty(entry.SFNum) ? "" : " в " + verboseKnigaEntry(entry)));
            }
        }

        public void cmp(DateTime? n1, DateTime? n2, String fieldName, KnigaDigestEntry entry)
        {
            // Both empty counts as a match, and exactly one empty is reported by one of the next
            // two branches.
            if (!n1.HasValue && !n2.HasValue)
                return;

            if (!n1.HasValue && n2.HasValue)
                errs.Add("Расхождение значения '" + fieldName + "': пустое против " + n2.Value.ToString("dd.MM.yyyy", nfi) +
                    (String.IsNullOrEmpty(entry.SFNum) ? "" : " в " + verboseKnigaEntry(entry)));

            if (n1.HasValue && !n2.HasValue)
                errs.Add("Расхождение значения '" + fieldName + "': пустое против " + n1.Value.ToString("dd.MM.yyyy", nfi)+
                    (String.IsNullOrEmpty(entry.SFNum) ? "" : " в " + verboseKnigaEntry(entry)));

            // Any nonzero gap is reported, even hours within one day, though the message shows
            // only the day part.
            if (n1.HasValue && n2.HasValue && n1.Value.Subtract(n2.Value).TotalDays != 0)
            {
                errs.Add("Расхождение значения '"+fieldName+"': " + 
                    n1.Value.ToString("dd.MM.yyyy", nfi) + 
                    " против " + n2.Value.ToString("dd.MM.yyyy", nfi) +
                    (String.IsNullOrEmpty(entry.SFNum) ? "" : " в " + verboseKnigaEntry(entry)));
            }
        }

        public static String getQuater(String dateS)
        {
            // The input must match dd.MM.yyyy exactly, otherwise ParseExact throws a
            // FormatException.
            DateTime date = DateTime.ParseExact(dateS, "dd.MM.yyyy", nfi);

            return getQuater(date);
        }

        public static String getQuater(DateTime date)
        {
            // Months 1-3 map to quarter 1, months 4-6 to quarter 2, and so on; May gives (5-1)/3+1
            // = 2, so the label is "2-" followed by the year.
            int quaterNumber = (date.Month - 1) / 3 + 1;

            return quaterNumber + "-" + date.Year;
        }
    }
}
