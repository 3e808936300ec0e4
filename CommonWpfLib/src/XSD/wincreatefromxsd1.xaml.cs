/*
 * Turns a pasted XSD fragment into an encoded restriction string and applies schema facets to WPF
 * text boxes. A bare restriction is first wrapped in an attribute with an inline simple type. The
 * result is dropped into a stub schema as content of the root element's complex type, encoded in
 * code page 1251 and parsed by Parser. The first attribute found is wrapped in XsdNodeInfo; when
 * it has facets, PanelCreateRestrict produces the encoded chain and its decoded lines. The window
 * shows input, encoded and decoded text in tb1, tb2 and tb3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Schema;
using System.Xml;
using System.Reflection;
using System.IO;
using CommonLib.XSD;
using CommonLib;
using CommonWpfLib.forms;

namespace CommonWpfLib.XSD
{
	public partial class WinCreateFromXsd1 : Window
	{
		/// <summary>
		/// Head and tail of the same stub schema as stub, split where its placeholder sits, so
		/// content can be put between them.
		/// </summary>
		public static string stubBegin = @"<?xml version='1.0' encoding='windows-1251'?>
<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns:sch='http://purl.oclc.org/dsdl/schematron' xmlns:usch='http://www.unisoftware.ru/schematron-extensions' xmlns:sql='urn:schemas-microsoft-com:mapping-schema' elementFormDefault='qualified' attributeFormDefault='unqualified'>
<xs:element name='Файл'>

<xs:annotation>
			<xs:documentation>1</xs:documentation>
		</xs:annotation>
		<xs:complexType>";

		public static string stubEnd = @"
	</xs:complexType>
</xs:element>
</xs:schema>";

		/// <summary>
		/// The "&lt;!-- 1 --&gt;" comment is the placeholder getStubSchemaText replaces; whatever
		/// goes there becomes content of the root element's complex type.
		/// </summary>
		static string stub = @"<?xml version='1.0' encoding='windows-1251'?>
<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns:sch='http://purl.oclc.org/dsdl/schematron' xmlns:usch='http://www.unisoftware.ru/schematron-extensions' xmlns:sql='urn:schemas-microsoft-com:mapping-schema' elementFormDefault='qualified' attributeFormDefault='unqualified'>
<xs:element name='Файл'>

<xs:annotation>
			<xs:documentation>1</xs:documentation>
		</xs:annotation>
		<xs:complexType>
<!-- 1 -->		
	</xs:complexType>
</xs:element>
</xs:schema>";

		/// <summary>
		/// Sample attribute with an enumeration restriction, loaded into the input box by
		/// tst_Click.
		/// </summary>
		string tst = @"<xs:attribute name='Период' use='required'>
							<xs:annotation><xs:documentation>1</xs:documentation></xs:annotation>
							<xs:simpleType>
								<xs:restriction base='xs:string'>
									<xs:length value='2'/>
									<xs:enumeration value='01'/>
									<xs:enumeration value='02'/>
								</xs:restriction>
							</xs:simpleType>
						</xs:attribute>";
		string tst1 = @"<xs:simpleType name='ТипТипОДВ-1'>
		<xs:annotation>
			<xs:documentation>Тип сведений ОДВ-1. Возможные значения: 
			0 - исходная, 
			1 - корректирующая,
			2 - отменяющая.</xs:documentation>
		</xs:annotation>
		<xs:restriction base='xs:integer'>
			<xs:enumeration value='0'/>
			<xs:enumeration value='1'/>
			<xs:enumeration value='2'/>
		</xs:restriction>
	</xs:simpleType>";

		
		/// <summary>
		/// Bare restriction sample loaded by testSimple_Click; prepareText wraps it in tstAtr
		/// before parsing.
		/// </summary>
		string tst2 = @"<xs:restriction base='xs:integer'>
			<xs:enumeration value='0'/>
			<xs:enumeration value='1'/>
			<xs:enumeration value='2'/>
		</xs:restriction>";
		
		/// <summary>
		/// Wrapper used by prepareText: a required attribute with an inline simple type whose
		/// content replaces the placeholder.
		/// </summary>
		static string tstAtr = @"<xs:attribute name='Период' use='required'>
							<xs:annotation><xs:documentation>1</xs:documentation></xs:annotation>
							<xs:simpleType>
								<!-- 1 -->
							</xs:simpleType>
						</xs:attribute>";

		/// <summary>
		/// Same wrapper for prepareTextPublic, but with a marker in place of a real attribute name.
		/// </summary>
		static string tstAtr3 = @"<xs:attribute name='###name_of_atrib###' use='required'>
							<xs:annotation><xs:documentation>1</xs:documentation></xs:annotation>
							<xs:simpleType>
								<!-- 1 -->
							</xs:simpleType>
						</xs:attribute>";
		public WinCreateFromXsd1()
		{
			InitializeComponent();
			this.Width = 800;
			this.Height = 600;

		}
		/// <summary>
		/// Any exception, including parse errors, is shown in a message box instead of propagating,
		/// and tb2 and tb3 then keep their previous text.
		/// </summary>
		void run()
		{
			try
			{
				string sCoded,sDecoded;
				run(tb1.Text, out sCoded, out sDecoded);
				tb2.Text = sCoded;
				tb3.Text = sDecoded;
			}
			catch (Exception ex)
			{
				MessageBox1.Show(ex.ToString());
			}
		}
		/// <summary>
		/// Example: "&lt;xs:restriction base='xs:string'/&gt;" is wrapped as the fixed-name
		/// attribute from tstAtr and then placed inside the stub's complex type.
		/// </summary>
		public static string getStubSchemaText(string xsdFragment)
		{
			string s1 = prepareText(xsdFragment);
			return stub.Replace("<!-- 1 -->", s1);

		}
		public static void run(string xsdFragment, out string sCoded, out string sDecoded)
		{
			run(xsdFragment, out sCoded, out sDecoded,null);
		}
		/// <summary>
		/// Both outputs start empty and stay empty when the first attribute has no facets;
		/// docShema1 is passed straight to Parser and may be null.
		/// </summary>
		public static void run(string xsdFragment, out string sCoded, out string sDecoded,XmlDocument docShema1)
		{


			sCoded = "";
			sDecoded = "";
			var enc = System.Text.Encoding.GetEncoding(1251);
			// Only tag prefixes are rewritten, so xsd: elements match the xs: prefix bound in the
			// stub; attribute values such as base='xsd:string' are left as they are.
			xsdFragment = xsdFragment.Replace("<xsd:", "<xs:").Replace("</xsd:", "</xs:");

			string sSchema = getStubSchemaText(xsdFragment);
			// Code page 1251 matches the encoding named in the stub's XML declaration.
			var b = enc.GetBytes(sSchema);
			MemoryStream ms = new MemoryStream(b);

			Parser p = new Parser(ms,docShema1);
			var dictAtrs = p.getMapAtribs();
			// Only the first entry of the attribute map is used; an empty map makes First throw
			// InvalidOperationException.
			XsdNodeInfo xsdAtrib = new XsdNodeInfo(dictAtrs[dictAtrs.First().Key], p);
			if (xsdAtrib.IsHasFacets)
			{
				string s1 = PanelCreateRestrict.getWhole(xsdAtrib);
				sCoded = s1;
				// The decoded lines are derived from the encoded string, not from xsdAtrib.
				List<string> listDecoded = PanelCreateRestrict.getDecodedFacets(s1);
				sDecoded = string.Join("\r\n", listDecoded);
			}

		}
		/// <summary>
		/// Unlike run, this does not rewrite the xsd: prefix, so a wrapped xsd:restriction keeps it
		/// inside the xs: wrapper; input not starting with a restriction is only trimmed.
		/// </summary>
		public static string prepareTextPublic(string p)
		{
			p = p.Trim();
			if (p.StartsWith("<xs:restriction") || p.StartsWith("<xsd:restriction"))
			{
				p = tstAtr3.Replace("<!-- 1 -->", p);
			}
			return p;
		}
		static string prepareText(string p)
		{
			p = p.Trim();
			if (p.StartsWith("<xs:restriction") || p.StartsWith("<xsd:restriction"))
			{
				p = tstAtr.Replace("<!-- 1 -->", p);
			}
			return p;
		}
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Clipboard.GetText returns an empty string when the clipboard holds no text, which
			// clears the input.
			tb1.Text = Clipboard.GetText();
		}
		private void createRestrictChain_Click(object sender, RoutedEventArgs e)
		{
			this.run();
		}

		private void tst_Click(object sender, RoutedEventArgs e)
		{
			tb1.Text = tst;
		}
		public string getEncodedString() 
		{
			return tb2.Text;
		}

		/// <summary>
		/// Setting DialogResult closes the window when it was opened with ShowDialog;
		/// getEncodedString still returns tb2's text afterwards.
		/// </summary>
		private void PanelOkCancel_OnOkClick(object obj)
		{
			this.DialogResult = true;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(tb2.Text);
		}

		private void testSimple_Click(object sender, RoutedEventArgs e)
		{
			tb1.Text = tst2;
		}

	}

	public class XsdNodeInfoWpf : XsdNodeInfo
	{
		public XsdNodeInfoWpf(object o)
			:base(o)
        {
        }
        public XsdNodeInfoWpf(object o,string s)
			:base(o,s)
        {
        }
		/// <summary>
		/// Does nothing when the node has no facets.
		/// </summary>
		public void preset(TextBox tb)
		{
			if (IsHasFacets)
			{
				setStartRestrictsToTextBox(tb, listFacets);
			}


			
		}
		/// <summary>
		/// Facet types map to TextBox properties by name: XmlSchemaMaxLengthFacet becomes
		/// "MaxLength", which TextBox has, so its value is set directly. Only numeric facets are
		/// used, values must parse as int or int.Parse throws, and a later facet overwrites a
		/// MaxLength set by an earlier one.
		/// </summary>
		public static void setStartRestrictsToTextBox(TextBox tb, List<XmlSchemaFacet> listFacets1)
		{

			bool hasFraction=false;
			// First pass: a fractionDigits facet means one extra character is needed for the
			// decimal separator.
			listFacets1.ForEach(f =>
				{
					if (f is XmlSchemaFractionDigitsFacet) hasFraction = true;
				}
				);
			
			listFacets1.ForEach(f =>
				{
					if (f is XmlSchemaNumericFacet)
					{
						string title = f.GetType().Name.Substring("XmlSchema".Length);
						title = title.Substring(0, title.Length - "Facet".Length);


						var pi = tb.GetType().GetProperty(title);
						if (pi != null)
						{
							pi.SetValue(tb, int.Parse(f.Value), null);
						}
						else
						{
							// totalDigits has no TextBox property; e.g. totalDigits 5 with
							// fractionDigits 2 gives MaxLength 6. Numeric facets with neither a
							// property nor a branch here, such as fractionDigits and minLength,
							// are ignored.
							if (title == "TotalDigits")
							{
								int k = 0;
								if (hasFraction) k = 1;
								tb.MaxLength = int.Parse(f.Value)+k;
							}
							else if (title == "Length")
							{
								tb.MaxLength = int.Parse(f.Value);
							}
						}




					}
				}
				);

		}
		/// <summary>
		/// Builds in code a schema with a decimal RatingType limited to two total and one fraction
		/// digit, and a movie element whose rating attribute uses it. It then compiles the schema,
		/// printing validation messages, and writes it to the console with the xs prefix.
		/// </summary>
		public static void Main()
		{
			// <!-- SCHEMA -->
			XmlSchema schema = new XmlSchema();
			// <xs:simpleType name="RatingType">
			XmlSchemaSimpleType simpleType = new XmlSchemaSimpleType();
			simpleType.Name = "RatingType";
			// <xs:restriction base="xs:decimal">
			XmlSchemaSimpleTypeRestriction restriction =
				new XmlSchemaSimpleTypeRestriction();
			restriction.BaseTypeName =
				new XmlQualifiedName("decimal",
				"http://www.w3.org/2001/XMLSchema");

			// <xs:totalDigits value="2" />
			XmlSchemaTotalDigitsFacet digitsFacet = new XmlSchemaTotalDigitsFacet();
			digitsFacet.Value = "2";
			restriction.Facets.Add(digitsFacet);

			// <xs:fractionDigits value="1" />
			XmlSchemaFractionDigitsFacet fractionFacet =
				new XmlSchemaFractionDigitsFacet();
			fractionFacet.Value = "1";
			restriction.Facets.Add(fractionFacet);

			// </xs:restriction>
			simpleType.Content = restriction;
			// </xs:simpleType>

			// Add simpleType element to Schema
			schema.Items.Add(simpleType);

			// <xs:element name="movie">
			XmlSchemaElement element = new XmlSchemaElement();
			element.Name = "movie";



			// <xs:complexType>
			XmlSchemaComplexType complexType = new XmlSchemaComplexType();

			// <xs:attribute name="rating" type="RatingType"/>
			XmlSchemaAttribute attribute = new XmlSchemaAttribute();
			attribute.Name = "rating";
			attribute.SchemaTypeName =
				new XmlQualifiedName("RatingType", "");
			complexType.Attributes.Add(attribute);
			element.SchemaType = complexType;
			// </xs:element>
			schema.Items.Add(element);

			XmlSchemaSet schemaSet = new XmlSchemaSet();
			schemaSet.ValidationEventHandler +=
				new ValidationEventHandler(schemaSet_ValidationEventHandler);
			schemaSet.Add(schema);

			// Initiate validation.
			schemaSet.Compile();


			XmlSchema s2 = null;

			// Schemas() is enumerated keeping the last item; with the single schema added above,
			// s2 is that schema.
			foreach (XmlSchema s1 in schemaSet.Schemas())
			{
				s2 = s1;
			}

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
			nsmgr.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
			s2.Write(Console.Out, nsmgr);
		}

		static void schemaSet_ValidationEventHandler(object sender, ValidationEventArgs e)
		{
			Console.WriteLine(e.Message);
		}


	}
}
