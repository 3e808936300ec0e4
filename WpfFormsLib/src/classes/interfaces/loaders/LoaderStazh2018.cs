/*
 * Converts an imported СЗВ-СТАЖ report into the element layout the editor works with. convert
 * first reads every needed value from the source into string fields and the private holder
 * classes: OsnovanieDNP with its Osnovanie and OUT items, Person with StazhPeriod and LgotStazh,
 * and Uplata. Only after all reading is done does it write a new document through the
 * XmlTextWriter kept in the field w, which every write helper shares. All XPath lookups go through
 * getPrefixes and nsmForWrite, which convert sets up before any lookup. The written XML is parsed
 * again from a memory stream and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

namespace WpfFormsLib.classes.interfaces.loaders
{
  /// <summary>
  /// Приемка отчета 2018 года о стаже
  /// </summary>
  public class LoaderStazh2018 :IFormLoader
  {
    /// <summary>
    /// Holds one ОснованияДНП block as read: its two totals plus each Основание in source order.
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
    /// Filled by the reading pass of convert and replayed in the same order by its writing pass.
    /// </summary>
    private List<OsnovanieDNP> listOsnovanieDnp = new List<OsnovanieDNP>();
    //
    private class Uplata
    {
      public string date_s;
      public string date_po;
      public string upla;
    }
    /// <summary>
    /// Уплата entries in source order, written back after СВ.
    /// </summary>
    private List<Uplata> listUplataOut = new List<Uplata>();

    public LoaderStazh2018()
    {

    }
    /// <summary>
    /// Header values read from ОДВ-1 and СЗВ-СТАЖ; each is "" when the source lacks the element,
    /// because getNodeValue returns "" for a missing node.
    /// </summary>
    string o_tip, o_koli,
      dol,f,i,o,
      stazh_tip, stazh_nach1,stazh_nach2;
    /// <summary>
    /// Set at the start of convert. Every lookup here and in Person resolves prefixes through it,
    /// so it must exist before any getNodeValue or getNodes call.
    /// </summary>
    XmlNamespaceManager nsmForWrite;
    /// <summary>
    /// Source document; getZL reads from it, so it must be assigned before getZL runs.
    /// </summary>
    XmlDocument doc1;

    public XmlDocument convert(XmlDocument docImporting1, WpfFormsLib.forms.proc2018_hierar proc1)
    {
      // A source that already declares the УТ2 prefix is treated as being in output form and is
      // returned unchanged, with no conversion.
      if (docImporting1.OuterXml.Contains("xmlns:УТ2")) // если файл уже сохранен из улучшенного редактора данных, то просто пропустить как есть
      {
        return docImporting1;
      }

      doc1 = docImporting1;
      //
      XmlDocument doc1_dop = proc1.getDoc();
      // These declarations are written verbatim on the new root. They must declare the ИС2, УТ2
      // and ВС2 prefixes used in the output, or the final LoadXml throws on an undeclared prefix.
      List<WpfFormsLib.classes.editor.NamespaceInfo> ns0 =proc1.readNamespaces(proc1.getDoc()); // пространства имен

      // создать атрибуты пространны имен для записи файла. его сначала нужно создать, чтобы корректно читались данные из docImporting1
      nsmForWrite = new XmlNamespaceManager(docImporting1.NameTable);
      nsmForWrite.AddNamespace("СЗВ-СТАЖ", "http://пф.рф/ВС/СЗВ-СТАЖ/2017-01-01");
      nsmForWrite.AddNamespace("УТ", "http://пф.рф/унифицированныеТипы/2014-01-01");
      nsmForWrite.AddNamespace("АФ", "http://пф.рф/АФ");
      nsmForWrite.AddNamespace("АФ2", "http://пф.рф/АФ/2016-06-21");
      nsmForWrite.AddNamespace("ВС", "http://пф.рф/ВС/типы/2014-01-01");
      nsmForWrite.AddNamespace("ИС", "http://пф.рф/ВС/типыИС/2017-01-01");
      nsmForWrite.AddNamespace("РВ", "http://пф.рф/ВС/типыРВ/2014-01-01");

      // getPrefixes turns "ОДВ-1/Тип" into "СЗВ-СТАЖ:ОДВ-1/СЗВ-СТАЖ:Тип"; if no node matches, the
      // result is "".
      o_tip = getNodeValue(doc1.DocumentElement, "ОДВ-1/Тип");
      o_koli = getNodeValue(doc1.DocumentElement, "ОДВ-1/КоличествоЗЛ");
      // оснований ДНП может быть несколько
      XmlNodeList nodesOsnDnp = getNodes(doc1.DocumentElement, "ОДВ-1/ОснованияДНП");
      dol = getNodeValue(doc1.DocumentElement, "ОДВ-1/Руководитель/Должность");
      // Steps that already carry a prefix, such as УТ:Фамилия, are kept as they are by
      // getPrefixes.
      f = getNodeValue(doc1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Фамилия");
      i = getNodeValue(doc1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Имя");
      o = getNodeValue(doc1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Отчество");

      // дальше тело СЗВ
      foreach(XmlNode nOsnDnp in nodesOsnDnp)
      {
        OsnovanieDNP oDnp1 = new OsnovanieDNP();
        //
        XmlNodeList osnovanMain = getNodes(nOsnDnp, "ИС:Основание");
        foreach (XmlNode itemOsn in osnovanMain)
        {
          Osnovanie osnovanItem = new Osnovanie();
          osnovanItem.podr1 = getNodeValue(itemOsn, "ИС:Подразделение");
          osnovanItem.proff2 = getNodeValue(itemOsn, "ИС:ПрофессияДолжность");
          osnovanItem.shtat3 = getNodeValue(itemOsn, "ИС:КоличествоШтат");
          osnovanItem.fakt4 = getNodeValue(itemOsn, "ИС:КоличествоФакт");
          osnovanItem.opis5 = getNodeValue(itemOsn, "ИС:Описание");
          osnovanItem.doki6 = getNodeValue(itemOsn, "ИС:Документы");
          XmlNodeList nodesOut = getNodes(itemOsn, "ИС:ОУТ");
          foreach (XmlNode nOut in nodesOut)
          {
            OUT out1 = new OUT();
            out1.kod = getNodeValue(nOut, "ИС:Код");
            out1.pos = getNodeValue(nOut, "ИС:ПозицияСписка");
            osnovanItem.listOut.Add(out1);
          }
          //
          oDnp1.listOsnovanie.Add(osnovanItem);
        }
        oDnp1.shtat1 = getNodeValue(nOsnDnp, "ИС:ВсегоШтат");
        oDnp1.fakt2 = getNodeValue(nOsnDnp, "ИС:ВсегоФакт");
        listOsnovanieDnp.Add(oDnp1);
      }

      // Reads each ЗЛ person completely, including all stazh periods, before any output is
      // written.
      List<Person> list = getZL();

      stazh_tip = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/Тип");
      stazh_nach1 = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/СВ/НачисленыНаОПС");
      stazh_nach2 = getNodeValue(doc1.DocumentElement, "СЗВ-СТАЖ/СВ/НачисленыПоДТ");

      XmlNodeList upla1 = getNodes(doc1.DocumentElement, "СЗВ-СТАЖ/Уплата");
      foreach(XmlNode uItem in upla1)
      {
        Uplata uItem1 = new Uplata();
        uItem1.date_s = getNodeValue(uItem, "Период/УТ:С");
        uItem1.date_po = getNodeValue(uItem, "Период/УТ:По");
        uItem1.upla = getNodeValue(uItem, "Уплачено");
        listUplataOut.Add(uItem1);
      }


      // далее запись нового файла

      MemoryStream stream = new MemoryStream();
      XmlDocument doc0 = new XmlDocument();

      // Kept in the field w because write, writeZL, writeSP and writeLgot all write through the
      // field rather than through a parameter.
      w = new XmlTextWriter(stream, Encoding.UTF8);
      w.WriteStartDocument();

      writeStart(w, "ЭДПФР");
      foreach (WpfFormsLib.classes.editor.NamespaceInfo ns in ns0)
        w.WriteAttributeString("xmlns:" + ns.prefix, ns.value);
      // Element names written without a prefix fall into this default namespace.
      w.WriteAttributeString("xmlns", proc1.Xmlns);

      // ОДВ-1
      writeStart(w, "ОДВ-1");
      write("Тип", o_tip);
      write("КоличествоЗЛ", o_koli);

      #region ОснованияДНП      
      // Output nesting mirrors the input: each ОснованияДНП holds its Основание items with their
      // ОУТ entries, followed by the two totals.
      foreach (OsnovanieDNP itemO in listOsnovanieDnp)
      {
        writeStart(w, "ОснованияДНП");
        foreach (Osnovanie item1 in itemO.listOsnovanie)
        {
          writeStart(w, "Основание");
          // A prefixed tag goes to WriteStartElement as one whole name and is written literally,
          // so it resolves only through the declarations written on the root.
          write("ИС2:Подразделение", item1.podr1);
          write("ИС2:ПрофессияДолжность", item1.proff2);
          write("ИС2:КоличествоШтат", item1.shtat3);
          write("ИС2:КоличествоФакт", item1.fakt4);
          write("ИС2:Описание", item1.opis5);
          write("ИС2:Документы", item1.doki6);

          foreach (OUT item2 in item1.listOut)
          {
            writeStart(w, "ОУТ");
            write("Код", item2.kod);
            write("ПозицияСписка", item2.pos);
            w.WriteEndElement(); // ОУТ
          }
          w.WriteEndElement(); // Основание
        }
        write("ИС2:ВсегоШтат", itemO.shtat1);
        write("ИС2:ВсегоФакт", itemO.fakt2);
        w.WriteEndElement(); // ОснованияДНП
      }
      #endregion

      writeStart(w, "Руководитель");
      write("Должность", dol);
      writeStart(w, "ФИО");
      write("УТ2:Фамилия", f);
      write("УТ2:Имя", i);
      write("УТ2:Отчество", o);
      w.WriteEndElement(); // ФИО
      w.WriteEndElement(); // Руководитель
      w.WriteEndElement(); // ОДВ-1

      #region СЗВ-СТАЖ

      writeStart(w, "СЗВ-СТАЖ");
      write("Тип", stazh_tip);

      // Persons are written by writeZL in the order getZL read them.
      foreach (Person p in list)
        writeZL(p);

      writeStart(w, "СВ");
      // "true" in any letter case maps to 1 and any other non-blank text to 0; a blank or missing
      // value omits the element. For example, "True" writes 1, "false" writes 0 and "" writes
      // nothing.
      if(!(string.IsNullOrWhiteSpace(stazh_nach1))) write("НачисленыНаОПС", (stazh_nach1.ToLower() == "true" ? "1" : "0")); // value = "true">1<   "false">0<
      if (!(string.IsNullOrWhiteSpace(stazh_nach2))) write("НачисленыПоДТ", (stazh_nach2.ToLower() == "true" ? "1" : "0"));
      w.WriteEndElement(); // СВ

      foreach(Uplata v1 in listUplataOut)
      {
        writeStart(w, "Уплата");
        writeStart(w, "Период");
        write("УТ2:С", v1.date_s);
        write("УТ2:По", v1.date_po);
        w.WriteEndElement(); // Период
        // Same flag mapping as for the СВ values.
        if (!(string.IsNullOrWhiteSpace(v1.upla))) write("Уплачено", (v1.upla.ToLower() == "true" ? "1" : "0"));
        w.WriteEndElement(); // Уплата
      }

      w.WriteEndElement(); // СЗВ-СТАЖ

      #endregion

      w.WriteEndElement(); // ЭДПФР

      w.WriteEndDocument();
      w.Flush();
      w.Close();

      // The UTF-8 encoding makes the writer put a byte-order mark at the start of the stream.
      // Decoding keeps it as a leading character, which Substring(1) removes before LoadXml parses
      // the text.
      string xml1 = Encoding.UTF8.GetString(stream.ToArray()).Substring(1);
      doc0.LoadXml(xml1);

      return doc0;
    }

    /// <summary>
    /// Writer shared by every write helper; it is usable only while convert runs, since convert
    /// closes it at the end.
    /// </summary>
    XmlTextWriter w;

    private void writeStart(XmlTextWriter w, string s)
    {
      w.WriteStartElement(s);
    }
    /// <summary>
    /// Always writes a complete element with text v, so a value missing in the source still
    /// produces an element, with empty content.
    /// </summary>
    private void write(string tag, string v) // v value
    {
      if (!tag.Contains(":"))
      { }
      w.WriteStartElement(tag);
      w.WriteString(v);
      w.WriteEndElement();
    }

    /// <summary>
    /// Builds one Person per СЗВ-СТАЖ/ЗЛ node of doc1, in document order, passing nsmForWrite for
    /// prefix resolution.
    /// </summary>
    private List<Person> getZL()
    {
      List<Person> res = new List<Person>();

      XmlNodeList persons = getNodes(doc1.DocumentElement, "СЗВ-СТАЖ/ЗЛ");
      foreach(XmlNode n in persons)
      {
        Person p = new Person(n, nsmForWrite);
        res.Add(p);
      }

      return res;
    }
    /// <summary>
    /// Reads one ЗЛ node in its constructor. Unlike the outer getNodeValue, its own getNodeValue
    /// returns "" for a null base node, which the ВыработкаВчасах branches rely on when that node
    /// is absent.
    /// </summary>
    private class Person
    {
      public string f, i, o, snils, dateuvol;
      XmlNode n;
      XmlNamespaceManager nsm;
      public List<StazhPeriod> listStazhPer = new List<StazhPeriod>();

      public string getNodeValue(XmlNode nBase, string xp1)
      {
        if (nBase == null)
          return "";
        //
        string xp1_2 = LoaderStazh2018.getPrefixes(xp1);
        XmlNode tmpXmlNode = null;
        try
        {
          tmpXmlNode = nBase.SelectSingleNode(xp1_2, nsm); 
        }
        catch(Exception ee)
        {
          string s1 = ee.ToString();
          throw;
        }

        if (tmpXmlNode == null)
          return "";
        else
          return tmpXmlNode.InnerText;
      }
      private XmlNodeList getNodes(XmlNode nBase, string xp)
      {
        string xp1 = LoaderStazh2018.getPrefixes(xp);
        XmlNodeList res = nBase.SelectNodes(xp1, nsm);
        return res;
      }


      public Person(XmlNode n1, XmlNamespaceManager nsm1)
      {
        nsm = nsm1;
        n = n1;
        f = getNodeValue(n, "ФИО/УТ:Фамилия");
        i = getNodeValue(n, "ФИО/УТ:Имя");
        o = getNodeValue(n, "ФИО/УТ:Отчество");
        snils = getNodeValue(n, "СНИЛС");
        dateuvol = getNodeValue(n, "ДатаУвольнения");

        XmlNodeList stazhPeriods = getNodes(n1, "СтажевыйПериод");

        foreach (XmlNode sp in stazhPeriods)
        {
          StazhPeriod sp2 = new StazhPeriod();
          // Period children carry explicit ИС and УТ prefixes, while КатегорияЗЛ gets the СЗВ-СТАЖ
          // prefix from getPrefixes.
          sp2.per_s = getNodeValue(sp, "ИС:Период/УТ:С");
          sp2.per_po = getNodeValue(sp, "ИС:Период/УТ:По");
          sp2.categoria_zl = getNodeValue(sp, "КатегорияЗЛ");

          XmlNodeList lgots = getNodes(sp, "ИС:ЛьготныйСтаж");
          foreach (XmlNode l in lgots)
          {
            LgotStazh lg = new LgotStazh();
            lg.tu_osn1 = getNodeValue(l, "ИС:ТУ/ИС:Основание");
            lg.tu_koef2 = getNodeValue(l, "ИС:ТУ/ИС:Коэффициент");

            lg.out_kod1 = getNodeValue(l, "ИС:ОУТ/ИС:Код"); ;
            lg.out_pos2 = getNodeValue(l, "ИС:ОУТ/ИС:ПозицияСписка"); ;
            //
            lg.is_osn1 = getNodeValue(l, "ИС:ИС/ИС:Основание");
            // Raw XPath that bypasses getPrefixes, so every step needs its own prefix.
            XmlNode tmp1 = l.SelectSingleNode("ИС:ИС/ВС:ВыработкаКалендарная", nsm);
            // This branch decides what writeLgot emits. Calendar data leaves is_chas1 null. The
            // hours branch sets is_chas1 to a value, or to "" even when ВыработкаВчасах is
            // missing, because getNodeValue returns "" for a null node.
            if (tmp1 == null)
            { // Часы, минуты
              tmp1 = l.SelectSingleNode("ИС:ИС/ВС:ВыработкаВчасах", nsm);
              lg.is_chas1 = getNodeValue(tmp1, "ВС:Часы");
              lg.is_min2 = getNodeValue(tmp1, "ВС:Минуты");
            }
            else
            { // месяцы, дни
              lg.is_mes3 = getNodeValue(tmp1, "ВС:ВсеМесяцы");
              lg.is_day4 = getNodeValue(tmp1, "ВС:ВсеДни");
            }
            //
            lg.dop_sve = getNodeValue(l, "ИС:ДопСведенияИС");
            //
            lg.vl_osn1 = getNodeValue(l, "ИС:ВЛ/ИС:Основание");
            // Same choice for the ВЛ block; the result drives the vl_chas1 test in writeLgot.
            tmp1 = l.SelectSingleNode("ИС:ВЛ/ВС:ВыработкаКалендарная", nsm);
            if(tmp1 == null)
            { // параллельно. часы, минуты
              tmp1 = l.SelectSingleNode("ИС:ВЛ/ВС:ВыработкаВчасах", nsm);
              lg.vl_chas1 = getNodeValue(tmp1, "ВС:Часы");
              lg.vl_min2 = getNodeValue(tmp1, "ВС:Минуты");
            }
            else
            { // параллельно. месяцы, дни
              lg.vl_mes3 = getNodeValue(tmp1, "ВС:ВсеМесяцы");
              lg.vl_day4 = getNodeValue(tmp1, "ВС:ВсеДни");
            }
            lg.vl_stavka5 = getNodeValue(l, "ИС:ВЛ/ИС:ДоляСтавки");

            sp2.listLgot.Add(lg);
          }

          listStazhPer.Add(sp2);
        }
      }

    }
    /// <summary>
    /// One СтажевыйПериод with its льготный entries in source order.
    /// </summary>
    private class StazhPeriod
    {
      public string per_s, per_po, categoria_zl;
      public List<LgotStazh> listLgot = new List<LgotStazh>();
    }
    /// <summary>
    /// Fields stay null unless the constructor of Person sets them; writeLgot uses null in is_chas1
    /// and vl_chas1 to choose the calendar form.
    /// </summary>
    private class LgotStazh
    {
      public string tu_osn1, tu_koef2,
        out_kod1, out_pos2,
        is_osn1,
        is_chas1, is_min2, is_mes3, is_day4,
        vl_osn1,
        vl_chas1, vl_min2, vl_mes3, vl_day4,
        vl_stavka5,
        dop_sve;
    }
    /// <summary>
    /// Writes one ЗЛ element: ФИО, СНИЛС, every stazh period, then ДатаУвольнения last, which is
    /// written even when empty.
    /// </summary>
    private void writeZL(Person p)
    {
      writeStart(w, "ЗЛ"); // сотрудник
      writeStart(w, "ФИО");
      write("УТ2:Фамилия", p.f);
      write("УТ2:Имя", p.i);
      write("УТ2:Отчество", p.o);
      w.WriteEndElement(); // ФИО
      write("СНИЛС", p.snils);

      foreach (StazhPeriod item in p.listStazhPer) // в списке может быть несколько льготных записей за одну дату. поэтому удобнее работать со списком, а не с массивом
        writeSP(item);

      // дата увольнения
      write("ДатаУвольнения", p.dateuvol);

      w.WriteEndElement(); // ЗЛ сотрудник
    }
    /// <summary>
    /// Период is written first, and КатегорияЗЛ comes after all ЛьготныйСтаж entries.
    /// </summary>
    private void writeSP(StazhPeriod sp)
    {
      writeStart(w, "СтажевыйПериод");
      w.WriteStartElement("ИС2:Период");
      write("УТ2:С", sp.per_s);
      write("УТ2:По", sp.per_po);
      w.WriteEndElement(); // Период

      foreach (LgotStazh item in sp.listLgot)
        writeLgot(item);

      write("КатегорияЗЛ", sp.categoria_zl);
      w.WriteEndElement(); // СтажевыйПериод
    }
    /// <summary>
    /// Writes the ТУ, ОУТ, ИС and ВЛ blocks for every entry, even when their values were absent in
    /// the source, so partial data still gets the full structure with empty elements.
    /// </summary>
    private void writeLgot(LgotStazh ls)
    {
      w.WriteStartElement("ИС2:ЛьготныйСтаж");

      w.WriteStartElement("ИС2:ТУ");
      write("ИС2:Основание", ls.tu_osn1);
      write("ИС2:Коэффициент", ls.tu_koef2);
      w.WriteEndElement(); // ТУ

      w.WriteStartElement("ИС2:ОУТ");
      write("ИС2:Код", ls.out_kod1);
      write("ИС2:ПозицияСписка", ls.out_pos2);
      w.WriteEndElement(); // ОУТ

      w.WriteStartElement("ИС2:ИС");
      write("ИС2:Основание", ls.is_osn1);
      // is_chas1 is null only when the source had ВыработкаКалендарная, so that case writes the
      // calendar form; otherwise hours and minutes are written.
      if(ls.is_chas1 != null)
      { // часы, мин (ими можно в таблице СЗВ-СТАЖ заменить дни)
        w.WriteStartElement("ВС2:ВыработкаВчасах");
        write("ВС2:Часы", ls.is_chas1);
        write("ВС2:Минуты", ls.is_min2);
        w.WriteEndElement();
      }
      else
      { // месяцы, дни.
        w.WriteStartElement("ВС2:ВыработкаКалендарная");
        write("ВС2:ВсеМесяцы", ls.is_mes3);
        write("ВС2:ВсеДни", ls.is_day4);
        w.WriteEndElement();
      }
      w.WriteEndElement(); // ИС

      write("ИС2:ДопСведенияИС", ls.dop_sve);

      w.WriteStartElement("ИС2:ВЛ");
      write("ИС2:Основание", ls.vl_osn1);
      // Same rule for ВЛ, based on vl_chas1.
      if (ls.vl_chas1 != null)
      { // часы, мин (ими можно в таблице СЗВ-СТАЖ заменить дни) 
        w.WriteStartElement("ВС2:ВыработкаВчасах");
        write("ВС2:Часы", ls.vl_chas1);
        write("ВС2:Минуты", ls.vl_min2);
        w.WriteEndElement();
      }
      else
      { // месяцы, дни.
        w.WriteStartElement("ВС2:ВыработкаКалендарная");
        write("ВС2:ВсеМесяцы", ls.vl_mes3);
        write("ВС2:ВсеДни", ls.vl_day4);
        w.WriteEndElement();
      }
      write("ИС2:ДоляСтавки", ls.vl_stavka5);
      w.WriteEndElement(); // ВЛ

      w.WriteEndElement(); // ЛьготныйСтаж
    }

    /// <summary>
    /// для декларирующего файла
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string getPrefixes(string s) 
    {
      // Prepended to every path step that has no colon. For example, "Период/УТ:С" becomes
      // "СЗВ-СТАЖ:Период/УТ:С". Unprefixed steps are trimmed; prefixed steps are kept as they are.
      string namespacePrefix = "СЗВ-СТАЖ:";

      string[] parts = s.Split('/');
      for (int i=0;i< parts.Length;i++)
      {
        string ch1 = parts[i].Trim();
        if (ch1.Contains(":"))
        {
          continue; // префикс уже указан
        }
        parts[i] = namespacePrefix + ch1;
      }
      //
      string res = string.Join("/", parts);
      //
      return res;
    }
    /// <summary>
    /// Resolves prefixes through nsmForWrite. nb must not be null, and the same holds for
    /// getNodeValue below.
    /// </summary>
    private XmlNodeList getNodes(XmlNode nb, string xp)
    {
      string xp1 = getPrefixes(xp);
      XmlNodeList res = nb.SelectNodes(xp1, nsmForWrite);
      return res;
    }

    /// <summary>
    /// Returns the InnerText of the first match only, so when a path matches several nodes the
    /// later ones are ignored; returns "" when nothing matches.
    /// </summary>
    public string getNodeValue(XmlNode nBase, string xp1)
    {
      string xp1_2 = getPrefixes(xp1);
      XmlNode tmpXmlNode = nBase.SelectSingleNode(xp1_2, nsmForWrite);
      if (tmpXmlNode == null)
        return "";
      else
        return tmpXmlNode.InnerText;
    }




  }
}
