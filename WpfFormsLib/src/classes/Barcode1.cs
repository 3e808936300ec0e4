/*
 * A WPF Image that satisfies ITagableAttrib, IElement and ICheckAttrib with plain auto-properties
 * and no behaviour of its own. setText and light do nothing, check always returns null, and
 * getText always returns "barcode1", whatever the properties hold.
 */
using System.Windows.Controls;
namespace WpfFormsLib.classes
{
    public class Barcode1 : Image, ITagableAttrib, IElement, ICheckAttrib
    {
        public bool PassExceptDB { get; set; }
        public string Z { get; set; }
        public bool Pass { get; set; }

        public string Ht { get; set; }
        public void setText(string s)
        {
        }

        public string Chain { get; set; }

        public bool IsInnerWrap { get; set; }

        public string CondiReq { get; set; }

        public string Check { get; set; }

        public void light(bool en)
        {
        }

        public string Formula { get; set; }

        public string CalcMember { get; set; }

        public string RowNodeName { get; set; }

        public bool IsDup { get; set; }

        public bool FullCell { get; set; }

        public string Id1 { get; set; }

        public string ValueDefault { get; set; }

        public string RefErrTxt { get; set; }

        public string RefErrDescr { get; set; }

        public string Ref { get; set; }

        public string RefErrKod { get; set; }

        public string restr { get; set; }

        public string Descr { get; set; }

        public bool Invisible { get; set; }

        public string LblName { get; set; }

        public bool AC { get; set; }

        public string regExpInfo { get; set; }

        public bool CanAC { get; set; }

        public string RefText { get; set; }

        public string StyleName { get; set; }

        /// <summary>
        /// Null reports no problem, so this element passes every check.
        /// </summary>
        public string check()
        {
            return null;
        }

        public string pattern { get; set; }

        public bool Required { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Fixed text, independent of any property value.
        /// </summary>
        public string getText()
        {
            return "barcode1";
        }

        public bool IsInnerText { get; set; }

        public string TagName { get; set; }
    }
}
