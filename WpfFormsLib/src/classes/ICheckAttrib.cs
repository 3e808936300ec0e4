/*
 * Declares the checking and display settings of one form attribute, as plain strings and flags:
 * formulas, checks, chains, patterns, labels, reference texts, default value and reference-error
 * texts. ITagableAttrib joins it with IElement, so one attribute object carries identity and
 * checking settings together.
 */
namespace WpfFormsLib.classes
{
    public interface ICheckAttrib
    {
        string Z { get; set; }
        /// <summary>
        /// Formula and Check are plain strings, so the interface holds no parsed form and each
        /// implementer decides how they are evaluated.
        /// </summary>
        string Formula { get; set; }
        string Check { get; set; }
        string Ht { get; set; }
        bool PassExceptDB { get; set; }
        string Chain { get; set; }
        string CondiReq { get; set; }
        string CalcMember { get; set; }
        string RowNodeName { get; set; }
        string pattern { get; set; }
        string LblName { get; set; }
        string StyleName { get; set; }
        string RefText { get; set; }
        string Descr { get; set; }
        bool IsInnerText { get; set; }
        bool IsInnerWrap { get; set; }
        bool FullCell { get; set; }
        bool IsDup { get; set; }
        string restr { get; set; }
        bool AC { get; set; }
        bool CanAC { get; set; }
        string ValueDefault { get; set; }
        string RefErrTxt { get; set; }
        string RefErrKod { get; set; }
        string RefErrDescr { get; set; }
        string regExpInfo { get; set; }
    }
}
