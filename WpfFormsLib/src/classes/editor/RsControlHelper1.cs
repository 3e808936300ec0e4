/*
 * Evaluates a rule string, with an optional Condition, to one boolean. The rule is split on
 * logical predicates, and each part is split on comparators. Matr1 matrices are built for both
 * sides, their shapes are aligned, and they are compared element by element. getResult2 parses
 * Condition into condiList and condiPredics before it parses the rule, because setCondyValues
 * later hands those fields to every Matr1. The per-part results are then joined by
 * RsControlHelper.getBoolChain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Дополнительный контрол если в леском узле встречаются совершенно новые предикаты типа CM,<1> (у которых нет INT, e, u и n)
    /// </summary>
    public class RsControlHelper1 : RsControlHelper
    {
        private string extra = null;
        /// <summary>
        /// Parsed Condition parts and the predicates joining them. They are filled by getResult2
        /// and stay null while Condition is blank.
        /// </summary>
        private List<LogicalElem> condiList = null;
        private string condiPredics = null;
        public RsControlHelper1() { }
        public RsControlHelper1(System.Xml.XmlNode n2, List<System.Xml.XmlDocument> matrix, List<System.Xml.XmlDocument> matrix2, string periodLikeInTemplate,
            Dictionary<string, string> mapColsNames) : base(n2, matrix, matrix2, periodLikeInTemplate, mapColsNames) { }
        /// <summary>
        /// Returns the base operands plus extra, when extra is set.
        /// </summary>
        public override List<string> getOperands()
        {
            List<string> l = base.getOperands();
            if (extra != null) l.Add(extra);
            return l;
        }
        /// <summary>
        /// The condition always counts as met here; Condition is applied inside the matrices
        /// instead, through setCondyValues.
        /// </summary>
        protected override bool getCondiRes() { return true; }
        protected override Matr getMatr() { return new Matr1(this); }
        protected override bool getResult2(string ru)
        {
            // Condition is parsed with isCondi true, so the empty-scalar shortcut in
            // parseOneRuleComplexExt never turns its parts into false.
            if (!string.IsNullOrWhiteSpace(Condition))
            {
                condiList = this.parseRuleWithLogicalPredicates(Condition, true, out condiPredics);
            }
            string logicPredicates;
            List<LogicalElem> listRules = parseRuleWithLogicalPredicates(ru, false, out logicPredicates);
            // Each rule part is reduced to one bool by getTotalResult, then the bools are joined
            // using the predicate string from the split.
            List<bool> listBools = listRules.Select(a1 => a1.getTotalResult()).ToList();
            bool b = RsControlHelper.getBoolChain(listBools, logicPredicates, ru);
            return b;
        }

        private List<LogicalElem> parseRuleWithLogicalPredicates(string ruleBigComplex, bool isCondi, out string logicPredicates)
        {
            // Returns the rule pieces and, through the out parameter, the logical predicates that
            // sit between them.
            List<string> listRules = breakByPredicates(ruleBigComplex, out logicPredicates);
            List<LogicalElem> listLogicalElem = new List<LogicalElem>();
            foreach (string r1 in listRules)
            {
                LogicalElem e = this.parseOneRuleComplexExt(r1, isCondi);
                listLogicalElem.Add(e);
            }
            return listLogicalElem;
        }
        private LogicalElem parseOneRuleComplexExt(string ruleComplex, bool isCondi)
        {
            string comparator;
            List<string> breakedRules = getBrakedByComparators(ruleComplex, out comparator);
            // A rule with two comparators yields two pieces, whose per-element results are ANDed
            // below. Three or more pieces are rejected.
            if (breakedRules.Count > 2) throw new Exception("В выражении не может быть больше 2 операторов сравнения: " + ruleComplex);
            List<LogicalElem> listLogicalRules = new List<LogicalElem>();
            foreach (string r1 in breakedRules)
            {
                Matr m1;
                Matr m2;
                List<String> comparators;
                var emptyList1 = this.createMatrices(r1, out m1, out m2, out comparators);
                // A non-null result means the matrices could not be built; the piece then counts
                // as true.
                if (emptyList1 != null)
                {
                    //было принято решение не бросать исключение
                    return new LogicalElem(true, r1);
                }
                Matr1 m11 = m1 as Matr1;
                Matr1 m22 = m2 as Matr1;
                bool b1 = m11.ScalarAndEmpty1;
                bool b2 = m22.ScalarAndEmpty1;
                //Если у нас кстати две пустые матрицы - то просто возвращаем false, потому что терять время нет смысла
                if (b1 && b2 && !isCondi && string.IsNullOrWhiteSpace(Condition))
                {
                    List<bool> listx2 = new List<bool>();
                    listx2.Add(false);
                    return new LogicalElem(listx2, r1, null);
                }
                // When only one side is an empty scalar, it is initialised from the other side so
                // both have a shape.
                createEmptyFromSecondScalar(m11, m22);
                List<String>[] rulesParts1 = this.getRulesParts(r1);
                string rule1_1 = rulesParts1[0][0];
                string rule2_2 = rulesParts1[0][1];
                // Marks which sides are literal numbers, so that setToZeroIfScalarAndConstant can
                // tell the data side from the constant.
                m11.IsConstant = Matr.IsSimpleDigit(rule1_1);
                m22.IsConstant = Matr.IsSimpleDigit(rule2_2);
                m11.setCondyValues(condiList, condiPredics, Condition);
                bool containsCondy1 = !string.IsNullOrWhiteSpace(Condition);
                // если типы матриц различны и хотя бы один скаляр!
                if (m11.Dimension != m22.Dimension && (m11.Dimension == Dimensions.Scalar || m22.Dimension == Dimensions.Scalar))
                {
                    if (m11.Dimension == Dimensions.Scalar)
                    {
                        m11.expand(m22);
                    }
                    else { m22.expand(m11); }
                }
                // When one side is two-dimensional, it is replaced by the result of sum1, with the
                // other side passed as the second argument.
                sumOneOfTwoMatrixIfNeeded(ref m11, ref m22);
                // Zero-filling a blank scalar applies only when no Condition is set.
                if (string.IsNullOrWhiteSpace(this.Condition)) setToZeroIfScalarAndConstant(ref m11, ref m22);
                List<bool> l = m11.compareExt(comparators[0], m22, precision, fault, isCondi, containsCondy1);
                LogicalElem l1 = new LogicalElem(l, r1, null);
                listLogicalRules.Add(l1);
            }
            if (listLogicalRules.Count == 2)
            {
                List<bool> listLogRes = new List<bool>();
                // это соединение [1] и [2]
                for (int i1 = 0; i1 < listLogicalRules[0].Count; i1++)
                {
                    bool chain1 = listLogicalRules[0].getBoolByIndex(i1);
                    bool chain2 = listLogicalRules[1].getBoolByIndex(i1);
                    bool res2 = chain1 && chain2;
                    listLogRes.Add(res2);
                }
                LogicalElem a = new LogicalElem(listLogRes, listLogicalRules[0].Rule1, listLogicalRules[1].Rule1);
                return a;
            }
            else return listLogicalRules[0];
        }
        /// <summary>
        /// Applies only when both sides are scalars and at least one is a constant. A blank cell on
        /// the other side becomes "0", so a rule such as A = 0 with A empty compares 0 with 0. When
        /// both sides are constants, m2 is the side that gets checked.
        /// </summary>
        private void setToZeroIfScalarAndConstant(ref Matr1 m1, ref Matr1 m2)
        {
            if (m1.Dimension != Dimensions.Scalar || !m2.Dimension.Equals(Dimensions.Scalar)) return;
            if (!m1.IsConstant && !m2.IsConstant) return;
            Matr m;
            if (m1.IsConstant) m = m2; else m = m1;
            string v = m.getOneValue(0, 0);
            if (string.IsNullOrWhiteSpace(v)) m.setValue(0, 0, "0");
        }
        private void sumOneOfTwoMatrixIfNeeded(ref Matr1 m, ref Matr1 m2)
        {
            if (Matr.IsOneOfTwoMatrix2Dim(m, m2))
            {
                // Если 2-x мерные! то прибавляем первый если он 2-х мерный к второму!
                if (m.Dimension == Dimensions.Dim2)
                {
                    // sum1 is called on a fresh helper, so this instance's Condition and parsed
                    // state are not used in the sum.
                    RsControlHelper rs = new RsControlHelper1();
                    Matr1 mm = rs.sum1(m, m2) as Matr1;
                    m = mm;
                }
                else
                {
                    RsControlHelper rs = new RsControlHelper1();
                    Matr1 mm = rs.sum1(m2, m) as Matr1;
                    m2 = mm;
                }
            }
        }
        /// <summary>
        /// Nothing changes when both sides are empty scalars or neither is.
        /// </summary>
        private void createEmptyFromSecondScalar(Matr1 m1, Matr1 m2)
        {
            if (m1.ScalarAndEmpty1 && !m2.ScalarAndEmpty1)
            {
                m1.MatrInit(m2);
            }
            if (m2.ScalarAndEmpty1 && !m1.ScalarAndEmpty1)
            {
                m2.MatrInit(m1);
            }
        }
        /// <summary>
        /// Every matrix built by the base gets the parsed Condition attached.
        /// </summary>
        protected override Matr getMatrFromObj(object o1, object o2)
        {
            Matr1 matr1 = base.getMatrFromObj(o1, o2) as Matr1;
            matr1.setCondyValues(this.condiList, condiPredics, Condition);
            return matr1;
        }
        /// <summary>
        /// Objects are returned as they are, so scalar matrices are not turned into doubles.
        /// </summary>
        protected override object getDoubleFromScalarMatrixIfNeeded(object o)
        {
            return o;
        }
        protected override bool isObjOrMatrNull(object o)
        {
            return base.isObjOrMatrNull(o);
        }
    }
}
