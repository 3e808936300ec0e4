using System.Drawing;
using System.Windows.Forms;
#if CSV_PARSER_LIB
using csv_parser_lib.classes;

namespace csv_parser_lib.forms
#else
using csv_parser.classes;

namespace csv_parser.forms
#endif
{
    /// <summary>
    /// One splittable column of the profile editor: checkBox1 (captioned with the column, set by
    /// Text) says whether the column is cut in two, the combo gives the symbol it is cut at.
    /// </summary>
    public class ProfilePanel : UserControl
    {
        public CheckBox checkBox1;
        private ComboBox comboBox1;

        public ProfilePanel()
        {
            checkBox1 = new CheckBox();
            comboBox1 = new ComboBox();
            SuspendLayout();
            checkBox1.Location = new Point(5, 5);
            checkBox1.Size = new Size(420, 21);
            checkBox1.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.Items.AddRange(getCharsAsSeparators());
            comboBox1.SelectedIndex = 0;
            comboBox1.Size = new Size(70, 21);
            comboBox1.Location = new Point(430, 4);
            comboBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(checkBox1);
            Controls.Add(comboBox1);
            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(505, 30);
            ResumeLayout(false);
        }

        public override string Text
        {
            get { return checkBox1.Text; }
            set { checkBox1.Text = value; }
        }

        public LogicItem getLogicItem()
        {
            return new LogicItem()
            {
                breakSign = (byte)(checkBox1.Checked ? 1 : 0),
                symbol = FormEditProfile.getCharFromComboString(comboBox1.Text)
            };
        }

        public void setChar(char c)
        {
            FormEditProfile.setIndexByChar(comboBox1, c);
        }

        /// <summary>
        /// The separators offered for cells with several values; the space is shown as a word.
        /// </summary>
        public static string[] getCharsAsSeparators()
        {
            return new string[] { "/", ";", ",", "-", "\\", "|", getStringOrSpaceWordByChar(' ') };
        }

        public static string getStringOrSpaceWordByChar(char c)
        {
            return c == ' ' ? "пробел" : c.ToString();
        }
    }
}
