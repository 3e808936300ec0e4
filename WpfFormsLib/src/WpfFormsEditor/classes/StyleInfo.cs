/*
 * Holds one named style (alignments, width, margin and font settings) that moves between a form's
 * XML, a WPF `Style` object and live elements. Each property setter stores its value and also
 * appends a matching `Setter` to the internal `Style`, so `getStyle` reflects every assignment
 * made so far. Instances come from `Style` nodes under `TabControl.Resources`, from an existing
 * element, or from a name alone. `writeStyles` and `serialize` write the values back as `Setter`
 * elements using the same property strings that `getSetterFromNode` reads. `setStyleToElement`
 * first resets an element to baseline values and then applies this style.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using CommonLib.util;
using CommonWpfLib.utils;
using System.Windows;
using WpfFormsLib;
using System.Windows.Controls;
using System.Xml;
using System.IO;

namespace WpfFormsEditor.classes
{
   public class StyleInfo
    {

        /// <summary>
        /// Property names exactly as they appear in the `Setter` `Property` attributes. Reading
        /// compares against them and writing emits them, so changing one breaks loading of files
        /// written before the change.
        /// </summary>
        const string PROP_TEXT_ALIGNMENT = "TextBlock.TextAlignment";
        const string PROP_VERTICAL_ALIGNMENT = "TextBlock.VerticalAlignment";
        const string PROP_HOR_ALIGNMENT = "TextBlock.HorizontalAlignment";
        const string PROP_FONT_WEIGHT = "Control.FontWeight";
        const string PROP_FONT_SIZE = "Control.FontSize";
        const string PROP_FONT_STYLE = "Control.FontStyle";
        const string PROP_WIDTH = "Control.Width";
        const string PROP_HEIGHT = "Control.Height";
        const string PROP_MARGIN = "Control.Margin";
        private VerticalAlignment vertAlignment;
        public VerticalAlignment VerticalAlignment
        { get
            {
                return vertAlignment;
            }
            set
            {
                // Besides storing the value, the setter appends a new setter to `st` through
                // `addDepend`. Assigning twice leaves two entries for the same property in the
                // `Style`.
                vertAlignment = value; addDepend(FrameworkElement.VerticalAlignmentProperty, value);
            }
        }
        private System.Windows.HorizontalAlignment hal;
        public System.Windows.HorizontalAlignment HorizontalAlignment
        { get {
                return hal;
            }
            set {
                hal = value; addDepend(FrameworkElement.HorizontalAlignmentProperty, value);
            }
        }
        /// <summary>
        /// The field initializer starts the width at NaN (automatic size) without going through the
        /// property, so no setter is added for this starting value.
        /// </summary>
        double w1 = double.NaN;
        public double Width { get {
                return w1;
            } set { w1 = value; addDepend(FrameworkElement.WidthProperty, value); } }
        private string name;
       
        private System.Windows.TextAlignment textAlignment;

        public TextAlignment TextAlignment
        {
            get { return textAlignment; }
            set { textAlignment = value;  addDepend(TextBlock.TextAlignmentProperty, value); }
        }



        /// <summary>
        /// Builds one `StyleInfo` per `Style` element found directly under `TabControl.Resources`
        /// in the document's root element, in document order. It returns an empty list when there
        /// are none.
        /// </summary>
        public static List<StyleInfo> getListFromDoc(XmlDocument doc)
        {
            List<StyleInfo> l = new List<StyleInfo>();
            var nodes = doc.DocumentElement.SelectNodes("TabControl.Resources/Style");
            foreach (XmlNode n in nodes)
            {
                var s = new StyleInfo(n);
                l.Add(s);
            }
            return l;
        }

        /// <summary>
        /// Same lookup as `getListFromDoc`, returned as an `ObservableCollection` so a bound list
        /// control sees later additions and removals.
        /// </summary>
        public static ObservableCollection<StyleInfo> getListFromDocObservable(XmlDocument doc)
        {
            ObservableCollection<StyleInfo> l = new ObservableCollection<StyleInfo>();
            var nodes = doc.DocumentElement.SelectNodes("TabControl.Resources/Style");
            foreach (XmlNode n in nodes)
            {
                var s = new StyleInfo(n);
                l.Add(s);
            }
            return l;
        }

        /// <summary>
        /// Takes the name from the node's first attribute, whatever that attribute is called. A
        /// style that `writeStyles` wrote with `TargetType` therefore loads with the type name as
        /// its name, and `targetType` stays null. Chaining to the parameterless constructor first
        /// applies the default alignments.
        /// </summary>
        public StyleInfo(XmlNode n):this()
        {
            XmlAttribute key = n.Attributes[0];

            if (WpfFormsLib.engineLib.IsDevMode)
            {
                var o = n.OuterXml;
            }
            name = key.Value;

            // Every child node is handled as a `Setter` carrying `Property` and `Value`
            // attributes. Because they are applied in order, a later setter for the same property
            // wins.
            foreach (XmlNode n1 in n.ChildNodes)
            {
                getSetterFromNode(n1);
            }
        }
        /// <summary>
        /// Maps one `Setter` node onto the matching property by comparing the `Property` string
        /// with the constants, converting the text with the matching helper. Going through the
        /// property also records the value in `st`. The local `Setter` is never used.
        /// </summary>
        private void getSetterFromNode(XmlNode n)
        {
            Setter s = new Setter();
            string p = n.Attributes["Property"].Value;
            string v = n.Attributes["Value"].Value;
            try
            {
                if (p == PROP_MARGIN)
                {
                   
                    Thickness t = CommonHelper.convertThickness(v);
                    this.Margin = t;
                } else if (p == PROP_FONT_STYLE)
                {
                    FontStyle t = CommonHelper.convertFontStyle(v);
                    this.FontStyle = t;
                } else if (p == PROP_FONT_WEIGHT)
                {


                    FontWeight t = CommonHelper.convertFontWeight(v);
                    this.FontWeight = t;
                } else if (p == PROP_VERTICAL_ALIGNMENT)
                {
                    VerticalAlignment t = CommonHelper.convertVertAl(v);
                    this.VerticalAlignment = t;

                } else if (p == PROP_HOR_ALIGNMENT||p=="hal")
                {
                    // The short name "hal" is accepted here as an alias for
                    // `TextBlock.HorizontalAlignment`.
                    HorizontalAlignment t = CommonHelper.convertHorAl(v);
                    this.HorizontalAlignment = t;

                } else if (p == PROP_TEXT_ALIGNMENT)
                {
                    // `Enum.Parse` expects the member name with matching case, such as "Center",
                    // which is the form `writeOneSetter` produces through `ToString`.
                    TextAlignment t = (TextAlignment)Enum.Parse(typeof(TextAlignment), v);
                    this.TextAlignment = t;
                } else if (p == PROP_FONT_SIZE)
                {
                    double t = CommonUtils.getDouble(v, false);
                    this.FontSize = t;

                } else if (p == PROP_WIDTH)
                {
                    double t = CommonUtils.getDouble(v, false);
                    this.Width = t;

                }

                else
                    throw new Exception("Неизвестное свойство в стилях: " + p);


            }catch(Exception ex)
            {
                // Every failure is rethrown with the value, the property and the style name, with
                // the original exception kept as the inner one. This covers conversion errors and
                // also property names that have no branch, such as `Control.Height`.
                throw new Exception(string.Format("ошибка преобразования значения [{0}] свойства [{1}] в стиле [{2}]", v, p, name), ex);
            }
        }

        /// <summary>
        /// The WPF `Style` built up by the property setters. It is created in the parameterless
        /// constructor and can be replaced through `setStyle`.
        /// </summary>
        Style st;
        public Style getStyle()
        {
           
            return st;
        }

        Type targetType = null;
        /// <summary>
        /// A style created for a type is written with a `TargetType` attribute instead of an
        /// `x:Key`.
        /// </summary>
        public StyleInfo(Type t):this()
        {
            targetType = t;
        }

        public string getName()
        {

            return name;
        }


        /// <summary>
        /// Every other constructor chains here. The new `Style` exists before the two alignment
        /// assignments, so it already holds two setters: `VerticalAlignment` Center and
        /// `HorizontalAlignment` Stretch.
        /// </summary>
        public StyleInfo()
        {
            st = new Style();
            VerticalAlignment = System.Windows.VerticalAlignment.Center;
           HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// создает инфо о стиле по имеющемуся элементу
        /// </summary>
        public StyleInfo(FrameworkElement fe, string n):this()
        {
            this.name = n;
            // Reflection copies each public property of `StyleInfo` for which the element has a
            // property of the same name. Properties the element lacks are skipped; for example, a
            // non-`TextBlock` has no `TextAlignment`. Each copy goes through the setter, so every
            // copied value also lands in `st`.
            var props = this.GetType().GetProperties();
            foreach(var p in props)
            {
                var thisProp = fe.GetType().GetProperty(p.Name); 
                if (thisProp==null)
                {
                    continue;
                }
                var val = thisProp.GetValue(fe, null);
                p.SetValue(this, val, null);
                
            }
        }

     


        /// <summary>
        /// Creates a style carrying only the name and the constructor defaults.
        /// </summary>
        public StyleInfo(string name1 ) : this()
        {
            var props = this.GetType().GetProperties();
            name = name1;


           
            var v = this.FontWeight;
          


        }

      

        /// <summary>
        /// Returns the name, which is what a list control shows for each style.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public void writeStyles(XmlTextWriter w)
        {
            writeStyles(w, false);
        }

        /// <summary>
        /// Writes the style as one `Style` element, keyed by name unless a target type was set.
        /// `isNamespace` adds the `xmlns:x` declaration so the element stays valid XAML when
        /// written on its own, as `serialize` does.
        /// </summary>
        public void writeStyles(XmlTextWriter w,bool isNamespace)
        {
            w.WriteStartElement("Style");
            if (targetType == null)
                w.WriteAttributeString("x:Key", name);
            else w.WriteAttributeString("TargetType", targetType.Name);
            if (isNamespace)
            {
                w.WriteAttributeString("xmlns:x", "http://schemas.microsoft.com/winfx/2006/xaml");
            }
            writeSetters(w);
           
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes a setter for each value only where it differs from a baseline, except that both
        /// alignments and `Margin` are always written. For example, a Left text alignment and
        /// Normal font weight and style produce no setters.
        /// </summary>
        private void writeSetters(XmlTextWriter w)
        {
            var myv = this.TextAlignment;
            if (TextAlignment != TextAlignment.Left)
            {
                writeOneSetter(w, PROP_TEXT_ALIGNMENT, TextAlignment);
            }

            writeOneSetter(w, PROP_VERTICAL_ALIGNMENT, VerticalAlignment);
            writeOneSetter(w, PROP_HOR_ALIGNMENT, HorizontalAlignment);
            if (FontWeight != FontWeights.Normal)
                writeOneSetter(w, PROP_FONT_WEIGHT, FontWeight);
             // A width of NaN is not 0, so an automatic width is still written, and
             // `writeOneSetter` turns it into the text "NaN".
             if (Width != 0  )
                writeOneSetter(w, PROP_WIDTH, Width);
            Thickness tIt = this.Margin;
            writeOneSetter(w, PROP_MARGIN, Margin);
            if (this.FontSize != 0)
                writeOneSetter(w, PROP_FONT_SIZE, FontSize);

           


            if (FontStyle != FontStyles.Normal)
            {
                writeOneSetter(w, PROP_FONT_STYLE, FontStyle);
            }



        }
        /// <summary>
        /// Turns the value into text with `ToString`, except a double NaN, which becomes "NaN", and
        /// writes a single `Setter` element.
        /// </summary>
        private void writeOneSetter(XmlTextWriter w,string p, object v)
        {
            string vs ;
            Type t = v.GetType();
            if (v is double && double.IsNaN((double)v))
                vs = "NaN";
            else
                vs = v.ToString();


            w.WriteStartElement("Setter");
            w.WriteAttributeString("Property", p);

            w.WriteAttributeString("Value", vs);
            w.WriteEndElement();
        }
        Thickness margin;
        public Thickness Margin { get {
                return  margin;
            } set {
                margin = value;
                addDepend(FrameworkElement.MarginProperty, value);
            } }
        /// <summary>
        /// Appends a setter for the dependency property to the current `st`. Nothing is ever
        /// removed, so the `Style` grows with every assignment.
        /// </summary>
        private void addDepend(DependencyProperty dp, object ob)
        {
            Setter s = new Setter();
            s.Property= dp;
            s.Value = ob;
            st.Setters.Add(s);
        }
        FontStyle fontStyle;
        public FontStyle FontStyle { get {
                return fontStyle;
            } set {
                fontStyle = value;
                addDepend(Control.FontStyleProperty, value);
            } }
        FontWeight fontWeight;
        public FontWeight FontWeight {
            get { return fontWeight; }
            set { fontWeight = value; addDepend(Control.FontWeightProperty,value); }
        }

        /// <summary>
        /// Starts at 11, the same size `reset` gives a `TextBlock`.
        /// </summary>
        double fontSize = 11;
        public double FontSize {
            get { return fontSize; }
            set { fontSize = value;addDepend(Control.FontSizeProperty, value); }
        }


        

        /// <summary>
        /// Replaces the `Style` returned by `getStyle`. Later property assignments add their
        /// setters to this new `Style`.
        /// </summary>
        public void setStyle(Style st1)
        {
            this.st = st1;
        }

        /// <summary>
        /// Puts an element back to baseline values so that applying a style does not inherit
        /// leftovers from a previous one. Width becomes automatic and the margin zero. A
        /// `TextBlock` also gets Normal weight and style, size 11, Left text alignment and
        /// stretched alignments.
        /// </summary>
        public static void reset(FrameworkElement fe)
        {
            fe.Width = double.NaN;
            fe.Margin = new Thickness(0);
            if (fe is TextBlock)
            {
                var tb = fe as TextBlock;

                tb.FontWeight = FontWeights.Normal;

                tb.FontStyle = FontStyles.Normal;
                
                tb.FontSize = 11;
                tb.TextAlignment = TextAlignment.Left;
                tb.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
               
              
               
            }
         
            
        }
        private void setProps(FrameworkElement feDest, FrameworkElement feSrc)
        {
            // беру все доступные свойства из оригинального элемента
            List<string> allCs = feSrc.GetType().GetProperties().Select(p => p.Name).ToList();
            List<string> allReally = allCs.Except(new string[] { "Text", "Inlines", "BorderBrush", "BorderThickness", "Background" }).ToList();



            allReally = GetType().GetProperties().Select(p => p.Name).ToList();
            var inf = new StyleInfo();
           AttribFakeGeneric.ExchangeProps(allReally, feDest, inf, true);


        }
        /// <summary>
        /// Resets the element and then applies this style's values. Font and text alignment
        /// settings apply only to a `TextBlock`, and are skipped when they equal the baseline that
        /// `reset` already set. Both alignments are always copied.
        /// </summary>
        public void setStyleToElement(FrameworkElement fe)
        {
            StyleInfo.reset(fe);
            if (fe is TextBlock && FontWeight != FontWeights.Normal)
                (fe as TextBlock).FontWeight = FontWeight;
            if  ((fe is TextBlock && TextAlignment != TextAlignment.Left))
                (fe as TextBlock).TextAlignment = TextAlignment;

            fe.VerticalAlignment = VerticalAlignment;
            fe.HorizontalAlignment = HorizontalAlignment;
             if  (Width!=0&&Width!=double.NaN)
                fe.Width = Width;
            if (Margin != null)
                fe.Margin = Margin;
            if  (FontSize != 0 && fe is TextBlock)
                (fe as TextBlock).FontSize = FontSize;

            if (fe is TextBlock && FontStyle != FontStyles.Normal)
            {
                (fe as TextBlock).FontStyle = FontStyle;
            }
        }

        /// <summary>
        /// Collects the distinct, non-blank style names in list order. Every item in the list box
        /// must be a `StyleInfo`, or the cast in the loop throws.
        /// </summary>
        public static List<string> getListExistNames(ListBox listBoxStyles1)
        {
            var xres = new List<string>();
            foreach(StyleInfo si in listBoxStyles1.Items)
            {
                var n = si.getName();
                if (string.IsNullOrWhiteSpace(n))
                {
                    continue;
                }
                if (!xres.Contains(n))
                    xres.Add(n);
            }
            return xres;
        }
        /// <summary>
        /// Writes this one style, with its namespace declaration, into memory using code page 1251
        /// and decodes the bytes back into a string.
        /// </summary>
        public string serialize()
        {
           
            MemoryStream ms = new MemoryStream();
            var encoding = Encoding.GetEncoding(1251);
            XmlTextWriter w = new XmlTextWriter(ms, encoding);
            writeStyles(w,true);
            // The writer has to be flushed and closed before `ToArray`, so that everything it has
            // buffered is in the stream.
            w.Flush(); w.Close();
            string res = encoding.GetString(ms.ToArray());
            ms.Close();
            return res;
        }


    }
}
