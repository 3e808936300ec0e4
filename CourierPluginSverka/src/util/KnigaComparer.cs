/*
 * Compares two parsed books, or the header attributes of two documents, and returns readable
 * discrepancy messages. compare works on the per-contragent digests filled by
 * KnigaSaxParser.parse. It first reports contragents found in only one book, then checks sums,
 * NDS, counts and date bounds for contragents found in both. The cmp overloads append to the
 * shared errs list, so they depend on compare having created it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelveLin.util;
using MelveLin.engine;

using CourierPluginSverka.plugins;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;
using MelveLin.GUI;
using System.Xml;
using System.Xml.XPath;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using System.Globalization;
using Courier.NET.engine;

namespace CourierPluginSverka.util
{
    public class KnigaComparer
    {
        /// <summary>
        /// en-US formatting puts a dot decimal separator in the messages, e.g. 1234.50.
        /// </summary>
        private static CultureInfo nfi = CultureInfo.GetCultureInfo("en-US");
        /// <summary>
        /// Replaced by a new list on every compare call; the list returned is this same object.
        /// </summary>
        public List<string> errs = null;

        public List<string> compare(KnigaSaxParser parser1, KnigaSaxParser parser2)
        {
            errs = new List<string>();

            // seek for absent deals first
            foreach (var p in parser1.contragentData.Keys)
            {
                if (!parser2.contragentData.ContainsKey(p))
                {
                    errs.Add("Во второй книге не обнаружены сделки с контрагентом " + p);
                }
            }

            foreach (var p in parser2.contragentData.Keys)
            {
                if (!parser1.contragentData.ContainsKey(p))
                {
                    errs.Add("В выписке локального участника не обнаружен СФ " + p);
                }
            }


            // For contragents present in both books, the messages show the INN and KPP from the
            // first book's entry.
            foreach (var p in parser1.contragentData.Keys)
            {
                if (parser2.contragentData.ContainsKey(p))
                {
                    KnigaDigestEntry k1 = parser1.contragentData[p], k2 = parser2.contragentData[p];
                    cmp(k1.Sum, k2.Sum, "Общая сумма сделок ", k1);
                    cmp(k1.NDS, k2.NDS, "Общий НДС по сделкам", k1);
                    cmp(k1.Count, k2.Count, "Общее количество сделок", k1);
                    cmp(k1.MinDate, k2.MinDate, "Мин.дата", k1);
                    cmp(k1.MaxDate, k2.MaxDate, "Макс.дата", k1);
                }

            }
            return errs;
        }

        public void cmp(decimal n1, decimal n2, string fieldName, KnigaDigestEntry entry)
        {
            // Differences below half a kopeck are ignored: 10.00 against 10.004 passes, while
            // 10.00 against 10.01 is reported.
            if (Math.Abs(n1 - n2) >= 0.005M)
            {
                errs.Add("Расхождение значения '" + fieldName + "': " + n1.ToString("0.00", nfi) + " против " + n2.ToString("0.00", nfi) + " по контрагенту ИНН " + entry.INN + (String.IsNullOrEmpty(entry.KPP) ? "" : " КПП " + entry.KPP));
            }
        }

        public void cmp(DateTime n1, DateTime n2, string fieldName, KnigaDigestEntry entry)
        {
            // Any difference counts, including the time of day, because TotalDays is compared with
            // zero exactly.
            if (n1.Subtract(n2).TotalDays != 0)
            {
                errs.Add("Расхождение значения '" + fieldName + "': " + n1.ToString("dd.MM.yyyy", nfi) + " против " + n2.ToString("dd.MM.yyyy", nfi) + " по контрагенту ИНН " + entry.INN + (String.IsNullOrEmpty(entry.KPP) ? "" : " КПП " + entry.KPP));
            }
        }

        /// <summary>
        /// Сравнивает значения итоговых атрибутов заголовков двух документов.
        /// </summary>
        public List<string> compareHeaders(XmlNode docNode1, XmlNode docNode2)
        {
            List<string> errList = new List<string>();
            compareHeaders(docNode1, docNode2, "ВсегоСделок","Общее количество сделок", errList);
            compareHeaders(docNode1, docNode2, "ВсегоКонтрагентов", "Общее количество контрагентов", errList);
            compareHeaders(docNode1, docNode2, "ВсегоСумма", "Общая сумма сделок", errList);
            compareHeaders(docNode1, docNode2, "ВсегоНДС", "Общая сумма НДС", errList);
            compareHeaders(docNode1, docNode2, "МинДата", "Дата первой сделки", errList);
            compareHeaders(docNode1, docNode2, "МаксДата", "Дата последней сделки", errList);
            return errList;
        }

        /// <summary>
        /// Values are compared as raw strings, so 100.00 and 100 count as different. A missing
        /// attribute reads as an empty string and differs from any present value.
        /// </summary>
        private static void compareHeaders(XmlNode docNode1, XmlNode docNode2, string attrName, string readableName, List<string> errList)
        {
            string v1 = CourierDocument.getXmlDocHeaderStatic(docNode1, attrName, "");
            string v2 = CourierDocument.getXmlDocHeaderStatic(docNode2, attrName, "");

            if (v1 != v2)
            {
                errList.Add("Расхождение в значении '" + readableName + "': " + v1 + " против " + v2);
            }
        }
    }
}
