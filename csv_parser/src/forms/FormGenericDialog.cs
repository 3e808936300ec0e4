using System.Windows.Forms;

#if CSV_PARSER_LIB
namespace csv_parser_lib.forms
#else
namespace csv_parser.forms
#endif
{
    /// <summary>
    /// Base of the converter's dialogs: the content goes into panel2, the bottom strip panel1 holds
    /// OK (button1) and Cancel (button2) on its right part panel_right_bottom.
    /// </summary>
    public class FormGenericDialog : Form
    {
        protected Panel panel1;
        protected Panel panel2;
        protected Panel panel_right_bottom;
        protected Button button1;
        protected Button button2;

        public FormGenericDialog()
        {
            panel1 = new Panel();
            panel2 = new Panel();
            panel_right_bottom = new Panel();
            button1 = new Button();
            button2 = new Button();
            panel1.SuspendLayout();
            panel_right_bottom.SuspendLayout();
            SuspendLayout();

            button1.Text = "OK";
            button1.DialogResult = DialogResult.OK;
            button1.Size = new System.Drawing.Size(75, 23);
            button2.Text = "Отмена";
            button2.DialogResult = DialogResult.Cancel;
            button2.Size = new System.Drawing.Size(75, 23);
            panel_right_bottom.Controls.Add(button1);
            panel_right_bottom.Controls.Add(button2);
            panel_right_bottom.Dock = DockStyle.Right;
            panel1.Controls.Add(panel_right_bottom);
            panel1.Dock = DockStyle.Bottom;
            panel2.Dock = DockStyle.Fill;
            panel2.BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(panel2);
            Controls.Add(panel1);
            AcceptButton = button1;
            CancelButton = button2;
            StartPosition = FormStartPosition.CenterParent;

            panel_right_bottom.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
