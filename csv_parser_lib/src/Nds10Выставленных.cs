/*
 * Turns rows of a 26-column CSV of issued invoices into journal XML by filling in the hooks of
 * NdsImporterDoubleGeneric: headers, multi-valued columns, date and currency indices, break
 * columns, the prefix and the tag names. writeOneMultyTag builds each row element in a fixed
 * order: main attributes, issue date, operation code, buyer, then one child per seller invoice,
 * then extra content. Virtual hooks let subclasses rename tags or add content without changing
 * that order. Totals are not calculated: getItogoStrings reports equality and returns
 * dontNeedCalc.
 */
using System;
using System.Collections.Generic;

namespace csv_parser_lib {
	public class Nds10Выставленных :NdsImporterDoubleGeneric {
		public Nds10Выставленных(csv_parser_lib.classes.Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly) {
			// The list position is the column index used below: 1 is the issue date, 12/13 the
			// buyer INN/KPP, 15/16 the seller INN/KPP, 17/18 the seller invoice number and date,
			// and 19 the currency.
			listHeaders = new List<string>() { "Номер", "Дата выставления", "Код вида операции"
				, "Номер СФ", "Дата СФ", "Номер исправления СФ", "Дата исправления СФ", "Номер корректировочного СФ", "Дата корректировочного СФ", "Номер исправления корректировочного СФ", "Дата исправления корректировочного СФ"
					, "Наименование покупателя", "ИНН покупателя", "КПП покупателя", "Наименование продавца", "ИНН продавца", "КПП продавца", "Номер СФ продавца", "Дата СФ продавца"
				,"Код валюты по ОКВ", "Стоимость товаров по СФ всего", "В том числе сумма НДС по СФ", "Разница стоимости уменьшение", "Разница стоимости увеличение", "Разница НДС уменьшение", "Разница НДС увеличение" };
		}
		protected override int[] getMultyColIndices() {
			// These columns may hold several spliter-separated values: the operation code and
			// every column from the seller INN through the amounts.
			return new int[] { 2, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25};
		}
		public override List<csv_parser_lib.classes.ColumnInfo> getBreakColInfo() {
			List<classes.ColumnInfo> get = new List<classes.ColumnInfo>();
			get.Add(new classes.ColumnInfo(3, "Номер и дата СФ"));
			get.Add(new classes.ColumnInfo(4, "Номер и дата исправления СФ"));
			get.Add(new classes.ColumnInfo(5, "Номер и дата корректировочного СФ"));
			get.Add(new classes.ColumnInfo(6, "Номер и дата исправления корректировочного СФ"));
			get.Add(new classes.ColumnInfo(8, "ИНН/КПП покупателя"));
			get.Add(new classes.ColumnInfo(10, "ИНН/КПП продавца"));
			get.Add(new classes.ColumnInfo(11, "Номер и дата документа СФ продавца"));
			get.Add(new classes.ColumnInfo(15, "Разница стоимости"));
			get.Add(new classes.ColumnInfo(16, "Разница НДС"));
			return get;
		}
		protected override void readItigoLocal(string[] sarr) {
			itogoFromTable = "abc";
		}
		protected override string getIndex() {
			return "0000100";
		}
		public override string getItogoStrings(out bool isEqual) {
			isEqual = true;
			return dontNeedCalc;
		}
		public override string getNdsAttrib() {
			return "НаимЖУчВыстСчФ";
		}
		public override string getNdsTag() {
			return "ЖУчВыстСчФ";
		}
		protected override string getPref() {
			return "NO_NDS.10";
		}
		protected override string getPriznSved() {
			return "ПризнСвед10";
		}
		protected override string calcLocal(string[] sarr) {
			return null;
		}
		protected override bool needsFirstBlock() {
			return true;
		}
		protected override void writeMainTag(System.Xml.XmlTextWriter w) {
			w.WriteStartElement("ЖУчВыстСчФ");
		}
		protected virtual string AtribNameSvPosred { get { return "СвПосрДеят"; } }
		protected virtual void writePosreds(System.Xml.XmlTextWriter w, string[] sarr) {
			// Seller invoice numbers and dates are paired by index. When their counts differ, the
			// shorter list is rebuilt through getMulty at the longer length, so three numbers with
			// one date give three dates.
			string[] nomerarr = sarr[17].Split(spliter);
			string[] dataarr = sarr[18].Split(spliter);
			if (nomerarr.Length > dataarr.Length) {
				dataarr = getMulty(sarr, 18, nomerarr.Length);
			} else if (dataarr.Length > nomerarr.Length) {
				nomerarr = getMulty(sarr, 17, dataarr.Length);
			}
			int len = dataarr.Length;
			// INN and KPP lists are built at the same length, so index k is valid in every array
			// inside the loop.
			string[] innArr = getMulty(sarr, 15, len);
			string[] kppArr = getMulty(sarr, 16, len);
			// This must run before the loop, because writeSomeFields(w, k) writes entry k of what
			// is read here.
			readSomeFields(sarr, len);
			for (int k = 0; k < nomerarr.Length; k++) {
				w.WriteStartElement(AtribNameSvPosred);
				NdsImporterGeneric.writeAttribIfValueLegitime(w, "НомСчФОтПрод", nomerarr[k]);
				NdsImporterGeneric.writeAttribIfValueLegitime(w, "ДатаСчФОтПрод", dataarr[k]);
				writeSomeFields(w, k);
				// СвПрод is written only when the INN or the KPP is non-blank.
				if (!string.IsNullOrWhiteSpace(innArr[k]) || !string.IsNullOrWhiteSpace(kppArr[k])) {
					writeKontraIfLegitime(w, "СвПрод", innArr[k], kppArr[k]);
				}
				writeAfterSvProd(w, sarr);
				w.WriteEndElement();
			}
		}
		protected virtual void writeAfterSvProd(System.Xml.XmlTextWriter w, string[] sarr) {
		}
		protected virtual string getMultyTagName() {
			return "ЖУчВыстСчФСтр";
		}
		protected virtual void writeSvPokup(System.Xml.XmlTextWriter w, string[] sarr) {
			writeKontraIfLegitime(w, "СвПокуп", sarr[12], sarr[13]);
		}
		protected virtual void dataVyst(System.Xml.XmlTextWriter w, string s) {
			NdsImporterGeneric.writeAttribIfValueLegitime(w, ДатаВыст, s);
		}
		/// <summary>
		/// writePosreds opens child elements, so every attribute of the row element has to be
		/// written before it is called.
		/// </summary>
		protected override void writeOneMultyTag(System.Xml.XmlTextWriter w, string[] sarr) {
			w.WriteStartElement(getMultyTagName());
			writeMainAtribs(w, sarr);
			dataVyst(w, sarr[1]);
			writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
			writeSvPokup(w, sarr);
			writePosreds(w, sarr);
			writeExtra(w, sarr);
			w.WriteEndElement();
		}
		protected virtual void writeExtra(System.Xml.XmlTextWriter w, string[] sarr) { }
		protected override int getCurrencyIndex() { //id of currency in original file
			return 19;
		}
		protected override int[] getDateIndices() {
			// Index 18, the seller invoice date, is in this list even though that column may hold
			// several values.
			return new int[] { 1, 4, 6, 8, 10, 18 };
		}
		protected override int getKodVidOperIndex() {
			return 2;
		}
	}
}
