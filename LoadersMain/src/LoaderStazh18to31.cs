/*
 * Reads a source document in which the УТ2 prefix is declared and rebuilds it as a new XmlDocument
 * with a different layout of its ОДВ-1 and СЗВ-СТАЖ parts. convert first reads every needed value
 * into instance fields and the private holder classes (OsnovanieDNP, Osnovanie, OUT, Uplata,
 * Person, StazhPeriod, LgotStazh) through XPath queries that getPrefixes fills with the СЗВ-СТАЖ
 * prefix. It then streams the output with an XmlTextWriter held in the field w, which the write
 * helpers share, so w must be set before any of them runs. Values missing in the source are read
 * as empty strings and mostly written back as empty elements.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using WpfFormsLib.classes.interfaces.loaders;
using WpfFormsLib.classes.editor;
using WpfFormsLib.forms;



namespace LoadersMain
{
	/// <summary>
	/// Registered under the key szv_stazh_2019 and used through IFormLoader.convert; the instance
	/// fields below hold state between convert and its helpers.
	/// </summary>
	[LoaderAtr("szv_stazh_2019")]
	public class LoaderStazh18to31:IFormLoader
	{
		/// <summary>
		/// Filled during reading in convert and emptied nowhere in the shown code; later loops
		/// write them out in the order they were read.
		/// </summary>
		List<OsnovanieDNP> listOsnovanieDnp = new List<OsnovanieDNP>();
		List<Uplata> listUplataOut = new List<Uplata>();

		/// <summary>
		/// One source ОснованияДНП block: its total counts plus every Основание inside it.
		/// </summary>
		private class OsnovanieDNP
		{
			public string shtat1;
			public string fakt2;
			public List<Osnovanie> listOsnovanie = new List<Osnovanie>();
		}

		private class Osnovanie
		{
			public string podr1;
			public string proff2;
			public string shtat3;
			public string fakt4;
			public string opis5;
			public string doki6;
			public List<OUT> listOut = new List<OUT>();
		}

		private class OUT
		{
			public string kod;
			public string pos;
		}

		/// <summary>
		/// One Уплата entry; upla holds the raw text, which convert turns into 1 or 0 on output.
		/// </summary>
		private class Uplata
		{
			public string date_s;
			public string date_po;
			public string upla;
		}

		/// <summary>
		/// Reads everything first and writes afterwards, so doc1 and nsmForWrite must be assigned
		/// before getNodes, getNodeValue or getZL is called.
		/// </summary>
		public XmlDocument convert(XmlDocument docImporting1, proc2018_hierar proc1)
		{
			// Documents without the УТ2 declaration are returned as the same object, untouched.
			if (!docImporting1.OuterXml.Contains(@"xmlns:УТ2")) return docImporting1;

			doc1 = docImporting1;

			XmlDocument docProc1 = proc1.getDoc();
			var listNamespace = proc1.readNamespaces(proc1.getDoc());
			// Every read query resolves its prefixes through this manager, including the СЗВ-СТАЖ
			// prefix that getPrefixes inserts; Person receives the same instance.
			this.nsmForWrite = new XmlNamespaceManager(docImporting1.NameTable);
			nsmForWrite.AddNamespace("СЗВ-СТАЖ", @"http://пф.рф/ВС/СЗВ-СТАЖ/2017-01-01");
			nsmForWrite.AddNamespace("УТ", @"http://пф.рф/унифицированныеТипы/2014-01-01");
			nsmForWrite.AddNamespace("АФ", @"http://пф.рф/АФ");
			nsmForWrite.AddNamespace("АФ2", @"http://пф.рф/АФ/2016-06-21");
			nsmForWrite.AddNamespace("ВС", @"http://пф.рф/ВС/типы/2014-01-01");
			nsmForWrite.AddNamespace("ИС", @"http://пф.рф/ВС/типыИС/2017-01-01");
			nsmForWrite.AddNamespace("РВ", @"http://пф.рф/ВС/типыРВ/2014-01-01");

			//ОДВ-1
			o_tip = getNodeValue(doc1.DocumentElement, @"ОДВ-1/Тип");
			o_koli = getNodeValue(doc1.DocumentElement, @"ОДВ-1/КоличествоЗЛ");
			
			dol = getNodeValue(doc1.DocumentElement, @"ОДВ-1/Руководитель/Должность");
			f = getNodeValue(doc1.DocumentElement, @"ОДВ-1/Руководитель/ФИО/УТ:Фамилия");
			i = getNodeValue(doc1.DocumentElement, @"ОДВ-1/Руководитель/ФИО/УТ:Имя");
			o = getNodeValue(doc1.DocumentElement, @"ОДВ-1/Руководитель/ФИО/УТ:Отчество");
			               

			// Each ОснованияДНП becomes one OsnovanieDNP with its Основание children and their ОУТ
			// entries, so the nesting matches the source.
			var listOsn = getNodes(doc1.DocumentElement, "ОДВ-1/ОснованияДНП");
			foreach (XmlNode osn1 in listOsn)
			{
				OsnovanieDNP item = new OsnovanieDNP();
						
				var osnov = getNodes(osn1,@"ИС:Основание");
				foreach (XmlNode osnNode in osnov)
				{
					Osnovanie item1 = new Osnovanie();
					item1.podr1 = getNodeValue(osnNode, "ИС:Подразделение");
					item1.proff2 = getNodeValue(osnNode, "ИС:ПрофессияДолжность");
					item1.shtat3 = getNodeValue(osnNode, "ИС:КоличествоШтат");
					item1.fakt4 = getNodeValue(osnNode, "ИС:КоличествоФакт");
					item1.opis5 = getNodeValue(osnNode, "ИС:Описание");
					item1.doki6 = getNodeValue(osnNode, "ИС:Документы");
					var listout = getNodes(osnNode, "ИС:ОУТ");
					foreach (XmlNode o1 in listout)
					{
						OUT item2 = new OUT();
						item2.kod = getNodeValue(o1, "ИС:Код");
						item2.pos = getNodeValue(o1, "ИС:ПозицияСписка");
						item1.listOut.Add(item2);
					}
					
					item.listOsnovanie.Add(item1);
                    
				}

				// The totals are read after the child loop, but the output writes them after the
				// children as well, so this order does not matter.
				item.shtat1 = getNodeValue(osn1, "ИС:ВсегоШтат");
				item.fakt2 = getNodeValue(osn1, "ИС:ВсегоФакт");
				
				listOsnovanieDnp.Add(item);
			}

			//З/л
			List<Person> listZl = getZL();

			//СЗВ-СТАЖ
			stazh_tip = getNodeValue(doc1.DocumentElement, @"СЗВ-СТАЖ/Тип");
			stazh_nach1 = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/СВ/НачисленыНаОПС");
			stazh_nach2 = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/СВ/НачисленыПоДТ");
			
			var listUpla = getNodes(doc1.DocumentElement, "СЗВ-СТАЖ/Уплата");
			foreach (XmlNode u1 in listUpla)
			{
				Uplata u = new Uplata();
				u.date_s = getNodeValue(u1, @"Период/УТ:С");
				u.date_po = getNodeValue(u1, @"Период/УТ:По");
				u.upla = getNodeValue(u1, @"Уплачено");
				listUplataOut.Add(u);
			}

			// The whole output is built in memory and then reparsed into doc2, so a malformed
			// result fails at LoadXml rather than here.
			System.IO.MemoryStream m = new System.IO.MemoryStream();
			XmlDocument doc2 = new XmlDocument();

			w = new XmlTextWriter(m, Encoding.UTF8);
			w.WriteStartDocument();

			// The root is named ЭДПФР; each namespace taken from proc1's document is declared on
			// it, and proc1.Xmlns becomes the default namespace.
			writeStart(w, @"ЭДПФР");
			foreach (NamespaceInfo item in listNamespace)
			{
				w.WriteAttributeString(@"xmlns:" + item.prefix, item.value);
			}
			w.WriteAttributeString(@"xmlns", proc1.Xmlns);

			writeStart(w, @"ОДВ-1");
			write(@"Тип", o_tip);
			write("КоличествоЗЛ", o_koli);

			// Output order is fixed here: Тип, КоличествоЗЛ, all ОснованияДНП, then Руководитель.
			// Source element order is not reused.
			foreach (var e in listOsnovanieDnp)
			{
				writeStart(w, @"ОснованияДНП");
				foreach (var item in e.listOsnovanie)
				{
					writeStart(w, @"Основание");
					write("ИС4:Подразделение", item.podr1);
					write("ИС4:ПрофессияДолжность", item.proff2);
					write("ИС4:КоличествоШтат", item.shtat3);
					write("ИС4:КоличествоФакт", item.fakt4);
					write("ИС4:Описание", item.opis5);
					write("ИС4:Документы", item.doki6);
					foreach (var e1 in item.listOut)
					{
						writeStart(w, @"ОУТ");
						write(@"Код", e1.kod);
						write(@"ПозицияСписка", e1.pos);
						w.WriteEndElement();
					}
					
					w.WriteEndElement();
				}

				write("ИС4:ВсегоШтат", e.shtat1);
				write("ИС4:ВсегоФакт", e.fakt2);

				w.WriteEndElement();
			}
			

			writeStart(w, @"Руководитель");
			write(@"Должность", dol);
			
			writeStart(w, @"ФИО");
			write(@"УТ2:Фамилия", f);
			write(@"УТ2:Имя", i);
			write(@"УТ2:Отчество", o);
			w.WriteEndElement();

			w.WriteEndElement();
			// Closes ОДВ-1; the line above closes Руководитель.
			w.WriteEndElement();

			writeStart(w, @"СЗВ-СТАЖ");
			write(@"Тип", stazh_tip);

			foreach (Person item in listZl)
			{
				writeZL(item);
			}

			writeStart(w, @"СВ");
			// Case-insensitive: "True" or "true" becomes 1 and any other non-blank text, such as
			// "false", becomes 0. Blank or missing values leave the element out.
			if (!string.IsNullOrWhiteSpace(stazh_nach1)) write(@"НачисленыНаОПС", stazh_nach1.ToLower() == "true"?"1" : "0");
			if (!string.IsNullOrWhiteSpace(stazh_nach2)) write(@"НачисленыПоДТ", stazh_nach2.ToLower() == "true" ? "1" : "0");
			w.WriteEndElement();

			foreach (Uplata item in listUplataOut)
			{
				writeStart(w, @"Уплата");
				writeStart(w, @"Период");
				write(@"УТ2:С", item.date_s);
				write(@"УТ2:По", item.date_po);
				w.WriteEndElement();

				// Same mapping as for СВ; a blank Уплачено is left out, but Период is always
				// written.
				if (!string.IsNullOrWhiteSpace(item.upla)) write(@"Уплачено", item.upla.ToLower() == "true" ? "1" : "0");
				w.WriteEndElement();
			}
			

			w.WriteEndElement();
			// Closes the ЭДПФР root; the line above closes СЗВ-СТАЖ.
			w.WriteEndElement();

			w.WriteEndDocument();

			w.Flush();
			w.Close();

			// Encoding.UTF8 makes the writer emit a byte-order mark, which decodes as one leading
			// U+FEFF character; Substring(1) drops it so the string starts with the XML
			// declaration.
			string outerXml = Encoding.UTF8.GetString(m.ToArray()).Substring(1);

			doc2.LoadXml(outerXml);

			return doc2;
		}

		

		private void writeStart(XmlTextWriter w, string s)
		{
			w.WriteStartElement(s);
		}

		/// <summary>
		/// Always writes the element, even when v is empty. An empty string from getNodeValue
		/// therefore produces an empty element, not a missing one.
		/// </summary>
		private void write(string tag, string v)
		{
			w.WriteStartElement(tag);
			
			w.WriteString(v);

			w.WriteEndElement();
		}

		/// <summary>
		/// Builds one Person per СЗВ-СТАЖ/ЗЛ node; each Person reads its own stazh periods in its
		/// constructor.
		/// </summary>
		private List<Person> getZL()
		{
			List<Person> listZl = new List<Person>();

			var listBase1 = getNodes(doc1.DocumentElement, "СЗВ-СТАЖ/ЗЛ");
			foreach (XmlNode nBase in listBase1)
			{
				Person item = new Person(nBase, this.nsmForWrite);
				listZl.Add(item);
			}
			return listZl;
		}

		/// <summary>
		/// Adds the СЗВ-СТАЖ prefix to each unprefixed step and leaves steps that contain a colon
		/// as they are. For example, "ОДВ-1/ФИО/УТ:Имя" becomes
		/// "СЗВ-СТАЖ:ОДВ-1/СЗВ-СТАЖ:ФИО/УТ:Имя".
		/// </summary>
		public static string getPrefixes(string s)
		{
			string pref1 = "СЗВ-СТАЖ:";
			var listNodes = s.Split('/');
			for (int i = 0; i < listNodes.Length; i++)
			{
				var s1 = listNodes[i].Trim();
				if (s1.Contains(":")) continue;
				listNodes[i] = pref1 + s1;
			}

			return string.Join("/", listNodes);
		}

		private XmlNodeList getNodes(XmlNode nb, string xp)
		{
			var xp1 = getPrefixes(xp);
			return nb.SelectNodes(xp1, nsmForWrite);
		}
		
		

		string o_tip;
		string o_koli;
        string dol;
		string f;
		string i;
		string o;
		string stazh_tip;
		string stazh_nach1;
		string stazh_nach2;


		/// <summary>
		/// Returns the InnerText of the first match, or "" when nothing matches. nBase is not
		/// null-checked here, unlike in Person.getNodeValue.
		/// </summary>
		public string getNodeValue(XmlNode nBase, string xp1)
		{
			string xp = getPrefixes(xp1);

			XmlNode n;

			n = nBase.SelectSingleNode(xp, nsmForWrite);
			
			if (n == null) return "";
			return n.InnerText;
		}

		/// <summary>
		/// One ЗЛ entry read entirely in the constructor, using the namespace manager it is given.
		/// </summary>
		private class Person
		{ 
			public string f;
            public string i;
            public string o;
            public string snils;
			public string dateuvol;

			private XmlNamespaceManager nsm;

			private XmlNode n;

			public string getNodeValue(XmlNode nBase, string xp1)
			{
				
				// Returns "" for a null base, so reading from an absent ВыработкаВчасах node
				// yields empty strings instead of throwing.
				if (nBase == null) return "";

				string xp = LoaderStazh18to31.getPrefixes(xp1);
				
				XmlNode n;
				try
				{
					n = nBase.SelectSingleNode(xp, nsm);
				}
				catch (Exception ex) 
				{
					var s1 = ex.ToString();
					throw;
				}
				
				if (n == null) return "";
				return n.InnerText;
			}

			private XmlNodeList getNodes(XmlNode nBase, string xp)
			{
				var xp1 = LoaderStazh18to31.getPrefixes(xp);
				return nBase.SelectNodes(xp1, nsm);
			}

			public List<StazhPeriod> listStazhPer = new List<StazhPeriod>();

			/// <summary>
			/// nsm must be assigned first, because every getNodeValue and getNodes call below
			/// queries with it.
			/// </summary>
			public Person(XmlNode n1, XmlNamespaceManager nsm1)
			{
				nsm = nsm1;

				n = n1;

				f = getNodeValue(n, "ФИО/УТ:Фамилия");
				i = getNodeValue(n, "ФИО/УТ:Имя");
				o = getNodeValue(n, "ФИО/УТ:Отчество");
				snils = getNodeValue(n, "СНИЛС");
				dateuvol = getNodeValue(n, "ДатаУвольнения");

				var listBase1 = getNodes(n1, @"СтажевыйПериод");
				foreach (XmlNode nBase in listBase1)
				{
					StazhPeriod nb = new StazhPeriod();
					nb.per_s = getNodeValue(nBase, @"ИС:Период/УТ:С");
					nb.per_po = getNodeValue(nBase, @"ИС:Период/УТ:По");
					nb.categoria_zl = getNodeValue(nBase, @"КатегорияЗЛ");

					var listBase2 = getNodes(nBase, "ИС:ЛьготныйСтаж");
					foreach (XmlNode nBase2 in listBase2)
					{
						LgotStazh nb2 = new LgotStazh();
						nb2.tu_osn1 = getNodeValue(nBase2, @"ИС:ТУ/ИС:Основание");
						nb2.tu_koef2 = getNodeValue(nBase2, @"ИС:ТУ/ИС:Коэффициент");
						nb2.out_kod1 = getNodeValue(nBase2, @"ИС:ОУТ/ИС:Код");
						nb2.out_pos2 = getNodeValue(nBase2, @"ИС:ОУТ/ИС:ПозицияСписка");
						nb2.is_osn1 = getNodeValue(nBase2, @"ИС:ИС/ИС:Основание");
						{
							// When the calendar form is missing, the hours fields are read from
							// the hours node, or as "" if that node is missing too. Only the
							// calendar branch leaves is_chas1 null, and writeLgot relies on that.
							var x0 = nBase2.SelectSingleNode(@"ИС:ИС/ВС:ВыработкаКалендарная", nsm);
							if (x0 == null)
							{
								var x = nBase2.SelectSingleNode(@"ИС:ИС/ВС:ВыработкаВчасах", nsm);

								nb2.is_chas1 = getNodeValue(x, @"ВС:Часы");
								nb2.is_min2 = getNodeValue(x, @"ВС:Минуты");
							}
							else
							{
								nb2.is_mes3 = getNodeValue(x0, @"ВС:ВсеМесяцы");
								nb2.is_day4 = getNodeValue(x0, @"ВС:ВсеДни");
							}
						}
						nb2.dop_sve = getNodeValue(nBase2, @"ИС:ДопСведенияИС");
                        			
						nb2.vl_osn1 = getNodeValue(nBase2, @"ИС:ВЛ/ИС:Основание");
						{
							var x0 = nBase2.SelectSingleNode(@"ИС:ВЛ/ВС:ВыработкаКалендарная", nsm);
							if (x0 == null)
							{
								var x = nBase2.SelectSingleNode(@"ИС:ВЛ/ВС:ВыработкаВчасах", nsm);
								nb2.vl_chas1 = getNodeValue(x, @"ВС:Часы");
								nb2.vl_min2 = getNodeValue(x, @"ВС:Минуты");
							}
							else
							{
                            
							nb2.vl_mes3 = getNodeValue(x0, @"ВС:ВсеМесяцы");
							nb2.vl_day4 = getNodeValue(x0, @"ВС:ВсеДни");
							}
						}
						nb2.vl_stavka5 = getNodeValue(nBase2, @"ИС:ВЛ/ИС:ДоляСтавки");
						
						nb.listLgot.Add(nb2);

					}

					listStazhPer.Add(nb);
				}
			}
		}

		private class StazhPeriod
		{ 
			public string per_s, per_po, categoria_zl;
			public List<LgotStazh> listLgot = new List<LgotStazh>();
		}

		private class LgotStazh
		{ 
			public string tu_osn1, tu_koef2;

			public string out_kod1, out_pos2;

			public string is_osn1, is_chas1, is_min2, is_mes3, is_day4;

            public string vl_osn1, vl_chas1, vl_min2, vl_mes3, vl_day4, vl_stavka5;
			
			public string dop_sve;
		}

		XmlDocument doc1;

		XmlTextWriter w;

		XmlNamespaceManager nsmForWrite;

		/// <summary>
		/// Writes ФИО, СНИЛС, every stazh period and then ДатаУвольнения, in that fixed order.
		/// </summary>
		private void writeZL(Person p)
		{
			writeStart(w, @"ЗЛ");
			writeStart(w, @"ФИО");
			write(@"УТ2:Фамилия", p.f);
			write(@"УТ2:Имя", p.i);
			write(@"УТ2:Отчество", p.o);
			w.WriteEndElement();

			write(@"СНИЛС", p.snils);
			foreach (var item in p.listStazhPer)
			{
				writeSP(item);
			}

			write(@"ДатаУвольнения", p.dateuvol);
			

			w.WriteEndElement();
			
		}

		/// <summary>
		/// Период comes first, then each ЛьготныйСтаж, and КатегорияЗЛ last, even though
		/// КатегорияЗЛ is read before the benefit entries.
		/// </summary>
		private void writeSP(StazhPeriod sp)
		{
			writeStart(w, @"СтажевыйПериод");
			w.WriteStartElement(@"ИС4:Период");
			
			write("УТ2:С", sp.per_s);
			write("УТ2:По", sp.per_po);
			w.WriteEndElement();

			foreach (var item in sp.listLgot)
			{
				writeLgot(item);
			}

			write("КатегорияЗЛ", sp.categoria_zl);
			w.WriteEndElement();
		}

		/// <summary>
		/// Writes ТУ, ОУТ, ИС, ДопСведенияИС and ВЛ for every entry, with empty children where the
		/// source had none.
		/// </summary>
		private void writeLgot(LgotStazh ls)
		{
			w.WriteStartElement(@"ИС4:ЛьготныйСтаж");

			w.WriteStartElement(@"ИС4:ТУ");
			write(@"ИС4:Основание", ls.tu_osn1);
			write(@"ИС4:Коэффициент", ls.tu_koef2);
			w.WriteEndElement();

			w.WriteStartElement(@"ИС4:ОУТ");
			write(@"ИС4:Код", ls.out_kod1);
			write(@"ИС4:ПозицияСписка", ls.out_pos2);
			w.WriteEndElement();

			w.WriteStartElement(@"ИС4:ИС");
			write(@"ИС4:Основание", ls.is_osn1);
			// A null here means the source had ВыработкаКалендарная. A non-null value, even "",
			// selects the hours form; so when neither form existed, an empty ВыработкаВчасах is
			// written.
			if (ls.is_chas1 != null)
			{
				w.WriteStartElement(@"ВС2:ВыработкаВчасах");
				write(@"ВС2:Часы", ls.is_chas1);
				write(@"ВС2:Минуты", ls.is_min2);
				w.WriteEndElement();
			}
			else
			{
				w.WriteStartElement(@"ВС2:ВыработкаКалендарная");
				write(@"ВС2:ВсеМесяцы", ls.is_mes3);
				write(@"ВС2:ВсеДни", ls.is_day4);
				w.WriteEndElement();
			}
			w.WriteEndElement();

			write(@"ИС4:ДопСведенияИС", ls.dop_sve);

			w.WriteStartElement(@"ИС4:ВЛ");
			write(@"ИС4:Основание", ls.vl_osn1);
			// Same choice for ВЛ: the calendar form is written only when vl_chas1 was never
			// assigned.
			if (ls.vl_chas1 != null)
			{
				w.WriteStartElement(@"ВС2:ВыработкаВчасах");
				write(@"ВС2:Часы", ls.vl_chas1);
				write(@"ВС2:Минуты", ls.vl_min2);
				w.WriteEndElement();
			}
			else
			{
				w.WriteStartElement(@"ВС2:ВыработкаКалендарная");
				write(@"ВС2:ВсеМесяцы", ls.vl_mes3);
				write(@"ВС2:ВсеДни", ls.vl_day4);
				w.WriteEndElement();
			}
			
			write(@"ИС4:ДоляСтавки", ls.vl_stavka5);
			w.WriteEndElement();

			// Closes ЛьготныйСтаж; the line above closes ВЛ.
			w.WriteEndElement();
		}
	}
}
