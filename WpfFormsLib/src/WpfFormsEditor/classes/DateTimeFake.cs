/*
 * Date attribute placeholder that builds a DatePicker1, copies its Format onto the picker, draws
 * in a fixed dark red tint, and stores Format in a DateFormat child element after the base
 * content.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml;
using WpfFormsLib.classes.fake;
using WpfFormsLib.forms;
using WpfFormsLib.classes;

namespace WpfFormsEditor.classes
{
	public class DateTimeFake : AttribFakeGeneric
	{
        public string Format { get; set; }
		protected override FrameworkElement getElem(FormProcGeneric proc)
		{
			return new DatePicker1();
		}

	

		protected override Brush getInactiveBrush()
		{
			// Ignores AC, so this attribute does not switch to the darker gray.
			return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#88800000"));
		}

		/// <summary>
		/// Replaces the base list, so getElement copies only Format and not TagNameCondi onto the
		/// picker.
		/// </summary>
		public override string getExtraPropsList()
		{
			return "Format";
		}

        protected override void writeInnerContent(XmlTextWriter w)
        {
            // Calling the base first keeps its attributes ahead of the DateFormat child element.
            base.writeInnerContent(w);

            if (!string.IsNullOrWhiteSpace(Format))
            {
                w.WriteStartElement("DateFormat");
                w.WriteAttributeString("Format", Format);
                w.WriteEndElement();
            }
        }

        protected override void loadInnerContent(XmlNode n)
        {
            base.loadInnerContent(n);
            var xn1 = n.SelectSingleNode("DateFormat");
            if (xn1 != null)
            {
                var a = xn1.Attributes["Format"];

                if (a != null)
                {
                    Format = a.Value;
                }
            }
        }





	}
}
