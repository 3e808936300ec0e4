/*
 * Converts a report XML document into one that uses the namespace prefixes of the procedure passed
 * in, unless the input already declares the УТ2 prefix. convert first reads everything it needs
 * from the input into private holder objects: header values, ОснованияДНП blocks, one Person per
 * ЗЛ with its periods and ЛьготныйСтаж entries, and Уплата entries. It then streams a new ЭДПФР
 * document through an XmlTextWriter into memory and parses that back into an XmlDocument. All
 * XPath reads go through getPrefixes, which adds the СЗВ-СТАЖ prefix to unprefixed steps. All
 * writes go through the shared writer field, so nsmForWrite must be set before any read and w
 * before any write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using WpfFormsLib.forms;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;
using WpfFormsLib.classes.editor;

namespace WpfFormsLib.classes.interfaces.loaders
{
    public class LoaderStazh18to31 : IFormLoader
    {

        /// <summary>
        /// Header values of the ОДВ-1 and СЗВ-СТАЖ sections, filled by convert while reading and
        /// used while writing; each holds raw element text, or "" when the element is missing.
        /// </summary>
        private String o_tip;
        private String o_koli;
        private String dol;
        private String f;
        private String i;
        private String o;
        private String stazh_tip;
        private String stazh_nach1;
        private String stazh_nach2;
        /// <summary>
        /// Despite its name, this manager serves every XPath read of the input; it is built over
        /// the input document's name table.
        /// </summary>
        private XmlNamespaceManager nsmForWrite;
        private XmlDocument doc1;
        /// <summary>
        /// The writer used by write and by the writeZL, writeSP and writeLgot helpers; it exists
        /// only after convert creates it, so these helpers work only inside a convert call.
        /// </summary>
        private XmlTextWriter w;

        /// <summary>
        /// Created once per loader instance and appended to on each convert call; convert writes
        /// every entry found in them.
        /// </summary>
        List<OsnovanieDNP> listOsnovanieDnp = new List<OsnovanieDNP>();
        List<Uplata> listUplataOut = new List<Uplata>();

        /// <summary>
        /// One ОснованияДНП block: shtat1 and fakt2 take the text of ИС:ВсегоШтат and ИС:ВсегоФакт,
        /// and listOsnovanie keeps its Основание entries in document order.
        /// </summary>
        private class OsnovanieDNP
        {
            public String shtat1;
            public String fakt2;
            public List<Osnovanie> listOsnovanie = new List<Osnovanie>();
        }

        private class Osnovanie
        {
            public String podr1;
            public String proff2;
            public String shtat3;
            public String fakt4;
            public String opis5;
            public String doki6;
            public List<OUT> listOut = new List<OUT>();
        }

        private class OUT
        {
            public String kod;
            public String pos;
        }

        /// <summary>
        /// One Уплата entry: its period bounds and paid flag, all kept as raw text and converted
        /// only when written.
        /// </summary>
        private class Uplata
        {
            public String date_s;
            public String date_po;
            public String upla;
        }


        public XmlDocument convert(XmlDocument docImporting1, forms.proc2018_hierar proc1)
        {
            // Any occurrence of the text "xmlns:УТ2" in the input counts as already converted, and
            // the same document object comes back with nothing read or written.
            if (docImporting1.OuterXml.Contains("xmlns:УТ2"))
                return docImporting1;

            doc1 = docImporting1;
            XmlDocument doc2 = proc1.getDoc();

            List<NamespaceInfo> listNamespaceInfo = proc1.readNamespaces(proc1.getDoc());

            // The prefixes mapped here are the only ones the read paths can use; an XPath step
            // with a prefix not listed makes SelectSingleNode or SelectNodes throw.
            nsmForWrite = new XmlNamespaceManager(docImporting1.NameTable);
            nsmForWrite.AddNamespace("СЗВ-СТАЖ", "http://пф.рф/ВС/СЗВ-СТАЖ/2017-01-01");
            nsmForWrite.AddNamespace("УТ", "http://пф.рф/унифицированныеТипы/2014-01-01");
            nsmForWrite.AddNamespace("АФ", "http://пф.рф/АФ");
            nsmForWrite.AddNamespace("АФ2", "http://пф.рф/АФ/2016-06-21");
            nsmForWrite.AddNamespace("ВС", "http://пф.рф/ВС/типы/2014-01-01");
            nsmForWrite.AddNamespace("ИС", "http://пф.рф/ВС/типыИС/2017-01-01");
            nsmForWrite.AddNamespace("РВ", "http://пф.рф/ВС/типыРВ/2014-01-01");

            // Each path is expanded by getPrefixes relative to the document element; for example,
            // "ОДВ-1/Тип" becomes "СЗВ-СТАЖ:ОДВ-1/СЗВ-СТАЖ:Тип".
            o_tip = getNodeValue( doc1.DocumentElement, "ОДВ-1/Тип" );
            o_koli = getNodeValue( doc1.DocumentElement, "ОДВ-1/КоличествоЗЛ" ); 
            dol = getNodeValue( doc1.DocumentElement, "ОДВ-1/Руководитель/Должность" );
            f = getNodeValue( doc1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Фамилия" );
            i = getNodeValue( doc1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Имя" );
            o = getNodeValue( doc1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Отчество" );

            // Several ОснованияДНП blocks may exist; each becomes one OsnovanieDNP and is written
            // back in the same order.
            XmlNodeList listOsnDnp = getNodes(doc1.DocumentElement, "ОДВ-1/ОснованияДНП");
            
            foreach (XmlNode nOsnDnp in listOsnDnp)
            {
                OsnovanieDNP oDnp = new OsnovanieDNP();
                XmlNodeList lOsnovanie = getNodes( nOsnDnp,"ИС:Основание" );
                foreach (XmlNode nOs in lOsnovanie )
                {
                    Osnovanie os = new Osnovanie();
                    os.podr1 = getNodeValue(nOs, "ИС:Подразделение");
                    os.proff2 = getNodeValue(nOs, "ИС:ПрофессияДолжность");
                    os.shtat3 = getNodeValue(nOs, "ИС:КоличествоШтат");
                    os.fakt4 = getNodeValue(nOs, "ИС:КоличествоФакт");
                    os.opis5 = getNodeValue(nOs, "ИС:Описание");
                    os.doki6 = getNodeValue(nOs, "ИС:Документы");

                    XmlNodeList lOut = getNodes(nOs, "ИС:ОУТ");
                    foreach (XmlNode nOut in lOut)
                    {
                        OUT o = new OUT();
                        o.kod = getNodeValue(nOut, "ИС:Код");
                        o.pos = getNodeValue(nOut, "ИС:ПозицияСписка");
                        os.listOut.Add(o);
                    }
                    oDnp.listOsnovanie.Add(os);
                }
                oDnp.shtat1 = getNodeValue(nOsnDnp, "ИС:ВсегоШтат");
                oDnp.fakt2 = getNodeValue(nOsnDnp, "ИС:ВсегоФакт");
                listOsnovanieDnp.Add(oDnp);
            }

            // getZL reads doc1 and nsmForWrite, so it has to run after both are assigned above.
            List<Person> ll = getZL();

            stazh_tip = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/Тип");
            stazh_nach1 = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/СВ/НачисленыНаОПС");
            stazh_nach2 = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/СВ/НачисленыПоДТ");

            XmlNodeList nlOut = getNodes(doc1.DocumentElement, "СЗВ-СТАЖ/Уплата" );
            foreach (XmlNode nUplata in nlOut)
            {
                Uplata u = new Uplata();
                u.date_s = getNodeValue(nUplata, "Период/УТ:С");
                u.date_po = getNodeValue(nUplata, "Период/УТ:По");
                u.upla = getNodeValue(nUplata, "Уплачено");
                listUplataOut.Add(u);
            }

            MemoryStream fs1 = new MemoryStream();
            XmlDocument doc2f = new XmlDocument();
            w = new XmlTextWriter(fs1, Encoding.UTF8);
            w.WriteStartDocument();
            
            writeStart(w, "ЭДПФР");

            foreach (NamespaceInfo ni in listNamespaceInfo)
            {
                // Every namespace declaration of the procedure's own document is copied onto the
                // root, so that prefixed names written below, such as ИС4, УТ2 and ВС2, can be
                // resolved when the output is parsed back; a prefix not declared there makes the
                // final LoadXml throw.
                w.WriteAttributeString("xmlns:" + ni.prefix, ni.value);
            }
            // The default namespace places every unprefixed element written below, such as Тип or
            // Основание, into proc1.Xmlns.
            w.WriteAttributeString("xmlns", proc1.Xmlns);

            writeStart(w, "ОДВ-1");
                write("Тип", o_tip );
                write("КоличествоЗЛ", o_koli );
                foreach (OsnovanieDNP oDnp in listOsnovanieDnp)
                {
                    writeStart(w, "ОснованияДНП");
                    foreach (Osnovanie os in oDnp.listOsnovanie)
                    {
                        writeStart(w, "Основание");
                        write("ИС4:Подразделение", os.podr1);
                        write("ИС4:ПрофессияДолжность", os.proff2);
                        write("ИС4:КоличествоШтат", os.shtat3);
                        write("ИС4:КоличествоФакт", os.fakt4);
                        write("ИС4:Описание", os.opis5);
                        write("ИС4:Документы", os.doki6);
                        foreach (OUT o in os.listOut)
                        {
                            writeStart(w, "ОУТ");
                            write("Код", o.kod);
                            write("ПозицияСписка", o.pos);
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    write("ИС4:ВсегоШтат", oDnp.shtat1);
                    write("ИС4:ВсегоФакт", oDnp.fakt2);
                    w.WriteEndElement();
                }
            
                writeStart( w , "Руководитель");
                write("Должность", dol);
                writeStart( w , "ФИО");
                write("УТ2:Фамилия" , f);
                write("УТ2:Имя" , i);
                write("УТ2:Отчество" , o);
                w.WriteEndElement();
                w.WriteEndElement();
            
            // Руководитель is always written after the ОснованияДНП blocks, whatever their
            // position in the input.
            w.WriteEndElement(); // - ОДВ-1

            // - СЗВ-СТАЖ
            writeStart( w,"СЗВ-СТАЖ");
            write("Тип", stazh_tip );
            // ЗЛ elements come after Тип and before СВ, one per Person in input order.
            foreach (Person p in ll)
            {
                writeZL(p);
            }

                // СВ is always written. Each flag inside it is written only when its source text
                // is non-blank, and it becomes "1" only for "true" in any letter case; "True"
                // gives "1", while "yes" or "false" give "0".
                writeStart( w , "СВ" );
                if( !String.IsNullOrWhiteSpace( stazh_nach1 ) ) 
                    write( "НачисленыНаОПС" , stazh_nach1.ToLower() == "true" ? "1" : "0" );
                if( !String.IsNullOrWhiteSpace( stazh_nach2 ) ) 
                    write( "НачисленыПоДТ" , stazh_nach2.ToLower() == "true" ? "1" : "0" );

            // Closes СВ; СЗВ-СТАЖ stays open for the Уплата entries.
            w.WriteEndElement();

            foreach (Uplata p in listUplataOut)
            {
                writeStart(w, "Уплата");

                writeStart(w, "Период");

                write("УТ2:С", p.date_s);
                write("УТ2:По", p.date_po);
                w.WriteEndElement();

                // Same rule as the СВ flags: a blank Уплачено is omitted, "true" in any case gives
                // "1", and anything else gives "0".
                if (!String.IsNullOrWhiteSpace(p.upla))
                    write("Уплачено", p.upla.ToLower()=="true" ? "1" : "0");
                w.WriteEndElement();
            }
         

            w.WriteEndElement(); // - СЗВ-СТАЖ

            w.WriteEndElement(); // ЭДПФР
            w.WriteEndDocument(); 

            // Flush and Close end the writer and close the stream; MemoryStream.ToArray still
            // returns the written bytes after closing.
            w.Flush();
            w.Close();
            
            // A writer created with Encoding.UTF8 emits a byte-order mark, which GetString turns
            // into a leading U+FEFF character; Substring(1) drops it so that LoadXml accepts the
            // text.
            string s1 = System.Text.Encoding.UTF8.GetString(fs1.ToArray()).Substring(1);
            doc2f.LoadXml(s1);
            return doc2f;
        }

        /// <summary>
        /// writeStart uses its writer argument, while write uses the field w; every call passes w,
        /// so both target the same writer.
        /// </summary>
        private void writeStart(XmlTextWriter w,  string s)
        {
            w.WriteStartElement(s);
        }
        /// <summary>
        /// Writes one leaf element with its text; a value of "" still produces the element, so
        /// missing input values appear as empty elements in the output.
        /// </summary>
        private void write( string tag , string v )
        {
            w.WriteStartElement(tag);
            w.WriteString(v);
            w.WriteEndElement();
        }



        /// <summary>
        /// Creates one Person per СЗВ-СТАЖ/ЗЛ node, in document order; each Person reads its whole
        /// subtree in its constructor.
        /// </summary>
        private List<Person> getZL()
        {
            List<Person> ll = new List<Person>();
            XmlNodeList lPers = getNodes(doc1.DocumentElement, "СЗВ-СТАЖ/ЗЛ");
            foreach (XmlNode npers in lPers)
            {
                Person p = new Person(npers, nsmForWrite);
                ll.Add(p);
            }
            return ll;
        }
        /// <summary>
        /// Person reads through its own getNodeValue and getNodes using the manager passed in,
        /// which getZL supplies as nsmForWrite.
        /// </summary>
        private class Person
        {
            public String f;
            public String i;
            public String o;
            public String snils;
            public String dateuvol;
            XmlNode n;
            XmlNamespaceManager nsm1;
            /// <summary>
            /// Unlike the outer getNodeValue, this one accepts a null base and returns "", which
            /// covers a work-time node that was not found in the constructor below.
            /// </summary>
            public String getNodeValue(XmlNode nBase, String xp1  )
            {
                if (nBase == null)
                    return "";
                String xp = getPrefixes(xp1);
                XmlNode n;
                try
                {
                    n = nBase.SelectSingleNode(xp, nsm1);
                }
                catch (Exception e)
                {
                    String s = e.ToString();
                    throw;
                }
                if (n == null)
                    return "";
                return n.InnerText;
            }
            private XmlNodeList getNodes(XmlNode nBase, String xp)
            {
                
                String xp1 = LoaderStazh18to31.getPrefixes(xp);
                XmlNodeList n = nBase.SelectNodes(xp1, nsm1);
                return n;
            }

            public List<StazhPeriod> listStazhPer = new List<StazhPeriod>();

            
            /// <summary>
            /// All fields are filled here from n1. Unprefixed steps get the СЗВ-СТАЖ prefix, so
            /// "СНИЛС" becomes "СЗВ-СТАЖ:СНИЛС", while "ИС:Период/УТ:С" stays unchanged.
            /// </summary>
            public Person( XmlNode n1 , XmlNamespaceManager nsm)
            {
                nsm1 = nsm;
                n = n1;
                f = getNodeValue( n , "ФИО/УТ:Фамилия");
                i = getNodeValue(n, "ФИО/УТ:Имя");
                o = getNodeValue(n, "ФИО/УТ:Отчество");
                snils = getNodeValue(n, "СНИЛС");
                dateuvol = getNodeValue(n, "ДатаУвольнения");

                XmlNodeList lStazhPer = getNodes(n1, "СтажевыйПериод");
                foreach (XmlNode nStazhPer in lStazhPer)
                {
                    StazhPeriod sp = new StazhPeriod();
                    
                    sp.per_s = getNodeValue(nStazhPer, "ИС:Период/УТ:С");
                    sp.per_po = getNodeValue(nStazhPer, "ИС:Период/УТ:По");
                    sp.categoria_zl = getNodeValue(nStazhPer, "КатегорияЗЛ");

                    XmlNodeList lLgotStazh = getNodes(nStazhPer, "ИС:ЛьготныйСтаж");
                    foreach (XmlNode nLgot in lLgotStazh)
                    {
                        LgotStazh l = new LgotStazh();
                        l.tu_osn1 = getNodeValue(nLgot, "ИС:ТУ/ИС:Основание");
                        l.tu_koef2 = getNodeValue(nLgot, "ИС:ТУ/ИС:Коэффициент");
                        l.out_kod1 = getNodeValue(nLgot, "ИС:ОУТ/ИС:Код");
                        l.out_pos2 = getNodeValue(nLgot, "ИС:ОУТ/ИС:ПозицияСписка");
                        l.is_osn1 = getNodeValue(nLgot, "ИС:ИС/ИС:Основание");
                        // Calendar work time wins when present: it fills is_mes3 and is_day4 and
                        // leaves the hours fields null. Otherwise the hours node is looked up. If
                        // that is missing too, nTmp is null and getNodeValue returns "", so
                        // is_chas1 becomes "" rather than null and writeLgot writes empty hours
                        // elements.
                        XmlNode nTmp = nLgot.SelectSingleNode("ИС:ИС/ВС:ВыработкаКалендарная", nsm1);
                        if (nTmp == null)
                        {
                            nTmp = nLgot.SelectSingleNode("ИС:ИС/ВС:ВыработкаВчасах", nsm1);
                            l.is_chas1 = getNodeValue(nTmp, "ВС:Часы");
                            l.is_min2 = getNodeValue(nTmp, "ВС:Минуты");
                        }
                        else
                        {
                            l.is_mes3 = getNodeValue(nTmp, "ВС:ВсеМесяцы");
                            l.is_day4 = getNodeValue(nTmp, "ВС:ВсеДни");
                        }
                        l.dop_sve = getNodeValue(nLgot, "ИС:ДопСведенияИС");

                        // Same choice for the ВЛ section, filling either vl_mes3 and vl_day4 or
                        // vl_chas1 and vl_min2.
                        l.vl_osn1 = getNodeValue(nLgot, "ИС:ВЛ/ИС:Основание"); 
                        nTmp = nLgot.SelectSingleNode("ИС:ВЛ/ВС:ВыработкаКалендарная", nsm1);
                        if (nTmp == null)
                        {
                            nTmp = nLgot.SelectSingleNode("ИС:ВЛ/ВС:ВыработкаВчасах", nsm1);
                            l.vl_chas1 = getNodeValue(nTmp, "ВС:Часы");
                            l.vl_min2 = getNodeValue(nTmp, "ВС:Минуты");
                        }
                        else
                        {
                            l.vl_mes3 = getNodeValue(nTmp, "ВС:ВсеМесяцы");
                            l.vl_day4 = getNodeValue(nTmp, "ВС:ВсеДни");
                        }
                        l.vl_stavka5 = getNodeValue(nLgot, "ИС:ВЛ/ИС:ДоляСтавки"); 
                        sp.listLgot.Add(l);
                    }
                    listStazhPer.Add(sp);
                }
            }

        }

        /// <summary>
        /// One СтажевыйПериод: its bounds and category as text, plus its ЛьготныйСтаж entries in
        /// document order.
        /// </summary>
        private class StazhPeriod
        {
            public String per_s;
            public String per_po;
            public String categoria_zl;
            public List<LgotStazh> listLgot = new List<LgotStazh>();

        }

        /// <summary>
        /// For each of the ИС and ВЛ sections, the Person constructor sets either the hours pair or
        /// the months-and-days pair. The other pair stays null, and writeLgot uses that null to
        /// pick the element to write.
        /// </summary>
        private class LgotStazh
        {
            public String tu_osn1;
            public String tu_koef2;
            public String out_kod1;
            public String out_pos2;
            public String is_osn1;
            public String is_chas1;
            public String is_min2;
            public String is_mes3;
            public String is_day4;
            public String vl_osn1;
            public String vl_chas1;
            public String vl_min2;
            public String vl_mes3;
            public String vl_day4;
            public String vl_stavka5;
            public String dop_sve;

        }

        /// <summary>
        /// Needs nsmForWrite set and a non-null nBase. A path that matches nothing gives "", and
        /// several matches give the first node's text.
        /// </summary>
        public string getNodeValue(XmlNode nBase, String xp1  )
        {
            
            String xp = getPrefixes(xp1);
            XmlNode n = nBase.SelectSingleNode( xp ,this.nsmForWrite);
            if (n == null)
                return "";
            return n.InnerText;
        }
        
        /// <summary>
        /// Adds the СЗВ-СТАЖ prefix to each '/'-separated step that has no colon. For example,
        /// "ОДВ-1/Руководитель/ФИО/УТ:Фамилия" becomes
        /// "СЗВ-СТАЖ:ОДВ-1/СЗВ-СТАЖ:Руководитель/СЗВ-СТАЖ:ФИО/УТ:Фамилия". Unprefixed steps are
        /// trimmed before prefixing; prefixed steps are kept exactly as given.
        /// </summary>
        public static String getPrefixes(String s)
        {
            String prefixFor24 = "СЗВ-СТАЖ:"; 
            String[] a = s.Split(new Char[] { '/' });
            for (int i = 0; i < a.Length; i++)
            {
                String s1 = a[i].Trim();
                if (s1.Contains(":"))
                    continue;
                a[i] = prefixFor24 + s1;
            }

            String s2 = string.Join("/", a);

            return s2;
        }

        /// <summary>
        /// Uses the same expansion as getNodeValue; an empty result makes the matching loops in
        /// convert write nothing for that section.
        /// </summary>
        private XmlNodeList getNodes(XmlNode nb, String xp)
        {
            String xp1 = getPrefixes(xp);
            XmlNodeList n = nb.SelectNodes(xp1 ,this.nsmForWrite);
            return n;
        }

        /// <summary>
        /// Writes one ЗЛ in this order: ФИО, СНИЛС, each СтажевыйПериод, then ДатаУвольнения, which
        /// is written even when empty.
        /// </summary>
        private void writeZL( Person p )
        {
            writeStart( w , "ЗЛ");
            writeStart( w , "ФИО");
            write("УТ2:Фамилия" , p.f);
            write("УТ2:Имя" , p.i);
            write("УТ2:Отчество" , p.o);
            w.WriteEndElement();
            write("СНИЛС" , p.snils);
            foreach (StazhPeriod sp in p.listStazhPer)
            {
                writeSP( sp );
            }
            write("ДатаУвольнения", p.dateuvol);
            w.WriteEndElement();
        }
        /// <summary>
        /// Период is opened directly with the ИС4 prefix; the ЛьготныйСтаж entries follow it, and
        /// КатегорияЗЛ comes last before the period closes.
        /// </summary>
        private void writeSP(StazhPeriod sp)
        {
            writeStart(w, "СтажевыйПериод");
            w.WriteStartElement("ИС4:Период");
            write("УТ2:С" , sp.per_s);
            write("УТ2:По", sp.per_po);
            w.WriteEndElement();
            foreach (LgotStazh l in sp.listLgot)
            {
                writeLgot( l );
            }
            write("КатегорияЗЛ", sp.categoria_zl);
            w.WriteEndElement();
        }
        /// <summary>
        /// ТУ, ОУТ, ИС, ДопСведенияИС and ВЛ are written for every entry, whether their values are
        /// empty or not.
        /// </summary>
        private void writeLgot(LgotStazh ls)
        {
            w.WriteStartElement("ИС4:ЛьготныйСтаж");

	            w.WriteStartElement("ИС4:ТУ");
		            write("ИС4:Основание", ls.tu_osn1);
		            write("ИС4:Коэффициент", ls.tu_koef2);
	            w.WriteEndElement();

	            w.WriteStartElement("ИС4:ОУТ");
		            write("ИС4:Код", ls.out_kod1);
		            write("ИС4:ПозицияСписка", ls.out_pos2);
	            w.WriteEndElement();
            
        
	            w.WriteStartElement("ИС4:ИС");
		            write("ИС4:Основание", ls.is_osn1);
                    // A null is_chas1 means the calendar branch was taken while reading, so
                    // calendar elements are written; any non-null value, even "", selects the
                    // hours elements.
                    if (ls.is_chas1 != null)
                    {
                        w.WriteStartElement("ВС2:ВыработкаВчасах");
                            write("ВС2:Часы", ls.is_chas1);
                            write("ВС2:Минуты", ls.is_min2);
                        w.WriteEndElement();
                    }
                    else
                    {
                        w.WriteStartElement("ВС2:ВыработкаКалендарная");
                        write("ВС2:ВсеМесяцы", ls.is_mes3);
                        write("ВС2:ВсеДни", ls.is_day4);
                        w.WriteEndElement();
                    }
	            w.WriteEndElement();

	            write("ИС4:ДопСведенияИС", ls.dop_sve);

            
        
	            w.WriteStartElement("ИС4:ВЛ");
		            write("ИС4:Основание", ls.vl_osn1);
		            if (ls.vl_chas1 != null)
                    {
		                w.WriteStartElement("ВС2:ВыработкаВчасах");
			                write("ВС2:Часы", ls.vl_chas1);
                            write("ВС2:Минуты", ls.vl_min2);
		                w.WriteEndElement();
                    }
                    else
		            {
                        w.WriteStartElement("ВС2:ВыработкаКалендарная");
                        write("ВС2:ВсеМесяцы", ls.vl_mes3);
                        write("ВС2:ВсеДни", ls.vl_day4);
                        w.WriteEndElement();
                    }
		            write("ИС4:ДоляСтавки", ls.vl_stavka5);
                    
	            // Closes ВЛ; the next call closes ИС4:ЛьготныйСтаж.
	            w.WriteEndElement();
	            w.WriteEndElement();
        }
    }
}
