/*
 * Adds the reorganization block to the generic_nbo form. loadReferences finds the reorg panel and
 * its INN, KPP and form-code boxes, and derives the allowed non-zero codes from the form-code
 * box's schema facets. check runs the base checks and then the cross-field rules for those three
 * boxes. Writing nests the reorg panel inside the TAG_NPUL element, and loading fills it back from
 * the matching XML node. Both also handle the extra OKVED and phone values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml;
using System.Xml.Schema;
using CommonLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using CommonWpfLib;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace WpfFormsLib.forms {
	#region отчетность

	public abstract class generic_nbo_reorg : generic_nbo {
		protected const string ID_PANEL_SV_REORG = "СвРеоргЮЛ";
		protected const string ID_FORM_REORG = "формРеоргИд";
		protected PanelMul panSvReorg;
		protected TextBox1 tbFormReorg;
		protected TextBox1 tbKppReorg;
		protected TextBox1 tbInnReorg;


		#region записывается в документ


		/// <summary>
		/// Writing here, before the element closes, places the reorg block inside the TAG_NPUL
		/// element.
		/// </summary>
		protected override void beforeElementEnding(XmlTextWriter w, ITagablePanel pm) {
			base.beforeElementEnding(w,pm);
			if (pm.Id == TAG_NPUL) {
				writeFormReorg(w);
			}
		}

		protected void writeFormReorg(XmlTextWriter w) {
			string s = tbFormReorg.getText();
			// The block is written when a form code is filled, or always in database save/load
			// mode, so stored data keeps an empty block.
			if (!string.IsNullOrWhiteSpace(s) || IsDatabaseSaveLoad) { // СвРеоргЮЛ
				bool b=panSvReorg.Pass;
				processTags(w, panSvReorg);
			}
		}
		#endregion

		#region подготовка

		protected override void loadReferences() {
			base.loadReferences();
			panSvReorg = findFirstPanelMulById(pageFirst, ID_PANEL_SV_REORG);
			// The form-code box is made optional here; checkFormReorg enforces it only when INN or
			// KPP is filled.
			tbFormReorg = panSvReorg.findTextBoxById(ID_FORM_REORG);
			tbFormReorg.CanAC = true;
			tbFormReorg.AC = true;
			tbFormReorg.Required = false;
			tbInnReorg = findTextBoxById(pageFirst, ID_INN_REORG);
			tbKppReorg = findTextBoxById(pageFirst, ID_KPP_REORG);
			// Restrictions on the three boxes are dropped when abn is not isUl, which matches
			// checkFormReorg skipping its rules in that case.
			if (!abn.isUl()) {
				tbInnReorg.clearRestrictions();
				tbKppReorg.clearRestrictions();
				tbFormReorg.clearRestrictions();
			}
			setRefErrDescr(tab1, ID_INN_REORG, "ИНН реорганизованной организации");
			setRefErrDescr(tab1, ID_KPP_REORG, "КПП реорганизованной организации");
			setRefErrDescr(tab1, ID_FORM_REORG, "Код формы реорганизации (ликвидации)");
			// Must run after tbFormReorg is assigned, because it reads that box's facets.
			getReorgDigitsFromFacet();
        }

		public override void loadReferencesPure() {
			base.loadReferencesPure();
			var q = mapRefsLocal;
			var q5 = engineLib.mapRefs;
			var q3 = engineLib.mapRefsLocal;
			// Registers the "reorg1" reference, built from the free-text list, only when
			// engineLib.mapRefsLocal has no "reorg" key.
			if (!engineLib.mapRefsLocal.ContainsKey("reorg")) {
				string s3 = getReorgString1();
				addRefToMapAndsetToElemById(ID_FORM_REORG, "reorg1", s3);
			}
		}

		private void getReorgDigitsFromFacet() {
			string v = tbFormReorg.restr;
			List<XmlSchemaFacet> l = tbFormReorg.getListFacets();
			// Keeps the enumeration values except "0" and joins them with " | "; facets 0, 1, 2
			// give "1 | 2". With no such facets the result is empty.
			string[] arr = l.Where(a => a is XmlSchemaEnumerationFacet && a.Value != "0").Select(a => a.Value).ToArray();
			reorgDigits = string.Join(" | ", arr);
		}

		protected virtual string getReorgString() {
			string ret = "0–ликвидация\r\n1 – преобразование\r\n2 – слияние\r\n3 – разделение\r\n5 – присоединение\r\n6 – разделение с одновременным присоединением";
			return ret;
        }

		private string getReorgString1() {
			string refString = getReorgString();
			return getRefStringFromFreeStrings(refString);
		}
		#endregion

		#region проверить
		/// <summary>
		/// An empty code with INN or KPP filled is an error. Code "0" forbids INN and KPP. Any
		/// other non-blank code requires both.
		/// </summary>
		protected virtual void checkFormReorg(List<ErrorItem> list) {
			if (!abn.isUl()) return;
			string fr = tbFormReorg.getText();
			if (tbFormReorg.IsEmpty && (!tbInnReorg.IsEmpty || !tbKppReorg.IsEmpty)) {
				addError(list, tbFormReorg, "Не выбрано значение, хотя заполнены ИНН или КПП");
			}
			if (fr == "0" && !tbInnReorg.IsEmpty) addError(list, tbInnReorg, "должен отсутствовать если", tbFormReorg, "равен 0");
			if (fr == "0" && !tbKppReorg.IsEmpty) addError(list, tbKppReorg, "должен отсутствовать если", tbFormReorg, "равен 0");
			if (!string.IsNullOrWhiteSpace(fr) &&  fr != "0") {
				object[] obj =  {"обязателен при", tbFormReorg, "равном " + reorgDigits };
				object[] obj2 = { "обязателен при", tbFormReorg, "не равном 0"};
				if (tbInnReorg.IsEmpty) { ErrorItem er = ErrorItem.create(tbInnReorg, obj2); list.Add(er); }
				if (tbKppReorg.IsEmpty) { ErrorItem er1 = ErrorItem.create(tbKppReorg, obj2); list.Add(er1); }
			}
		}

		/// <summary>
		/// Splits on '|' and trims each part, so "2" is found in "1 | 2".
		/// </summary>
		private bool isFormReorgInList(string fr) {
			var v = reorgDigits.Split(new char[] { '|' });
			var v1 = v.Select(a => a.Trim()).ToList();
			return v1.Contains(fr); ;
        }

		public override List<ErrorItem> check() {
			List<ErrorItem> l=base.check();
			checkFormReorg(l);
			return l;
		}
		#endregion
		/// <summary>
		/// Default used until getReorgDigitsFromFacet replaces it during loadReferences.
		/// </summary>
		protected string reorgDigits = "1 | 2 | 3 | 5 | 6";



		protected override void writeExtraAtribsForSvNp(XmlTextWriter w) {
			base.writeExtraAtribsForSvNp(w);
			writeTagableAttribById(pageFirst, ID_OKVED, w, true);
		}


		protected override void readStyles(XmlDocument doc) {
			base.readStyles(doc);
			setStyleIfNeeded("def_combo", getStyleReorg());
		}

		/// <summary>
		/// Builds the def_combo style from XAML: top-aligned, 50 wide, left margin 5, font size 11.
		/// </summary>
		Style getStyleReorg() {
			string s = @"<Style x:Key='def_combo' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>
	<Setter Property='TextBlock.VerticalAlignment' Value='Top' />
	<Setter Property='Control.Width' Value='50' />
	<Setter Property='Control.Margin' Value='5,0,0,0' />
	<Setter Property='Control.FontSize' Value='11' />
</Style>";
			return getStyle1(s);
        }

		public override void xmlLoadFromDoc(XmlDocument doc) {
			base.xmlLoadFromDoc(doc);
			// Each value is set only when its node exists, so documents without the taxpayer node
			// or reorg node leave those fields untouched.
			XmlNode nodeN = doc.DocumentElement.SelectSingleNode("Документ/СвНП");
			if (nodeN != null) {
				XmlNode nodeReorg = nodeN.SelectSingleNode("НПЮЛ/СвРеоргЮЛ");
				if (nodeReorg != null) {
					setValuesToPanelWithStatesFull(panSvReorg, nodeReorg);
				}
				xmlSetVal(pageFirst, nodeN, ID_PHONE, true);
				xmlSetVal(pageFirst, nodeN, ID_OKVED, true);
			}
		}
	}
	#endregion
}
