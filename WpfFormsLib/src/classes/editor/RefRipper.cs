/*
 * Reads one reference list from an XML file loaded once in the constructor and flattens it into
 * text, one "key-value" line per key. The constructor binds the "z" prefix used by every XPath
 * query in getData, so getData can be called any number of times on the same loaded document.
 */
using CommonLib;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace WpfFormsLib.classes.editor
{
	public class RefRipper
	{
		private XmlNamespaceManager nsm;
		private XmlDocument doc;

		public RefRipper(string fn)
		{
			doc = new XmlDocument();
			doc.Load(fn);

			nsm = new XmlNamespaceManager(doc.NameTable);
			nsm.AddNamespace("z", "http://пф.рф/АФ");
		}
		/// <summary>
		/// Вернуть строку из данных справочника
		/// </summary>
		/// <param name="sprIndex">Индекс справочника, начиная с нуля</param>
		/// <param name="fil">Фильтр код сведения по которому возвращать данные</param>
		/// <param name="cnt">вернет количество элементов</param>
		public string getData(int sprIndex, string fil, out int cnt)
		{
			// XPath positions are 1-based, so sprIndex 0 selects z:Справочник[1], the first
			// Справочник child of the root element.
			XmlNode spr = doc.DocumentElement.SelectSingleNode(string.Format("z:Справочник[{0}]", sprIndex + 1), nsm);
			XmlNodeList keys = spr.SelectNodes("z:Ключ", nsm);
			List<MyPair> pairs = new List<MyPair>();
			foreach (XmlNode key in keys)
			{
				string keyCode = key.Attributes["Код"].Value;
				XmlNodeList valuesList = key.SelectNodes("z:Значение", nsm);

				XmlNode value;
				// A key with a single Значение uses it whatever fil is; only keys with several
				// values are narrowed to the Значение whose Код attribute equals fil.
				if (valuesList.Count == 1)
				{
					value = valuesList[0];
				}
				else
				{
					value = key.SelectSingleNode("z:Значение[@Код='" + fil + "']", nsm);
				}
				string valueCode = value.InnerText;

				MyPair mp = new MyPair()
				{
					ke = keyCode,
					va = valueCode
				};
				pairs.Add(mp);
			}

			StringBuilder sb = new StringBuilder();
			pairs.ForEach((pr) =>
			{
				// Dashes inside a key become #MINUS#, so the first '-' on each line always
				// separates key from value; for example key "A-1" with value "x" gives the line
				// "A#MINUS#1-x".
				pr.ke = pr.ke.Replace("-", "#MINUS#");
				sb.AppendLine(pr.ke + "-" + pr.va);
			});

			// cnt is the number of Ключ elements, which is also the number of lines; with no keys
			// the result is an empty string and cnt is 0.
			cnt = pairs.Count;
			string rets = sb.ToString();
			return rets;
		}
		class MyPair
		{
			public string ke;
			public string va;

			public override string ToString()
			{
				return ke + ", " + va;
			}
		}
	}
}
