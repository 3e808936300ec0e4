/*
 * Holds one form field's settings as strings and renders them in three formats: a pipe-separated
 * line, an XML item element with one attribute per setting, and an HTML table row. The static
 * header row, getHtmlRow, getSerialized and writeNode all list the same nine settings in the same
 * order, so the HTML columns line up with their headings. Z, Number, element and tabitem take no
 * part in any of these outputs.
 */
using System.Text;
using System.Windows.Controls;
using System.Windows;
using CommonWpfLib;
using WpfFormsLib.classes.fake;
using System.Xml;
using CommonLib;

namespace WpfFormsLib.classes.editor.win
{
	public class FakeFieldInfo
	{
		/// <summary>
		/// С заглавной!
		/// </summary>
		public const string LABEL = "Label";
		public string TagName { get; set; }
		public string Razdel { get; set; }
		public string Formula { get; set; }
		public string Check { get; set; }

		public string Z { get; set; }
		public string CondiReq { get; set; }
		public string Type1 { get; set; }
		public string Checkers { get; set; }

		public string restr { get; set; }

		/// <summary>
		/// Joins six settings with no separator, so a single substring search covers them all. Null
		/// parts count as empty, and a match can span two adjacent settings.
		/// </summary>
		internal string getFind()
		{
			return Formula + Check + CondiReq + Checkers + RefText + restr;
		}

		public UIElement element { get; set; }
		public TabItem tabitem { get; set; }

		public string RefText { get; set; }

		/// <summary>
		/// Nine values separated by '|'. With TagName "a", Razdel "b" and the rest null, the result
		/// is "a|b|||||||"; a '|' inside a value is not escaped.
		/// </summary>
		internal string getSerialized()
		{
			return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}", TagName, Razdel, Type1, Formula, Check, CondiReq, RefText, restr, Checkers);
		}

		/// <summary>
		/// Writes a single item element into a writer owned by the caller, which places it inside
		/// its own document; XmlTextWriter escapes the attribute values.
		/// </summary>
		internal void writeNode(System.Xml.XmlTextWriter w)
		{
			w.WriteStartElement("item");
			w.WriteAttributeString("TagName", this.TagName);
			w.WriteAttributeString("Razdel", this.Razdel);
			w.WriteAttributeString("Type1", this.Type1);

			w.WriteAttributeString("Formula", this.Formula);
			w.WriteAttributeString("Check", this.Check);
			w.WriteAttributeString("CondiReq", this.CondiReq);
			w.WriteAttributeString("RefText", this.RefText);
			w.WriteAttributeString("restr", this.restr);
			w.WriteAttributeString("Checkers", this.Checkers);
			w.WriteEndElement();
		}


		public static string getHtmlRowHeadre()
		{
			StringBuilder sb = new StringBuilder("<tr>");

			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "TagName");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "Razdel");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "Type1");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "Formula");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "Check");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "CondiReq");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "RefText");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "restr");
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", "Checkers");
			sb.AppendLine("</tr>");
			return sb.ToString();
		}

		internal string getHtmlRow()
		{
			StringBuilder sb = new StringBuilder("<tr>");

			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", TagName);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", Razdel);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", Type1);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", Formula);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", Check);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", CondiReq);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", RefText);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", restr);
			sb.AppendFormat(@"<td style='width: 10%;' >{0}</td>", Checkers);
			sb.AppendLine("</tr>");
			return sb.ToString();
		}

		public int Number { get; set; }
	}
}
