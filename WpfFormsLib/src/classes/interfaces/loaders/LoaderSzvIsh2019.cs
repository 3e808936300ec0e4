/*
 * Converts an imported СЗВ-ИСХ document to newer namespaces in two steps. convert first rewrites
 * namespace URIs and prefixes in the serialized text and parses the result. replace then walks
 * every Основание under ОДВ-1/ОснованияДНП and swaps it for a copy built by getNewChild in the
 * СЗВ-ИСХ namespace, with ОУТ entries rebuilt there as well. Lookups use getPrefixes and
 * nsmForWrite, which convert sets before it calls replace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.classes.interfaces.loaders
{
  /// <summary>
  /// Приемка отчета СЗВ-ИСХ с переводом в версию 2018-11-20.
  /// </summary>
  public class LoaderSzvIsh2019 :IFormLoader
  {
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
    private List<OsnovanieDNP> listOsnovanieDnp = new List<OsnovanieDNP>();

    public LoaderSzvIsh2019()
    {

    }
    /// <summary>
    /// Maps the СЗВ-ИСХ and ИС4 prefixes to the namespaces the rewritten text uses; getNodes and
    /// getNewChild need convert to set it first.
    /// </summary>
    XmlNamespaceManager nsmForWrite;

    public XmlDocument convert(XmlDocument docImporting1, WpfFormsLib.forms.proc2018_hierar proc1)
    {
      // A source that already declares УТ2 is returned unchanged.
      if (docImporting1.OuterXml.Contains("xmlns:УТ2")) // если файл уже сохранен из улучшенного редактора данных, то просто пропустить как есть
      {
        return docImporting1;
      }

      XmlDocument doc1_dop = proc1.getDoc();
      List<WpfFormsLib.classes.editor.NamespaceInfo> ns0 = proc1.readNamespaces(proc1.getDoc()); // пространства имен

      // пространства имен для чтения преобразованного файла
      nsmForWrite = new XmlNamespaceManager(docImporting1.NameTable);
      nsmForWrite.AddNamespace("СЗВ-ИСХ", "http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20");
      nsmForWrite.AddNamespace("ИС4", "http://пф.рф/ВС/ИС/типы/2018-11-20");

      // The rewrite is plain text replacement over the whole serialized document. Namespace URIs
      // and declarations change first, and then every prefix occurrence, including any inside text
      // content. Two of the declarations are removed outright.
      string t1 = docImporting1.OuterXml.Replace("http://пф.рф/ВС/СЗВ-ИСХ/2017-01-01", "http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20");
      string t2 = t1.Replace("xmlns:УТ=\"http://пф.рф/унифицированныеТипы/2014-01-01\"", "xmlns:УТ2=\"http://пф.рф/УТ/2017-08-21\"");
      string t3 = t2.Replace("xmlns:ИС=\"http://пф.рф/ВС/типыИС/2017-01-01\"", "xmlns:ИС4=\"http://пф.рф/ВС/ИС/типы/2018-11-20\"");
      string t4 = t3.Replace("xmlns:ВС=\"http://пф.рф/ВС/типы/2014-01-01\"", "xmlns:ВС2=\"http://пф.рф/ВС/типы/2017-10-23\"");
      string t5 = t4.Replace("xmlns:АФ=\"http://пф.рф/АФ\"", "");
      string t6 = t5.Replace("xmlns:АФ2=\"http://пф.рф/АФ/2016-06-21\"", "xmlns:АФ4=\"http://пф.рф/АФ/2017-08-21\"");
      string t7 = t6.Replace("xmlns:РВ=\"http://пф.рф/ВС/типыРВ/2014-01-01\"", "");
      // Both АФ and АФ2 become АФ4, and the only АФ4 declaration comes from rewriting the АФ2 one.
      string t8 = t7.Replace("АФ:", "АФ4:").Replace("АФ2:", "АФ4:").Replace("УТ:", "УТ2:").Replace("ИС:", "ИС4:").Replace("ВС:", "ВС2:");

      XmlDocument analData = new XmlDocument();
      // LoadXml throws if the rewritten text still uses a prefix that no declaration covers.
      analData.LoadXml(t8);

      // основания ДНП: элементы Основание перевести в пространство имен СЗВ-ИСХ
      XmlNodeList nodesOsnDnp = getNodes(analData.DocumentElement, "ОДВ-1/ОснованияДНП");
      // Must run after the rewrite, because it finds Основание by the ИС4 prefix.
      replace(nodesOsnDnp);

      // Reloading from the root element's OuterXml yields a fresh document without the XML
      // declaration.
      string xml1 = analData.DocumentElement.OuterXml;

      XmlDocument doc0 = new XmlDocument();
      doc0.LoadXml(xml1);

      return doc0;
    }

    /// <summary>
    /// Each Основание is replaced in place, so it keeps its position among the siblings under its
    /// ОснованияДНП.
    /// </summary>
    private void replace(XmlNodeList nodesOsnDnp)
    {
      for (int i = 0; i < nodesOsnDnp.Count; i++)
      {
        XmlNode nOsnDnp = nodesOsnDnp[i];
        XmlNodeList osnovanMain = getNodes(nOsnDnp, "ИС4:Основание");
        for (int k = 0; k < osnovanMain.Count; k++)
        {
          XmlNode new1 = getNewChild(osnovanMain[k]);
          nOsnDnp.ReplaceChild(new1, osnovanMain[k]);
        }
      }
    }

    /// <summary>
    /// новый элемент Основание с перенесенными дочерними элементами
    /// </summary>
    /// <param name="currentItem"></param>
    /// <returns></returns>
    private XmlNode getNewChild(XmlNode currentItem)
    {
      XmlNode tmpItem;

      // The new element takes the СЗВ-ИСХ namespace, and the original children are moved into it
      // one by one.
      tmpItem = currentItem.OwnerDocument.CreateElement("СЗВ-ИСХ", "Основание", "http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20");
      while (true)
      {
        // Requires at least one child node: each pass detaches the first child, and the loop stops
        // once none are left.
        XmlNode po = currentItem.RemoveChild(currentItem.ChildNodes[0]);
        // ОУТ is rebuilt rather than moved: the texts of Код and ПозицияСписка are copied into new
        // СЗВ-ИСХ elements, each only if present. All other children move unchanged.
        if (po.Name == "ИС4:ОУТ")
        {
          XmlNode codeE = po.SelectSingleNode("ИС4:Код", nsmForWrite);
          XmlNode posE = po.SelectSingleNode("ИС4:ПозицияСписка", nsmForWrite);
          po = currentItem.OwnerDocument.CreateElement("СЗВ-ИСХ", "ОУТ", "http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20");
          if (codeE != null)
          {
            XmlNode tmp1 = currentItem.OwnerDocument.CreateElement("СЗВ-ИСХ", "Код", "http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20");
            tmp1.InnerText = codeE.InnerText;
            po.AppendChild(tmp1);
          }
          if (posE != null)
          {
            XmlNode tmp1 = currentItem.OwnerDocument.CreateElement("СЗВ-ИСХ", "ПозицияСписка", "http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20");
            tmp1.InnerText = posE.InnerText;
            po.AppendChild(tmp1);
          }
        }
        tmpItem.AppendChild(po);
        if (currentItem.ChildNodes.Count == 0)
        {
          break;
        }
      }



      return tmpItem;
    }
    /// <summary>
    /// для декларирующего файла
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string getPrefixes(string s)
    {
      // Same prefixing as in the СТАЖ loader but with СЗВ-ИСХ; for example, "ОДВ-1/ОснованияДНП"
      // becomes "СЗВ-ИСХ:ОДВ-1/СЗВ-ИСХ:ОснованияДНП".
      string namespacePrefix = "СЗВ-ИСХ:";

      string[] parts = s.Split('/');
      for (int i = 0; i < parts.Length; i++)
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
    private XmlNodeList getNodes(XmlNode nb, string xp)
    {
      string xp1 = getPrefixes(xp);
      XmlNodeList res = nb.SelectNodes(xp1, nsmForWrite);
      return res;
    }
    private XmlNode getNode(XmlNode nb, string xp)
    {
      string xp1 = getPrefixes(xp);
      XmlNode res = nb.SelectSingleNode(xp1, nsmForWrite);
      return res;
    }
    
    /// <summary>
    /// Returns the first match's InnerText, or "" when nothing matches.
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
