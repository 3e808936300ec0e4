/*
 * TextBlock subclass that carries the attribute properties required by ITagableAttrib, IElement
 * and ICheckAttrib, most of them plain auto-properties with no logic. Its only behavior is this:
 * setText and getText wrap Text, check hands the current Text to any actCheck subscriber and
 * returns its message, and light does nothing.
 */
using System;
using System.Windows.Controls;

namespace WpfFormsLib.classes
{
    public class TextBlock1 : TextBlock, ITagableAttrib, IElement, ICheckAttrib
    {
        public bool PassExceptDB { get; set; }
        public string Ht { get; set; }
        public string Z { get; set; }
        public bool IsInnerWrap { get; set; }
        public string CondiReq { get; set; }
        public string Check { get; set; }

        public void setText(string s) {
            this.Text = s;
        }
        public string Formula { get; set; }
        public string CalcMember { get; set; }
        public string RowNodeName { get; set; }

        public bool Pass { get; set; }
        public string RefErrDescr { get; set; }
        /// <summary>
        /// Ignores its argument; highlighting has no visible effect on this element.
        /// </summary>
        public void light(bool en) { }
        public bool IsDup { get; set; }
        public bool FullCell { get; set; }
        public string LblName { get; set; }
        public bool Invisible { get; set; }
        public string RefErrTxt { get; set; }
        public string Ref { get; set; }
        public string Id1 { get; set; }
        public string regExpInfo { get; set; }
        public string RefErrKod { get; set; }
        public string ValueDefault { get; set; }
        public string Descr { get; set; }

        public string restr { get; set; }

        public bool AC { get; set; }
        public bool CanAC { get; set; }
        public string RefText { get; set; }

        public string StyleName { get; set; }
        public string Chain { get; set; }

        /// <summary>
        /// Subscribers receive the current text and return a message string.
        /// </summary>
        public event Func<string,string> actCheck = null;
        public string check() {
            // With no subscriber the result is null; with several, the delegate call returns only
            // the last handler's result.
            if(actCheck != null) return actCheck(this.Text);
            return null;
        }

        public string pattern { get; set; }
        public bool Required { get; set; }

        public string getText() { return Text; }

        public bool IsInnerText { get; set; }

        public TextBlock1() { }

        public string TagName { get; set; }
        public string Id { get; set; }
    }
}
