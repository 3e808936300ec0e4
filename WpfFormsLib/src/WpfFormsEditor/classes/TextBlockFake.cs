/*
 * A form-designer label that holds designer-only properties, loads itself from an XML node with
 * initFromXml, writes itself back with writeXml, and builds a runtime TextBlock1 with getElement.
 * Storage and conversion make the same choice through needInlines: content that is a single Run
 * equal to Text travels as plain text, and anything else travels as a list of LineBreak and Run
 * inlines. getSerialized wraps writeXml to return the element as a UTF-8 string. The constructor
 * turns wrapping on and paints the gray background through light(false).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Controls;
using WpfFormsLib.classes.fake;
using CommonWpfLib.utils;
using System.Windows;
using WpfFormsLib.forms;
using System.Windows.Documents;
using System.IO;
using System.Windows.Media;

namespace WpfFormsEditor.classes
{
    /// <summary>
    /// An editor-side label that is turned into a runtime TextBlock1 with getElement, and stored as
    /// XML either as a plain text attribute or as an inlines list.
    /// </summary>
    public class TextBlockFake : TextBlock, IFakeAttrib
    {
        /// <summary>
        /// Gives the runtime type name, which is also the element name writeXml uses, so a subclass
        /// reports and writes its own name.
        /// </summary>
        public string MyType { get { return this.GetType().Name; } }
        public FrameworkElement getElement(FormProcGeneric proc)
        {
           
            var x1 = new WpfFormsLib.classes.TextBlock1();
            x1.TextWrapping = this.TextWrapping;
            // Text is assigned before the inlines because assigning it fills Inlines with a Run,
            // and that Run is cleared at the next step when separate inlines are copied, so it
            // does not appear twice.
            x1.Text = Text;
            // Inlines are copied only when the content is more than a single Run equal to Text,
            // for example a label with line breaks.
            if (needInlines())
            {
                x1.Inlines.Clear();
                foreach (Inline i in Inlines)
                {
                    // A fresh inline of the same type is created because one Inline can belong to
                    // only one TextBlock; only Run text is copied over.
                    var ii = (Inline)Activator.CreateInstance(i.GetType());
                    if (ii is Run)
                    {
                        var l = new List<string>() { "Text" };
                        var res = AttribFakeGeneric.ExchangeProps(l, ii, i, true);
                    }


                    // LineBreak copies are added with no properties set, because the loop copies
                    // property values only into Run copies.
                    x1.Inlines.Add(ii);
                }
                                 

            }
            x1.Id = Id;
            // The runtime element always gets Pass set to true, whatever this label's own Pass
            // value is.
            x1.Pass = true;
            x1.StyleName = this.StyleName;
            x1.LblName = LblName;
            x1.Formula = Formula;
            // The style is applied by name after StyleName has been set.
            FormProcGeneric.setStyleByName(x1);
            return x1;
        }

        #region не поддерживается viewmodel
        public bool PassExceptDB { get; set; }
        public string Ht { get; set; }
        public string Chain { get; set; }
        public string Z { get; set; }
        public bool IsInnerWrap { get; set; }
        public string CondiReq { get; set; }
        public string Check { get; set; }
        public string Formula { get; set; }
        public string CalcMember { get; set; }
        public string RowNodeName { get; set; }
        public string Descr { get; set; }
        public bool IsDup { get; set; }
        public bool FullCell { get; set; }
        public bool Invisible { get; set; }
        public string restr { get; set; }
        public string Id1 { get; set; }
        public string ValueDefault { get; set; }
        public string RefErrTxt { get; set; }
        public string regExpInfo { get; set; }
        public string RefErrDescr { get; set; }
        public string RefErrKod { get; set; }
       
        public bool AC { get; set; }
        public string Ref { get; set; }
        public bool CanAC { get; set; }
        public string LblName { get; set; }
        public bool IsInnerText { get; set; }
        public string pattern { get; set; }
        public string Id { get; set; }
        public string TagName { get; set; }
        public bool Required { get; set; }
        public bool Pass { get; set; }
        public string RefText { get; set; }
#endregion
        public string StyleName { get; set; }


        /// <summary>
        /// Attributes that are missing leave the current property values unchanged. IsDup goes
        /// through bool.Parse, which accepts "True" or "False" in any letter case, as written by
        /// writeXml, and throws FormatException on any other value.
        /// </summary>
        public void initFromXml(XmlNode n)
        {
            if (n.Attributes["StyleName"]!=null)
            StyleName = n.Attributes["StyleName"].Value;

            if (n.Attributes["Descr"] != null)
            Descr = n.Attributes["Descr"].Value;
            if (n.Attributes["Formula"] != null)
                Formula = n.Attributes["Formula"].Value;
            if (n.Attributes["Id"] != null)
                Id = n.Attributes["Id"].Value;
            if (n.Attributes["LblName"] != null)
                LblName = n.Attributes["LblName"].Value;
            if (n.Attributes["IsDup"] != null)
            {
                IsDup = bool.Parse(n.Attributes["IsDup"].Value);
            }

            var inl = n.SelectSingleNode("inlines");
            // Without an inlines child the text attribute is required; a missing one throws a
            // NullReferenceException.
            if (inl == null)
            {
                Text = n.Attributes["text"].Value;
                return;
            }
            int ii = Inlines.Count;
            // Existing inlines are cleared first, so loading the same label again replaces its
            // content instead of appending to it.
            Inlines.Clear();
            // Every child element goes through readInlineFromNode, so any child other than
            // LineBreak or Run stops the whole load with an exception.
            foreach (XmlNode nn in inl.ChildNodes)
            {
                var i = readInlineFromNode(nn);
                Inlines.Add(i);
            }
        }
        /// <summary>
        /// Matches the element name against the WPF type names "LineBreak" and "Run". A Run element
        /// without a text attribute throws NullReferenceException.
        /// </summary>
        private Inline readInlineFromNode(XmlNode n)
        {
            if (n.Name == typeof(LineBreak).Name)
            {
                return new LineBreak();
            } else if (n.Name == typeof(Run).Name)
            {
                Run r = new Run();
                r.Text = n.Attributes["text"].Value;
                return r;
            }
            else throw new Exception("противоестественный инлайн: " + n.Name);
        }
        /// <summary>
        /// Blank string properties and a false IsDup are left out of the output, so reading the
        /// element back keeps the defaults. Exactly one of the text attribute or the inlines child
        /// is written, which is the same pair initFromXml checks for.
        /// </summary>
        public void writeXml(XmlTextWriter w)
        {
            w.WriteStartElement(this.GetType().Name);
            if (!string.IsNullOrWhiteSpace(StyleName))
                w.WriteAttributeString("StyleName", StyleName);
            if (!string.IsNullOrWhiteSpace(Formula))
                w.WriteAttributeString("Formula", Formula);
            if (!string.IsNullOrWhiteSpace(Id))
                w.WriteAttributeString("Id", Id);
            if (!string.IsNullOrWhiteSpace(Descr))
                w.WriteAttributeString("Descr", Descr);
            if (!string.IsNullOrWhiteSpace(LblName))
                w.WriteAttributeString("LblName", LblName);

            if (IsDup)
            {
                // bool.ToString gives "True", which bool.Parse in initFromXml reads back.
                w.WriteAttributeString("IsDup", IsDup.ToString());
            }
           
                   

            var b = needInlines();
            if (!b)
            w.WriteAttributeString("text", Text);
            if (b)
            {
                w.WriteStartElement("inlines");
                writePureInlines(w);
                w.WriteEndElement();
            }
            
            
            w.WriteEndElement();
        }

        /// <summary>
        /// The isXaml flag switches the attribute name to "Text". writeXml calls this method with
        /// the default false, so the attribute is lowercase "text", the name readInlineFromNode
        /// expects. A LineBreak is written as an empty element.
        /// </summary>
        private void writePureInlines(XmlTextWriter w, bool isXaml = false)
        {
            string textAttr = "text";
            if (isXaml) textAttr = "Text";
            foreach (var il in this.Inlines)
            {
                w.WriteStartElement(il.GetType().Name);
                if (il is Run)
                {
                    w.WriteAttributeString(textAttr, (il as Run).Text);
                }
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// Inlines are written only when the content is more than one Run whose text equals Text,
        /// so a single line round-trips through the text attribute.
        /// </summary>
        private bool needInlines()
        {
           // For example, Text "Total" held in one Run "Total" makes xnot true and the result
           // false, so the label is stored as an attribute. "A", a LineBreak and "B" give a count
           // of 3 and the result true. With no inlines at all the count is 0, so the result is
           // true and an empty inlines element is written.
           bool xnot = Inlines.Count ==1 && 
                (Inlines.FirstInline is Run && (Inlines.FirstInline as Run).Text==Text);
            return !xnot;
        }

        public TextBlockFake()
        {
            TextWrapping = TextWrapping.Wrap;
           
            light(false);

        }
        /// <summary>
        /// Highlights the label with a half-transparent magenta background when enabled and gray
        /// otherwise.
        /// </summary>
        public void light(bool en = true)
        {
            // The same value 192 is used for the red, blue and, in the off state, green channels.
            // Alpha 128 makes either color about half transparent.
            Byte v = 192;
            if (en)
            {

                Background = new SolidColorBrush(Color.FromArgb(128, v, 0, v));
            } else
            Background = new SolidColorBrush(Color.FromArgb(128, v, v, v));
        }
        public string getSerialized()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The writer is created on a MemoryStream so the element can be returned as text and
            // not written to a file.
            XmlTextWriter w = new XmlTextWriter(ms, Encoding.UTF8);
            this.writeXml(w);
            // Flush pushes the buffered XML into the stream before it is read. ToArray still works
            // after Close has closed the MemoryStream.
            w.Flush();
            w.Close();

            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
