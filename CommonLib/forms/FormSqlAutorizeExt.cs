/*
 * Login dialog for SQL Server with a server label, a Windows-authentication checkbox and
 * login/password boxes. The boxes are disabled while the checkbox is ticked. Callers set the
 * server, show the dialog, then read IsNTautentificate, Login, Password and ConnectionString.
 */
using System.Windows.Forms;

namespace CommonLib.forms
{
    /// <summary>
    /// Вход на MS SQL Server: проверка подлинности Windows или логин и пароль SQL Server.
    /// </summary>
    public class FormSqlAutorizeExt : Form
    {
        Label lblServer = new Label { Left = 10, Top = 12, Width = 360 };
        CheckBox cbNT = new CheckBox { Text = "Проверка подлинности Windows", Left = 10, Top = 38, Width = 360 };
        TextBox tbLogin = new TextBox { Left = 110, Top = 66, Width = 260 };
        TextBox tbPassword = new TextBox { Left = 110, Top = 94, Width = 260, UseSystemPasswordChar = true };
        /// <summary>
        /// setServer maps null to "" so that the label and ConnectionString use the same value.
        /// </summary>
        string server = "";

        public FormSqlAutorizeExt()
        {
            Text = "Подключение к серверу";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(384, 160);
            // DialogResult on each button closes the modal form without click handlers, and
            // AcceptButton/CancelButton bind Enter and Esc to them.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 214, Top = 126 };
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Left = 296, Top = 126 };
            Controls.AddRange(new Control[] { lblServer, cbNT, new Label { Text = "Логин", Left = 10, Top = 69, Width = 90 }, tbLogin,
                new Label { Text = "Пароль", Left = 10, Top = 97, Width = 90 }, tbPassword, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // Runs only on a change, so setting IsNTautentificate to its current value leaves the
            // boxes as they are; they start enabled.
            cbNT.CheckedChanged += (s, e) => tbLogin.Enabled = tbPassword.Enabled = !cbNT.Checked;
        }

        public void setServer(string s)
        {
            server = s ?? "";
            lblServer.Text = "Сервер: " + server;
        }

        public bool IsNTautentificate
        {
            get { return cbNT.Checked; }
            set { cbNT.Checked = value; }
        }

        public string Login { get { return tbLogin.Text; } }

        public string Password { get { return tbPassword.Text; } }

        /// <summary>
        /// Строка соединения с сервером по проверке подлинности Windows.
        /// </summary>
        public string ConnectionString
        {
            // Built from the server name only, e.g. "srv1" gives "Data Source=srv1; Integrated
            // Security=SSPI;"; Login and Password are not included.
            get { return "Data Source=" + server + "; Integrated Security=SSPI;"; }
        }
    }
}
