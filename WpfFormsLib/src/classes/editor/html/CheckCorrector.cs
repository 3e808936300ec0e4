/*
 * Rewrites check formulas in a form XML document so that C#-style expressions become JavaScript,
 * editing the document in place. correctCsharpCheckers picks four element tags. correctOne finds
 * the formula-bearing attributes and checker nodes under each of them. getCorrected then applies
 * the shared ordered replacement table, either to the formula itself or, for a #name# reference,
 * to the script of that name under java/item.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace WpfFormsLib.classes.editor.html
{
	/// <summary>
	/// замена чеков с неправильным синтаксисом на правильный js
	/// </summary>
	public static class CheckCorrector
	{
		/// <summary>
		/// Plain substring replacements, applied first to last, and the order matters:
		/// x.Replace(".",",") first becomes x.replace(".",","), which the last pair then removes,
		/// leaving x.
		/// </summary>
		static List<Tuple<string, string>> list = new List<Tuple<string, string>>()
		{
			new Tuple<string,string>("long.Parse(","Number("),
			new Tuple<string,string>("long.Parse (","Number("),
			new Tuple<string,string>("int.Parse(","Number("),
			new Tuple<string,string>("double.Parse(","Number("),
			new Tuple<string,string>(".Round(",".round("),
			new Tuple<string,string>(".Replace(",".replace("),
			new Tuple<string,string>("]L","]"),
			new Tuple<string,string>("]d","]"),
			new Tuple<string,string>(".Length",".length"),
			new Tuple<string,string>(".Substring",".substr"),
			new Tuple<string,string>("(long)",""),
			new Tuple<string,string>(".replace(\".\",\",\")",""),
		};

		public static void correctCsharpCheckers(XmlDocument doc)
		{
			correctOne(doc, "TextBoxFake");
			correctOne(doc, "RefBoxFake");
			correctOne(doc, "DateTimeFake");
			correctOne(doc, "GridSplittered2");
		}

		private static void correctOne(XmlDocument doc, string tag)
		{
			var aa1 = doc.GetElementsByTagName(tag);
			for (int i = 0; i< aa1.Count;i++)
			{
				XmlNode sss = aa1[i];
				var att = sss.Attributes["Check"];
				if (att!=null)
				{
					att.Value = getCorrected(att.Value, doc);
				}
				att = sss.Attributes["CheckFormula"];
				if (att != null)
				{
					att.Value = getCorrected(att.Value, doc);
				}
				att = sss.Attributes["CondiReq"];
				if (att != null)
				{
					att.Value = getCorrected(att.Value, doc);
				}

				// The formula attribute of every checker child is rewritten too. For
				// GridSplittered2 a checker can be processed twice, once for this attribute and
				// once for its text below.
				var abb = sss.SelectNodes("checkers/checker/@formula");
				for (int j = 0; j < abb.Count; j++)
				{
					abb[j].Value = getCorrected(abb[j].Value, doc);
				}

				//для сводной таблицы - дополнительный процессинг - чеки зашиты в тело
				if (tag == "GridSplittered2")
				{
					abb = sss.SelectNodes("checkers/checker");
					for (int j = 0; j < abb.Count; j++)
					{
						XmlNode checker = abb[j];
						if (!string.IsNullOrWhiteSpace(checker.InnerText))
						{
							checker.InnerText =  getCorrected(checker.InnerText, doc);
						}
					}
				}
			}
		}

		/// <summary>
		/// функция обработки строки формулы
		/// </summary>
		/// <param name="sss"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		private static string getCorrected(string sss, XmlDocument doc)
		{
			sss = sss.Trim();
			//если формула является внешним скриптом - то скорректрировать его
			if (sss.StartsWith("#") && sss.EndsWith("#"))
			{
				// The reference text is returned unchanged and only the matching script's text is
				// rewritten. A reference that finds no script is left as it is, and every
				// reference to the same script runs the table over that script again.
				var checkName = sss.Trim(new char[] {'#'});
				var js = doc.DocumentElement.SelectSingleNode("java/item[@name='" + checkName + "']");
				if (js != null)
				{
					foreach (var a in list)
					{
						js.InnerText = js.InnerText.Replace(a.Item1, a.Item2);
					}

				}

				return sss;
			}
			else
			{
				foreach (var a in list)
				{
					sss = sss.Replace(a.Item1, a.Item2);
				}
				return sss;
			}
		}


	}
}
