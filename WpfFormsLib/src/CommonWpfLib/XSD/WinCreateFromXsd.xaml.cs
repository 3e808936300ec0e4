/*
 * Wraps a pasted XSD fragment in a fixed schema template, parses it, and shows the restriction
 * string and its decoded facets. The run method puts the tb1 text in place of the marker in stub
 * and encodes the result with code page 1251. It parses those bytes with CommonLib.XSD.Parser and
 * builds an XsdNodeInfo from the first attribute found. If that attribute has facets, tb2 gets the
 * PanelCreateRestrict.getWhole string and tb3 gets the decoded facets, one per line.
 * getEncodedString hands tb2 to the caller after OK closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CommonWpfLib.XSD
{
	/// <summary>
	/// Interaction logic for WinCreateFromXsd.xaml
	/// </summary>
	public partial class WinCreateFromXsd : Window
	{
		/// <summary>
		/// The fragment replaces the "&lt;!-- 1 --&gt;" marker inside xs:complexType, so it must be
		/// valid complexType content, for example an xs:attribute like the one in tst.
		/// </summary>
		string stub = "<?xml version='1.0' encoding='windows-1251'?>\r\n<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns:sch='http://purl.oclc.org/dsdl/schematron' xmlns:usch='http://www.unisoftware.ru/schematron-extensions' xmlns:sql='urn:schemas-microsoft-com:mapping-schema' elementFormDefault='qualified' attributeFormDefault='unqualified'>\r\n"+
			"<xs:element name='Файл'>\r\n" +
			"\r\n<xs:annotation>\r\n\t\t\t<xs:documentation>1</xs:documentation>\r\n\t\t</xs:annotation>\r\n\t\t<xs:complexType>\r\n<!-- 1 -->\t\t\r\n\t</xs:complexType>\r\n" +
			"</xs:element>\r\n" +
			"</xs:schema>";
		public WinCreateFromXsd()
		{
			InitializeComponent();
			this.Width = 800;
			this.Height = 600;
		}
		void run()
		{
			try
			{
				System.Text.Encoding enc = System.Text.Encoding.GetEncoding(1251);
				string s = stub.Replace("<!-- 1 -->", tb1.Text);
				// The bytes use the same code page the XML declaration in stub names, so the
				// parser decodes the Cyrillic names correctly.
				byte[] b = enc.GetBytes(s);
				System.IO.MemoryStream ms = new System.IO.MemoryStream(b);
				CommonLib.XSD.Parser xparse = new CommonLib.XSD.Parser(ms);
				Dictionary<string, System.Xml.Schema.XmlSchemaAttribute> map = xparse.getMapAtribs();
				// Only the first entry of the attribute map is used, and an empty map makes First
				// throw into the catch below.
				CommonLib.XSD.XsdNodeInfo b1 = new CommonLib.XSD.XsdNodeInfo(map[Enumerable.First(map).Key], xparse);
				// Without facets, tb2 and tb3 keep whatever they held before.
				if (b1.IsHasFacets)
				{
					string rs = PanelCreateRestrict.getWhole(b1);
					tb2.Text = rs;
					var lst = WpfFormsLib.classes.TextBox1.getDecodedFacets(rs);
					tb3.Text = string.Join("\r\n", lst);
					
				}
			}
			catch (Exception ex)
			{
				// Parse errors and a missing attribute end here, and no output box is changed.
				WpfFormsLib.engineLib.runEx(ex);
			}
		}
		/// <summary>
		/// tst is a sample attribute that Button_Click_2 loads into tb1: a string restriction with
		/// length 2 and two enumeration values.
		/// </summary>
		string tst = "<xs:attribute name='Период' use='required'>\r\n" +
					"\t\t\t\t\t\t\t<xs:annotation>\r\n" +
					"\t\t\t\t\t\t\t\t<xs:documentation>Налоговый период (код)</xs:documentation>\r\n" +
					"\t\t\t\t\t\t\t</xs:annotation>\r\n" +
					"\t\t\t\t\t\t\t<xs:simpleType>\r\n" +
					"\t\t\t\t\t\t\t\t<xs:restriction base='xs:string'>\r\n" +
					"\t\t\t\t\t\t\t\t\t<xs:length value='2'/>\r\n" +
					"\t\t\t\t\t\t\t\t\t<xs:enumeration value='01'/>\r\n" +
					"\t\t\t\t\t\t\t\t\t<xs:enumeration value='02'/>\r\n" +
					"\t\t\t\t\t\t\t\t</xs:restriction>\r\n" +
					"\t\t\t\t\t\t\t</xs:simpleType>\r\n" +
					"\t\t\t\t\t\t</xs:attribute>";

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			tb1.Text = Clipboard.GetText();
		}

		private void createRestrictChain_Click(object sender, RoutedEventArgs e)
		{
			run();
		}

		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			tb1.Text = tst;
		}
		/// <summary>
		/// Returns tb2 as it stands, either the output of run or the user's later edits.
		/// </summary>
		public string getEncodedString()
		{
			return tb2.Text;
		}

		private void PanelOkCancel_OnOkClick(object obj)
		{
			DialogResult = true;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(tb2.Text);
		}
	}
}
