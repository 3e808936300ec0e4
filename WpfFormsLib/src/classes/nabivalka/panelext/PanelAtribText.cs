/*
 * Validates a text field against XSD facets and adds rules for paired fields whose ids start with
 * nalpualter1 or nalpualter2. For such a pair, a filled partner makes a blank field optional, and
 * filling both is an error. check runs the base checks, decides whether the field is required,
 * gets a facet error from getCheck, and applies the pair rules. It then wraps any message in a
 * PanelError whose severity depends on the message text. calc expands the field's formula through
 * CalcedUni and returns the opened and guided forms plus the included guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.panelext {
    public class PanelAtribText : PanelAtrib {

        public PanelAtribText(WpfFormsLib.forms.FormProcGeneric p1) : base(p1) { }

        public PanelAtribText(IEditableAtrib a, FormProcGeneric p1) : base(a, p1) {

        }
        public PanelAtribText(XmlNode a, FormProcGeneric p1) : base(a, p1) {

        }



        /// <summary>
        /// Returns null when the value passes the facets and otherwise the message text; check
        /// compares that text literally to choose the severity.
        /// </summary>
        public string getCheck(bool req) {
            string lst = CommonLib.XSD.XsdNodeInfo.checkViaFacets(Value, listFacets, req, restrBaseType, regExpInfo);
            return lst;
        }

        public override List<PanelError> check(bool onlyCalc, PanelLight panelVkladka1) {

            List<PanelError> lst = base.check(onlyCalc, panelVkladka1);

            bool req = this.Required;


            bool digit = getDigitType();


            // In calc-only passes only digit-typed fields go on, and not when AC is set.
            if (onlyCalc && !digit) {
                return lst;
            }

            if (onlyCalc && AC) return lst;

            string txtErr;

            // Required is dropped for calc-only passes, for a pair field with AC set, and when the
            // parent panel is not AutoActive.
            if (onlyCalc || (Id != null && Id.StartsWith("nalpualter") && AC) || !Parent.AutoActive) {
                req = false;
            }

            // A blank pair field becomes optional when its partner already holds a value.
            if (!onlyCalc && Id != null && Id.StartsWith("nalpualter") && !AC && IsEmpty) {
                string valOther = getOtherValueAtSamePanel(Id);
                if (!string.IsNullOrEmpty(valOther)) {
                    req = false;
                }
            }


            txtErr = this.getCheck(req);




            if (!onlyCalc && txtErr == null && Id != null && Id.StartsWith("nalpualter")) {
                // The second field of a pair must be entered as a positive number, so "-5" or "0"
                // fails; the both-filled check below overwrites this message when it also applies.
                if (Id.StartsWith("nalpualter2") && Value != null && (Value.StartsWith("-") || Value == "0")) {
                    txtErr = "значение должно быть больше нуля (заполняется как положительное, но будет выгружено с минусом согласно формату)";
                }
                if (Id.StartsWith("nalpualter") && IsNotEmpty) {
                    string valOther = getOtherValueAtSamePanel(Id);
                    if (!string.IsNullOrEmpty(valOther)) txtErr = "только одно из двух альтернативных полей в своем блоке может быть заполнено";
                }

            }

            if (txtErr != null) {
                PanelError pe = new PanelError();
                string txt1 = "";
                string txtReason = "";
                // The reason is appended only to the plain required message, giving that message
                // followed by " (reason)".
                if (txtErr == "обязательно к заполнению" && !string.IsNullOrWhiteSpace(RequireReason)) {
                    txtReason = " (" + this.RequireReason + ")";
                }
                pe.Text = txt1 + txtErr + txtReason;

                pe.addObjects(this, pe.Text);

                pe.Path = getPath();

                // List-mismatch errors become warnings unless Descr contains ERROR_ON_ENUMERATE;
                // errors about surrounding whitespace are always warnings.
                if (txtErr.Contains("не совпало со значением из списка")) {
                    if (isDescrContains("ERROR_ON_ENUMERATE")) {

                    }
                    else {

                        pe.ErrType = ErrorType.warn;

                    }
                }
                if (txtErr == "Значение содержит лишние пробелы в начале или конце") {
                    pe.ErrType = ErrorType.warn;
                }


                lst.Add(pe);

            }

            return lst;
        }

        /// <summary>
        /// Maps one id of a pair to the other by swapping the 11-character prefix: "nalpualter1Sum"
        /// gives "nalpualter2Sum" and back. Any id not starting with nalpualter1 is treated as the
        /// second one, and an id shorter than 11 characters throws in Substring.
        /// </summary>
        public static string getSecondIdFull(string id) {

            string first = id.StartsWith("nalpualter1") ? "2" : "1";
            string prefix = "nalpualter" + first;

            string generalized = id.Substring(prefix.Length);
            string secondId = prefix + generalized;
            return secondId;
        }

        private string getOtherValueAtSamePanel(string id) {
            string secondId = getSecondIdFull(id);

            // The first attribute in the parent panel with the partner id wins; null when there is
            // none.
            foreach (PanelAtrib atr in Parent.listAtribs) {
                if (atr.Id != null && atr.Id == secondId) return atr.Value;
            }
            return null;
        }

        public override PanelError calc(IProc2018 proc, PanelLight panelRoot, out string formulaOpen1, out string formulaGuided1, out string guidIncluded1) {

            formulaOpen1 = null;
            formulaGuided1 = null;
            guidIncluded1 = null;

            // Without a formula there is no error and every output stays null; when opening the
            // formula fails, its error is returned with the outputs still null.
            if (string.IsNullOrWhiteSpace(Formula)) return null;

            CalcedUni cu = new CalcedUni((proc as FormProcGeneric).getAbn());
            PanelError pe = cu.getOpenFormula(proc, this, Formula, panelRoot, CalcType2018.calc);
            if (pe != null) return pe;
            formulaOpen1 = cu.OpenFormula;
            formulaGuided1 = cu.FormulaGuided;

            guidIncluded1 = string.Join(",", cu.guidsInclude);

            return null;
        }




    }
}
