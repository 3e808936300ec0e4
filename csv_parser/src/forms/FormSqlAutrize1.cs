/*
 * Asks for a SQL Server login and password under a label showing the connection string, reusing
 * the OK and Cancel buttons of FormGenericDialog.
 */
using System.Windows.Forms;

namespace csv_parser.forms
{
    /// <summary>
    /// Login and password for the SQL Server database named by the connection string.
    /// </summary>
    public class FormSqlAutrize1 : FormGenericDialog
    {
        private TextBox tbLogin;
        private TextBox tbPassw;

        public FormSqlAutrize1(string conn)
        {
            tbLogin = new TextBox() { Left = 110, Top = 40, Width = 200 };
            // The password box masks its characters with the system password character.
            tbPassw = new TextBox() { Left = 110, Top = 70, Width = 200, UseSystemPasswordChar = true };
            panel2.Controls.Add(new Label() { Left = 10, Top = 10, Width = 320, Text = conn });
            panel2.Controls.Add(new Label() { Left = 10, Top = 43, Width = 95, Text = "Логин:" });
            panel2.Controls.Add(new Label() { Left = 10, Top = 73, Width = 95, Text = "Пароль:" });
            panel2.Controls.Add(tbLogin);
            panel2.Controls.Add(tbPassw);
            // Sizes the base's bottom strip and its right part, so the two 75-pixel buttons fit
            // side by side at x 5 and 88 inside the 170-pixel panel.
            panel1.Height = 35;
            panel_right_bottom.Width = 170;
            button1.Location = new System.Drawing.Point(5, 6);
            button2.Location = new System.Drawing.Point(88, 6);
            ClientSize = new System.Drawing.Size(340, 150);
            Text = "Авторизация SQL Server";
        }

        /// <summary>
        /// Both values are returned untrimmed, exactly as typed.
        /// </summary>
        public string getLogin()
        {
            return tbLogin.Text;
        }

        public string getPassw()
        {
            return tbPassw.Text;
        }
    }
}
