/*
 * Backs the sales-book section 9 row editor. The constructor sets up the controls and grid check
 * patterns, and init then trims the form for parent documents older than 5.02. When XML is
 * generated, each grid's handler turns its filled rows into child elements. afterGenerate then
 * renames payment-document elements for version 5.02 only, and fixTrebNode strips per-rate sum and
 * tax attributes. The custom checks reject a KPP given together with a 12-character INN, both for
 * the intermediary fields and for each SvProdGrid row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using MelveLin.util;
using System.Xml;
using Courier.NET.GUI;
using CourierPluginNalogPFR;

namespace CourierPluginCustomForms.uc.uc1160200.v504
{
	[CourierDocForm]
	public partial class uc9_504 : baseHeader
	{
		/// <summary>
		/// Element name that INNPosrEdit_GenerateExternalXml passes to fillOrgSvedNode for the
		/// intermediary's INN and KPP.
		/// </summary>
		public string SvedPosrednikTagName = "СвПос";

		public uc9_504()
		{
			// DocType is set before the early return, so it is set even while plugins are loading
			// and the controls are never created.
			DocType = "UC9SubEdit_504";
			if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
				return;

            InitializeComponent();
          
			toolBar.Visible = false;
      knigaRowTemplate = "1151001-0000090_5.04_Row.xsl";
			// Each pattern has one line per grid column, in column order, which is why
			// fixForDocVersion drops the {kpp?} line when it removes the KPP column.
			TovarPodtvDocGridView.CheckPattern = TovarOtgruzka.CheckPattern = ".*\r\n{date}";
			SvProdGrid.CheckPattern = "{inn?}\r\n{kpp?}";
			this.Text = "Сведения из книги продаж Раздел 9";
		}

		public override void init(CourierEngine engine)
		{
			base.init(engine);
			// Needs the parent edit form, so a form not hosted by Form1160200 keeps its designed
			// layout.
			fixForDocVersion();
		}

		private void fixForDocVersion()
		{
			var form = ParentEditForm as Form1160200;
			if (form == null)
				return;

			var docVer = form.DocVersion;

			// The comparison is between strings, not numbers. For example, "5.01" sorts before
			// "5.02" and loses the KPP column and field, while "5.02" keeps both.
			if (docVer.CompareTo("5.02") < 0)
			{
				SvProdGrid.Columns.Remove(kppColumn);
				SvProdGrid.CheckPattern = "{inn?}";
				// A disabled KPP field makes INNPosrEdit_GenerateExternalXml write an empty KPP.
				KPPPosrEdit.Enabled = false;
			}
		}

		protected override void afterGenerate(XmlNode node)
		{
			base.afterGenerate (node);

			var form = ParentEditForm as Form1160200;
			if (form == null)
				return;
			var docVer = form.DocVersion;

			if (docVer.CompareTo("5.02") == 0)
			{
				var nodes = node.OwnerDocument.GetElementsByTagName("ДокПдтвУпл");
				// Walking from the end keeps the indices of the remaining items valid if renamed
				// nodes drop out of the live list returned by GetElementsByTagName.
				for (int i = nodes.Count - 1; i >= 0; i--) {
					var adj = nodes[i];
					adj = adj.RenameNode("ДокПдтвОпл", "");
					// Both values are read before RemoveAll so they can be written back under the
					// new attribute names.
					var nomDokPdtvUpl = adj.getAttrValue("НомДокПдтвУпл");
					var datDokPdtvUpl = adj.getAttrValue("ДатаДокПдтвУпл");
					adj.Attributes.RemoveAll();
					adj.setAttrValue("НомДокПдтвОпл", nomDokPdtvUpl);
					adj.setAttrValue("ДатаДокПдтвОпл", datDokPdtvUpl);
				}
			}
		}

		/// <summary>
		/// Writes one ДатаУчТов element for each row with a non-empty first cell and skips the
		/// grid's blank new-row placeholder.
		/// </summary>
		XmlNode courierGridView2_GenerateExternalXml(object sender, XmlNode parent)
		{
			var grid = sender as CourierGridView;
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;
				var DatUch = getCell(row,0);
				if (String.IsNullOrEmpty(DatUch))
					continue;

				parent.AppendNode("ДатаУчТов", DatUch);
			}
			return parent;
		}

		/// <summary>
		/// Same pattern as the other single-column grids: one ГрафОш element per row whose first
		/// cell is filled.
		/// </summary>
		XmlNode courierGridView3_GenerateExternalXml(object sender, XmlNode parent)
		{
			var grid = sender as CourierGridView;
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;
				var Graf = getCell(row, 0);

				if (String.IsNullOrEmpty(Graf))
					continue;

				parent.AppendNode("ГрафОш", Graf);
			}
			return parent;
		}

		XmlNode courierGridView4_GenerateExternalXml(object sender, XmlNode parent)
		{
			var grid = sender as CourierGridView;
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;
				var KodVidOper = getCell(row, 0);

				if (String.IsNullOrEmpty(KodVidOper))
					continue;

				parent.AppendNode("КодВидОпер", KodVidOper);
			}
			return parent;
		}

		/// <summary>
		/// An INN of 10 characters, or any KPP, yields СведЮЛ, with only the filled attributes
		/// written. Anything else, such as a 12-character INN with no KPP, yields СведФЛ.
		/// </summary>
		XmlNode courierGridView5_GenerateExternalXml(object sender, XmlNode parent)
		{
			var grid = sender as CourierGridView;
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;
				var inn = getCell(row, 0);
				var kpp = getCell(row, 1);

				if (String.IsNullOrEmpty(inn) && String.IsNullOrEmpty(kpp))
					continue;

				var svPros = parent.AppendNode("СвПрод");
				if ((inn.Length == 10) || kpp.Length > 0)
				{
					var SvedYL = svPros.AppendNode("СведЮЛ");
					if (!String.IsNullOrEmpty(inn))
						SvedYL.setAttrValue("ИННЮЛ", inn);
					if (!String.IsNullOrEmpty(kpp))
						SvedYL.setAttrValue("КПП", kpp);
				}
				else
				{
					var SvedFL = svPros.AppendNode("СведФЛ");
					SvedFL.setAttrValue("ИННФЛ", inn);
				}
			}
			return parent;
		}

		void fillSvedOrgNode(CourierGridView grid, XmlNode gridNode)
		{
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;
				var inn = getCell(row, 0);
				var kpp = getCell(row, 1);

				if (inn == "" && kpp == "")
					continue;

				// The element is named after grid.ExternalXMLField, which is "СвПокуп" for
				// SvProdGrid.
				var prodInfoNode = gridNode.AppendNode(grid.ExternalXMLField);
				fillOrgSvedINNKPPNode(prodInfoNode, inn, kpp);
			}
		}

		XmlNode SvProdGrid_GenerateExternalXml(object sender, XmlNode parent)
		{
			var grid = sender as CourierGridView;
			fillSvedOrgNode(grid, parent);
			return parent;
		}

		XmlNode INNPosrEdit_GenerateExternalXml(object sender, XmlNode parent)
		{
			// Passes an empty KPP when the KPP field was disabled for pre-5.02 documents.
			return fillOrgSvedNode(parent, SvedPosrednikTagName, INNPosrEdit.getValue(), (KPPPosrEdit.Enabled ? KPPPosrEdit.getValue() : ""));
		}

		bool KPPPosrEdit_CustomCheck(object sender, out string errorMessage)
		{
			errorMessage = "";
			if (INNPosrEdit.getValue().Length == 12 && KPPPosrEdit.getValue() != "")
				errorMessage =	"Для данного ИНН не должен указываться КПП";
			return (errorMessage == "");
		}	

		bool SvProdGrid_CustomCheck(object sender, out string errorMessage)
		{
			errorMessage = "";
			foreach (DataGridViewRow row in SvProdGrid.Rows)
			{
				var ИННФЛ = getCell(row, 0);
				var КПП = getCell(row, 1);

				// Every offending row adds its own line, numbered from 1, so all bad rows are
				// reported at once.
				if (ИННФЛ.Length == 12 && КПП != "")
				{
					errorMessage += "В строке " + (row.Index + 1) + " пара ИННФЛ " + ИННФЛ + " КПП " + КПП + " некорректна (КПП может быть только при ИННЮЛ)\r\n";
				}
			}

			// Subclasses may append further errors here, and any text they add makes the check
			// fail.
			svProdGridExtraCheck(ref errorMessage);

			return (errorMessage == "");
		}

		protected virtual void svProdGridExtraCheck(ref string errorMessage)
		{
		}

		/// <summary>
		/// Handles the TovarOtgruzka grid, where a row with either a number or a date produces one
		/// СвЧастСчФ element.
		/// </summary>
		XmlNode courierGridView1_GenerateExternalXml(object sender, XmlNode parent)
		{
			var grid = sender as CourierGridView;
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;
				var num = getCell(row, 0);
				var dat = getCell(row, 1);

				if (String.IsNullOrEmpty(dat) && String.IsNullOrEmpty(num))
					continue;

				var partner = parent.AppendNode("СвЧастСчФ");
				partner.setAttrValueIfNull("НомЧастСчФ", num);
				partner.setAttrValueIfNull("ДатаЧастСчФ", dat);
			}
			return parent;
		}

		protected override void fixTrebNode(XmlNode node)
		{
 			// The base processing runs first, and then the per-rate sum and tax attributes are
 			// removed from the node.
 			base.fixTrebNode(node);
 			node.removeAttr("СтоимПродСФ22");
 			node.removeAttr("СтоимПродСФ1820");
 			node.removeAttr("СтоимПродСФ20");
 			node.removeAttr("СтоимПродСФ18");
 			node.removeAttr("СтоимПродСФ10");
 			node.removeAttr("СтоимПродСФ7");
 			node.removeAttr("СтоимПродСФ5");
 			node.removeAttr("СтоимПродСФ0");
 			node.removeAttr("СумНДССФ22");
 			node.removeAttr("СумНДССФ1820");
 			node.removeAttr("СумНДССФ20");
 			node.removeAttr("СумНДССФ18");
 			node.removeAttr("СумНДССФ10");
 			node.removeAttr("СумНДССФ7");
 			node.removeAttr("СумНДССФ5");
 			node.removeAttr("СтоимПродОсв");
		}

		/// <summary>
		/// Writes one ДокПдтвОпл element per row in which the number or the date is filled.
		/// </summary>
		public XmlNode TovarPodtvDocGridView_GenerateExternalXml(object sender, XmlNode parent)
		{
			var grid = sender as CourierGridView;
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;

				var num = getCell(row, 0);
				var dat = getCell(row, 1);

				if (String.IsNullOrEmpty(dat) && String.IsNullOrEmpty(num))
					continue;

				var partner = parent.AppendNode("ДокПдтвОпл");
				partner.setAttrValueIfNull("НомДокПдтвОпл", num);
				partner.setAttrValueIfNull("ДатаДокПдтвОпл", dat);
			}
			return parent;
		}

		private void currencyRP_TextChanged(object sender, EventArgs e)
		{
			var val = currencyRP.getValue();

			// A currency code of "643", or no code at all, leaves the sum in invoice currency
			// optional; any other code makes it required.
			byingSummVal.Required = (val != "643" && val != "");
		}
	}
}
