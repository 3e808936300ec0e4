/*
 * Edits a surname, given name and patronymic in three labelled text boxes and maps them to a fio
 * element with f, i and o children. init fills the boxes from such a node, and writeXml writes one
 * back with the same child names, so init reads back what writeXml wrote, apart from trimmed
 * spaces.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace CommonWpfLib.components
{
    /// <summary>
    /// Фамилия, имя, отчество; в xml - &lt;fio&gt;&lt;f/&gt;&lt;i/&gt;&lt;o/&gt;&lt;/fio&gt;.
    /// </summary>
    public class PanelSimpleFio : Grid
    {
        TextBox tbF = new TextBox(), tbI = new TextBox(), tbO = new TextBox();

        public PanelSimpleFio()
        {
            // Column 0 takes the width of the longest label and column 1 takes the rest for the
            // boxes.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition());
            string[] titles = { "Фамилия", "Имя", "Отчество" };
            TextBox[] boxes = { tbF, tbI, tbO };
            for (int i = 0; i < 3; i++)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var tb = new TextBlock { Text = titles[i], Margin = new Thickness(5), VerticalAlignment = VerticalAlignment.Center };
                boxes[i].Margin = new Thickness(5);
                SetRow(tb, i);
                SetRow(boxes[i], i);
                SetColumn(boxes[i], 1);
                Children.Add(tb);
                Children.Add(boxes[i]);
            }
        }

        public string Fam { get { return tbF.Text; } set { tbF.Text = value ?? ""; } }
        public string Ima { get { return tbI.Text; } set { tbI.Text = value ?? ""; } }
        public string Otch { get { return tbO.Text; } set { tbO.Text = value ?? ""; } }

        public void init(XmlNode fio)
        {
            // A null node leaves the boxes unchanged; a node without one of the children clears
            // that box to an empty string.
            if (fio == null) return;
            Fam = text(fio, "f");
            Ima = text(fio, "i");
            Otch = text(fio, "o");
        }

        static string text(XmlNode n, string s)
        {
            XmlNode c = n.SelectSingleNode(s);
            return c == null ? "" : c.InnerText;
        }

        public void writeXml(XmlTextWriter w)
        {
            w.WriteStartElement("fio");
            // Values are trimmed on write, e.g. " Ivanov " is stored as Ivanov.
            w.WriteElementString("f", Fam.Trim());
            w.WriteElementString("i", Ima.Trim());
            w.WriteElementString("o", Otch.Trim());
            w.WriteEndElement();
        }
    }
}
