/*
 * A text field paired with a drop-down of four match kinds, listed in the same order as
 * TextSearchTypes so the selected index converts straight to the enum. Changes in the inner text
 * box are raised again with this control as sender. getSQLCondition turns the trimmed text and the
 * chosen kind into a LIKE pattern for a named parameter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelveLin.VisualControls
{
    /// <summary>
    /// Поле поиска по фрагменту текста с выбором вида совпадения (точно, начинается, содержит, заканчивается);
    /// getSQLCondition строит условие LIKE для выбранного вида.
    /// </summary>
    public class FragmentTextBox : UserControl
    {
        public enum TextSearchTypes { STRICT, BEGINS, CONTAINS, ENDS }

        public TextBox textBox = new TextBox { Dock = DockStyle.Fill };
        private ComboBox typeBox = new ComboBox { Dock = DockStyle.Right, Width = 110, DropDownStyle = ComboBoxStyle.DropDownList };
        public event EventHandler TextBoxTextChanged;

        public TextSearchTypes CurrentSearchType
        {
            // Math.Max maps an empty selection (-1) to STRICT.
            get { return (TextSearchTypes)Math.Max(0, typeBox.SelectedIndex); }
            // Relies on the enum values matching the item positions 0 to 3.
            set { typeBox.SelectedIndex = (int)value; }
        }

        public FragmentTextBox()
        {
            Height = 22;
            typeBox.Items.AddRange(new object[] { "точно", "начинается с", "содержит", "заканчивается на" });
            typeBox.SelectedIndex = (int)TextSearchTypes.CONTAINS;
            Controls.Add(textBox);
            Controls.Add(typeBox);
            // Raised again from this control, so subscribers see it as the sender rather than the
            // inner text box.
            textBox.TextChanged += (s, e) => { if (TextBoxTextChanged != null) TextBoxTextChanged(this, e); };
        }

        public void setSearchType(TextSearchTypes type)
        {
            CurrentSearchType = type;
        }

        /// <summary>Условие "поле LIKE @параметр"; from - значение параметра с учетом вида поиска, to не используется.</summary>
        public string getSQLCondition(string field, string paramName, out string from, out string to)
        {
            // Example: text " ab " gives "ab" with STRICT, "ab%" with BEGINS, "%ab" with ENDS and
            // "%ab%" with CONTAINS; empty text with CONTAINS gives "%%".
            string t = textBox.Text.Trim();
            switch (CurrentSearchType)
            {
                case TextSearchTypes.STRICT: from = t; break;
                case TextSearchTypes.BEGINS: from = t + "%"; break;
                case TextSearchTypes.ENDS: from = "%" + t; break;
                default: from = "%" + t + "%"; break;
            }
            to = null;
            // Only the parameter name goes into the SQL text; the caller binds from to it.
            return field + " LIKE @" + paramName;
        }
    }
}
