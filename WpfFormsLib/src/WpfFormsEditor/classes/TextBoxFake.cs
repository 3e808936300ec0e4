/*
 * Extends the shared field behaviour for text boxes with an optional up/down (spinner) setup. It
 * reads the setup from an `UpDown` child element and writes it back as the same element. On the
 * form side the field is built by the processor's `getTextBox`. The six extra properties are added
 * to the list `getExtraPropsList` reports, after the base class's own entries.
 */
using System.Windows;
using System.Xml;
using WpfFormsLib.forms;
using WpfFormsLib.classes;

namespace WpfFormsEditor.classes
{
    public class TextBoxFake:AttribFakeGeneric
    {
        protected override FrameworkElement getElem(FormProcGeneric proc)
        {
            return proc.getTextBox(this);
        }

        protected override void loadInnerContent(XmlNode n)
        {
            // The base content is loaded first. The `UpDown` child is optional, and when it is
            // missing every up/down property keeps its current value.
            base.loadInnerContent(n);
            var ud = n.SelectSingleNode("UpDown");
            if (ud != null)
            {
                IsUpDown = true;
                // `Inc` is read directly and is expected to be present. The other attributes fall
                // back to an empty string or zero when missing.
                UpDownInc = ud.Attributes["Inc"].Value;
                UpDownPadChar = getAtr(ud, "UpDownPadChar");
                UpDownPadTotal = getAtrInt(ud, "UpDownPadTotal");
                UpDownMin = getAtrInt(ud, "UpDownMin");
                UpDownMax = getAtrInt(ud, "UpDownMax");
            }
        }

        /// <summary>
        /// Returns the attribute's text, or an empty string when the attribute is absent.
        /// </summary>
        private string getAtr(XmlNode n, string name)
        {
            var a = n.Attributes[name];
            if (a == null) return "";
            return a.Value;
        }
        /// <summary>
        /// Missing or blank attributes give 0. Any other text is parsed with `int.Parse`, so
        /// non-numeric text throws.
        /// </summary>
        private int getAtrInt(XmlNode n, string name)
        {
            var s = getAtr(n, name);
            if (string.IsNullOrWhiteSpace(s)) return 0;
            return int.Parse(s);
        }

        protected override void writeInnerContent(XmlTextWriter w)
        {
            base.writeInnerContent(w);
            // The element is written only when `IsUpDown` is set, and `loadInnerContent` treats
            // its presence as turning up/down on. The two methods round-trip through this element.
            if (IsUpDown)
            {
                w.WriteStartElement("UpDown");
                w.WriteAttributeString("Inc", UpDownInc);
                w.WriteAttributeString("UpDownPadChar", UpDownPadChar);
                w.WriteAttributeString("UpDownPadTotal", UpDownPadTotal.ToString());
                w.WriteAttributeString("UpDownMin", UpDownMin.ToString());
                w.WriteAttributeString("UpDownMax", UpDownMax.ToString());
                w.WriteEndElement();
            }
        }

        public override string getExtraPropsList()
        {
            var r = base.getExtraPropsList();
            // Comma-joined property names appended to the base list. The leading comma separates
            // them from the base entries.
            return r + ",IsUpDown,UpDownInc,UpDownPadChar,UpDownPadTotal,UpDownMin,UpDownMax";
            
        }
        public bool IsUpDown { get; set; }
        public string UpDownInc { get; set; }
        public string UpDownPadChar { get; set; }
        public int UpDownPadTotal { get; set; }
        public int UpDownMin { get; set; }
        public int UpDownMax { get; set; }



    }
}
