/*
 * Builds and parses an extract of invoice rows. Each "Строка" holds an invoice date, number, sum,
 * НДС amount and optional operation codes, while the node carries totals, row count, role and book
 * name and date. Rows live in two collections that must stay in step. sdelkiList keeps order and
 * every appended entry. sdelki maps a number-and-date key to the first entry with that key.
 * Writing goes through sdelkiList and recomputes totals; reading rebuilds both collections and
 * merges rows that share a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using MelveLin.util;
using CourierPluginSverka.util;

namespace CourierPluginSverka.documents {
    public class VypiskaXmlDocument: SverkaXmlDocBase {
        public Dictionary<String, KnigaDigestEntry> sdelki = new Dictionary<string, KnigaDigestEntry>();
        public List<KnigaDigestEntry> sdelkiList = new List<KnigaDigestEntry>();
        public decimal Sum;
        public decimal SumNDS;
        public String Role;
        public String BookFileName;
        public DateTime BookFileDate = DateTime.Now;
        
        public VypiskaXmlDocument() {
            this.knd = "9000001";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "Выписка";
            prefix = "SVERKA_EXTRACT";
        }
        
        /// <summary>
        /// The key is the invoice number, " от ", and ToShortDateString of the date under the
        /// current culture, so number "15" gives "15 от " followed by that date text.
        /// </summary>
        public static string getKey(KnigaDigestEntry entry) {
            return entry.SFNum + " от " + entry.SFDate.ToShortDateString();
        }

        protected override void parseSverkaNode() {
            base.parseSverkaNode();

            // Totals come from the stored attributes rather than from summing the rows, and
            // decimal.Parse throws if either is missing.
            Sum = decimal.Parse(XmlUtil.getAttrValue(sverkaNode, "СуммаВсего"), provider);
            SumNDS = decimal.Parse(XmlUtil.getAttrValue(sverkaNode, "НДСВсего"), provider);
            BookFileName = XmlUtil.getAttrValue(sverkaNode, "ИмяКниги");
            try {
                // A missing or malformed book date is ignored, and BookFileDate keeps its earlier
                // value, which defaults to construction time.
                BookFileDate = DateTime.ParseExact(XmlUtil.getAttrValue(sverkaNode, "ДатаКниги"), "dd.MM.yyyy", provider);
            } catch { }
            Role = XmlUtil.getAttrValue(sverkaNode, "Роль");

            sdelki = new Dictionary<string, KnigaDigestEntry>();
            sdelkiList = new List<KnigaDigestEntry>();
            foreach (XmlNode entryNode in sverkaNode.ChildNodes) {
                if (entryNode.Name != "Строка") continue;
                KnigaDigestEntry entry = new KnigaDigestEntry();
                String sfdate = XmlUtil.getAttrValue(entryNode, "ДатаСФ");
                entry.SFDate = DateTime.ParseExact(sfdate, "dd.MM.yyyy", provider);
                
                entry.SFNum = XmlUtil.getAttrValue(entryNode, "НомерСФ");
                entry.Sum = decimal.Parse(XmlUtil.getAttrValue(entryNode, "Сумма"), provider);
                entry.NDS = decimal.Parse(XmlUtil.getAttrValue(entryNode, "НДС"), provider);
                String opCodes = XmlUtil.getAttrValue(entryNode, "КодыОпераций");
                if (opCodes != null) {
                    // Splits on both commas and spaces and drops empty parts, so "01, 02" becomes
                    // "01" and "02". When the attribute is absent, the entry's codes stay as they
                    // were.
                    entry.OperationCodes = new List<string>(opCodes.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                    entry.OperationCodes.Sort();
                }

                String key = getKey(entry);
                
                // A repeated key adds its sums into the dictionary entry, so rows of 100.00 and
                // 50.00 for one invoice give 150.00 there. sdelkiList keeps only the first row,
                // and the later row's codes are dropped.
                if (sdelki.ContainsKey(key)) {
                    KnigaDigestEntry s = sdelki[key];
                    s.Sum += entry.Sum;
                    s.NDS += entry.NDS;
                    sdelki[key] = s;                    
                } else {
                    sdelki.Add(key, entry);
                    sdelkiList.Add(entry);
                }
            }
        }

        protected override void fillSverkaNode() {
            base.fillSverkaNode();
            
            // Totals are reset and rebuilt from sdelkiList, replacing sums from appendSF. For
            // example, rows 100.00/20.00 and 50.00/10.00 give "150.00", "30.00" and "Сделок" 2.
            Sum = 0;
            SumNDS = 0;
            XmlUtil.setAttrValue(sverkaNode, "Роль", Role);
            
            foreach (KnigaDigestEntry ddt in sdelkiList) {
                XmlElement itemNode = XmlUtil.AppendNode(sverkaNode, "Строка");
                String sfdate = ddt.SFDate.ToString("dd.MM.yyyy", provider);
                XmlUtil.setAttrValue(itemNode, "ДатаСФ", sfdate);
                XmlUtil.setAttrValue(itemNode, "НомерСФ", ddt.SFNum);
                XmlUtil.setAttrValue(itemNode, "Сумма", ddt.Sum.ToString("0.00", provider));
                XmlUtil.setAttrValue(itemNode, "НДС", ddt.NDS.ToString("0.00", provider));

                List<String> opCodes = ddt.OperationCodes;
                if (opCodes != null && opCodes.Count > 0) {
                    ddt.OperationCodes.Sort();
                    XmlUtil.setAttrValue(itemNode, "КодыОпераций", TextUtils.getCommaSeparatedList(opCodes, false, ","));
                }
                
                Sum += ddt.Sum;
                SumNDS += ddt.NDS;
            }
            addTotalData();            
        }

        public void addTotalData() {
            // Needs sverkaNode to exist already. Amounts use "0.00" with the fixed culture, so
            // 1234.5 becomes "1234.50".
            XmlUtil.setAttrValue(sverkaNode, "СуммаВсего", Sum.ToString("0.00", provider));
            XmlUtil.setAttrValue(sverkaNode, "НДСВсего", SumNDS.ToString("0.00", provider));
            XmlUtil.setAttrValue(sverkaNode, "Сделок", "" + sdelkiList.Count);
            XmlUtil.setAttrValue(sverkaNode, "ИмяКниги", BookFileName);
            XmlUtil.setAttrValue(sverkaNode, "ДатаКниги", BookFileDate.ToString("dd.MM.yyyy"));            
        }

        public void addTotalData(KnigaDigestEntry kniga) {
            // Overrides the computed totals with the given entry's figures and rewrites the
            // attributes, while the row count still comes from sdelkiList.
            this.Sum = kniga.Sum;
            this.SumNDS = kniga.NDS;
            addTotalData();
        }

        public void appendSF(KnigaDigestEntry entry) {
            // The list always grows, but the dictionary keeps the first entry per key, and the
            // sums grow either way.
            sdelkiList.Add(entry);
            String key = getKey(entry);
            if (!sdelki.ContainsKey(key))
                sdelki.Add(key, entry);
            this.Sum += entry.Sum;
            this.SumNDS += entry.NDS;
        }

        public void fixSdelkiHashmap() {
            // Rebuilds the dictionary after the list has been edited directly, with the first
            // entry for each key winning.
            sdelki.Clear();
            foreach (KnigaDigestEntry ke in sdelkiList) {
                String key = getKey(ke);
                if (!sdelki.ContainsKey(key))
                    sdelki.Add(key, ke);
            }
        }

        public override void addXmlHeaders(Courier.NET.DB.CourierDocument doc, System.Xml.XmlNode docnode) {
            base.addXmlHeaders(doc, docnode);
            doc.addXmlDocHeader(docnode, "СуммаВсего", Sum.ToString("0.00", provider), true);
            doc.addXmlDocHeader(docnode, "НДСВсего", SumNDS.ToString("0.00", provider), true);
            doc.addXmlDocHeader(docnode, "СделокВсего", sdelkiList.Count.ToString(), true);
        }
    }
}
