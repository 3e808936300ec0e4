/*
 * Holds a date field's raw text and shows it through an optional format pattern. The pattern comes
 * from a date picker's Format or from the Format attribute of a DateFormat child element in the
 * panel XML. Value reformats the stored text when a pattern is set. getDateTime parses Value back
 * with that pattern, or dd.MM.yyyy by default, using the invariant culture. check adds a
 * required-field error on top of the base checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.classes.nabivalka.panelext {
    public class PanelAtribDate : PanelAtrib {
        /// <summary>
        /// Raw text exactly as assigned; the Value getter derives the displayed text from it on
        /// every read.
        /// </summary>
        private string val;

        public PanelAtribDate(WpfFormsLib.forms.FormProcGeneric proc1) : base(proc1) {

        }
        public PanelAtribDate(IEditableAtrib a, WpfFormsLib.forms.FormProcGeneric proc1)
            : base(a, proc1) {
            if (a is DatePicker1 && (a as DatePicker1).Format != null) {
                DateFormat = (a as DatePicker1).Format;
            }
        }
        public PanelAtribDate(XmlNode nn, WpfFormsLib.forms.FormProcGeneric proc1) : base(nn, proc1) {
            XmlNode nodeDateFormat = nn.SelectSingleNode("DateFormat");
            if (nodeDateFormat != null) {
                XmlAttribute a = nodeDateFormat.Attributes["Format"];
                if (a != null) {
                    this.DateFormat = a.Value;
                }
            }

        }

        public DateTime? getDateTime() {

            // Emptiness is judged on the raw text, but parsing below uses Value, which is already
            // reformatted when DateFormat is set, so the same pattern must read back what it
            // wrote.
            if (string.IsNullOrWhiteSpace(val)) return null;
            string format = string.IsNullOrWhiteSpace(DateFormat) ? "dd.MM.yyyy" : DateFormat;
            DateTime f;
            if (DateTime.TryParseExact(Value, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out f)) {
                return f;
            }
            return null;
        }
        public string DateFormat { get; set; }
        public override string Value {

            get {
                if (string.IsNullOrWhiteSpace(DateFormat)) {
                    if (this.Descr != null && this.Descr.Contains("ZERO_DATE")) {
                        // Only without a pattern: a field whose Descr contains ZERO_DATE reports
                        // 00.00.0000 for blank input, which also lets it pass the required test in
                        // check.
                        if (string.IsNullOrWhiteSpace(val)) return "00.00.0000";
                    }
                    return val;
                }
                DateTime f;
                // TryParse reads with the current culture; text it cannot read is returned
                // unchanged rather than failing.
                if (DateTime.TryParse(val, out f)) {
                    return f.ToString(DateFormat);
                }
                else {

                    return val;
                }
            }
            set {
                val = value;

            }
        }
        public override List<PanelError> check(bool onlyCalc, PanelLight panelVkladka1) {

            List<PanelError> lst = base.check(onlyCalc, panelVkladka1);
            if (onlyCalc) return lst;

            bool req = this.Required;
            // Required is ignored while the parent panel is not AutoActive.
            if (!Parent.AutoActive) req = false;
            if (req && string.IsNullOrWhiteSpace(Value)) {
                PanelError pe = new PanelError();
                pe.Text = "обязательно к заполнению";
                pe.addObjects(this, pe.Text);
                pe.Path = getPath();
                lst.Add(pe);
            }

            return lst;
        }

    }
}
