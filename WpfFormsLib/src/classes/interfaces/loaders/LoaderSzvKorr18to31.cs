/*
 * Converts an imported СЗВ-КОРР document to newer namespaces by text replacement on its serialized
 * XML, then parses the result into a new document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.classes.interfaces.loaders
{
  /// <summary>
  /// Приемка отчета о корректировке версии 2017-01-01 с переводом в версию 2018-03-22.
  /// </summary>
  public class LoaderSzvKorr18to31 :IFormLoader
  {
    public XmlDocument convert(XmlDocument docImporting1, WpfFormsLib.forms.proc2018_hierar proc1)
    {
      // A source that already uses the target СЗВ-КОРР namespace is returned unchanged.
      if (docImporting1.OuterXml.Contains("http://пф.рф/ВС/СЗВ-КОРР/2018-03-22")) // если файл уже сохранен из улучшенного редактора данных, то просто пропустить как есть
      {
        return docImporting1;
      }
      //
      XmlDocument doc1 = proc1.getDoc();
      //
      List<WpfFormsLib.classes.editor.NamespaceInfo> ns0 = proc1.readNamespaces(proc1.getDoc()); // пространства имен
      //
      string t1 = docImporting1.OuterXml.Replace("http://пф.рф/ВС/СЗВ-КОРР/2017-01-01", "http://пф.рф/ВС/СЗВ-КОРР/2018-03-22");
      // Declarations are rewritten or removed first. The last replacement renames every prefix
      // occurrence as plain text, including any inside text content.
      string t2 = t1.Replace("xmlns:УТ=\"http://пф.рф/унифицированныеТипы/2014-01-01\"", "xmlns:УТ2=\"http://пф.рф/УТ/2017-08-21\"");
      string t3 = t2.Replace("xmlns:ИС=\"http://пф.рф/ВС/типыИС/2017-01-01\"", "xmlns:ИС4=\"http://пф.рф/ВС/ИС/типы/2018-11-20\"");
      string t4 = t3.Replace("xmlns:ВС=\"http://пф.рф/ВС/типы/2014-01-01\"", "xmlns:ВС2=\"http://пф.рф/ВС/типы/2017-10-23\"");
      string t5 = t4.Replace("xmlns:АФ=\"http://пф.рф/АФ\"", "");
      string t6 = t5.Replace("xmlns:АФ2=\"http://пф.рф/АФ/2016-06-21\"", "xmlns:АФ4=\"http://пф.рф/АФ/2017-08-21\"");
      string t7 = t6.Replace("xmlns:РВ=\"http://пф.рф/ВС/типыРВ/2014-01-01\"", "");
      string t8 = t7.Replace("АФ:", "АФ4:").Replace("АФ2:", "АФ4:").Replace("УТ:", "УТ2:").Replace("ИС:", "ИС4:").Replace("ВС:", "ВС2:");
      //
      XmlDocument doc1a = new XmlDocument();
      // LoadXml throws if a prefix in the rewritten text is left without a declaration.
      doc1a.LoadXml(t8);

      return doc1a;
    }
  }
}
