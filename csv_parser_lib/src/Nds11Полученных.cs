/*
 * Turns rows of a 26-column CSV of received invoices into journal XML on the same base class. Each
 * row becomes one ЖУчПолучСчФСтр element with a single entry, and only the operation code column
 * may hold several values. needsFirstBlock returns false, and totals are not calculated.
 */
using System.Collections.Generic;
using System.Xml;
using csv_parser_lib.classes;



namespace csv_parser_lib {
	public class Nds11Полученных : NdsImporterDoubleGeneric {
		public Nds11Полученных(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly) {
			// The list position is the column index: 12/13 the seller INN/KPP, 15/16 the subagent
			// INN/KPP written as СвКомис, and 17 the deal type code written as КодВидСд.
			listHeaders = new List<string>() { "Номер", "Дата получения", "Код вида операции"
			, "Номер СФ", "Дата СФ", "Номер исправления СФ", "Дата исправления СФ", "Номер корректировочного СФ", "Дата корректировочного СФ", "Номер исправления корректировочного СФ", "Дата исправления корректировочного СФ"
				, "Наименование продавца", "ИНН продавца", "КПП продавца", "Наименование субагента", "ИНН субагента", "КПП субагента", "Код вида сделки", "---"
			,"Код валюты по ОКВ", "Стоимость товаров по СФ всего", "В том числе сумма НДС по СФ", "Разница стоимости уменьшение", "Разница стоимости увеличение", "Разница НДС уменьшение", "Разница НДС увеличение" };
		}
		public override List<ColumnInfo> getBreakColInfo() {
			List<ColumnInfo> get = new List<ColumnInfo>();
			get.Add(new ColumnInfo(3, "Номер и дата СФ"));
			get.Add(new ColumnInfo(4, "Номер и дата исправления СФ"));
			get.Add(new ColumnInfo(5, "Номер и дата корректировочного СФ"));
			get.Add(new ColumnInfo(6, "Номер и дата исправления корректировочного СФ"));
			get.Add(new ColumnInfo(8, "ИНН/КПП продавца"));
			get.Add(new ColumnInfo(10, "ИНН/КПП субагента"));
			get.Add(new ColumnInfo(11, "Код вида сделки"));
			get.Add(new ColumnInfo(15, "Разница стоимости"));
			get.Add(new ColumnInfo(16, "Разница НДС"));
			return get;
		}

		protected override int getCurrencyIndex() {
			return 19;
		}
		protected override string calcLocal(string[] sarr) {
			return null;
		}
		protected override int getKodVidOperIndex() {
			return 2;
		}

		protected override int[] getDateIndices() {
			return new int[] { 1, 4, 6, 8, 10 };
		}

		public override string getItogoStrings(out bool isEqual) {
			isEqual = true;
			return dontNeedCalc;
		}

		protected override bool needsFirstBlock() {
			return false;
		}

		protected override string getPriznSved() {
			return "ПризнСвед11";
		}

		protected override string getPref() {
			return "NO_NDS.11";
		}

		public override string getNdsAttrib() {
			return "НаимЖУчПолучСчФ";
		}

		public override string getNdsTag() {
			return "ЖУчПолучСчФ";
		}

		protected override string getIndex() {
			return "0000110";
		}

		protected override int[] getMultyColIndices() {
			// Unlike the issued journal, only the operation code column is split into several
			// values.
			return new int[] { 2 };
		}

		protected override void readItigoLocal(string[] sarr) {
		}

		protected override void writeMainTag(XmlTextWriter w) {
			w.WriteStartElement("ЖУчПолучСчФ");
		}

		protected virtual string getMultyTagName() {
			return "ЖУчПолучСчФСтр";
		}

		protected override void write_СтоимТовСчФВс(XmlTextWriter w, string ss) {
			// Overrides the base writer so the total cost goes through
			// writeDoubleNotRequiredAttrib with false.
			writeDoubleNotRequiredAttrib(w, "СтоимТовСчФВс", ss, false);
		}
		protected virtual void writeFields(XmlTextWriter w) {
			writeSomeFields(w, 0);
		}
		protected virtual void dataPoluch(XmlTextWriter w, string s) {
			writeAttribIfValueLegitime(w, "ДатаПолуч", s);
		}
		protected virtual void writeMoreAtribs(XmlTextWriter w, string[] sarr) {
			dataPoluch(w, sarr[1]);
			writeAttribIfValueLegitime(w, "КодВидСд", sarr[17]);
		}
		protected virtual void writeExtra(XmlTextWriter w, string[] sarr) {
			writeKontraIfLegitime(w, "СвПрод", sarr[12], sarr[13]);
			writeKontraIfLegitime(w, "СвКомис", sarr[15], sarr[16]);
		}
		/// <summary>
		/// readSomeFields(sarr, 1) stores a single entry, and writeFields writes entry 0 of it, so
		/// the read must come first. Attribute writers run before writeExtra, which writes last.
		/// </summary>
		protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr) {
			w.WriteStartElement(getMultyTagName());
			readSomeFields(sarr, 1);
			writeFields(w);
			writeMainAtribs(w, sarr);
			writeMoreAtribs(w, sarr);
			writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
			writeExtra(w, sarr);
			w.WriteEndElement();
		}

	}

}
