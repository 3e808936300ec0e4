/*
 * Hosts the support robot chat page in a single reusable window. getInstance creates the form on
 * first use or after it was disposed. openChatWindow navigates only when the address changes and
 * brings the window forward. A user close hides the form, so the loaded page and its conversation
 * survive.
 */
using System.Drawing;
using System.Windows.Forms;
using MelveLin.GUI;

namespace CourierNETLib
{
    /// <summary>
    /// Окно чата с роботом-помощником службы поддержки ("Краник"): страница чата по адресу из настроек
    /// (GUI/KranikUrl). Одно окно на программу; закрытие только прячет его, разговор сохраняется.
    /// </summary>
    public class RobotKranikForm : Form
    {
        private static RobotKranikForm instance;
        private readonly WebBrowser browser;
        private string currentUrl;

        public static RobotKranikForm getInstance()
        {
            if (instance == null || instance.IsDisposed)
                instance = new RobotKranikForm();
            return instance;
        }

        private RobotKranikForm()
        {
            Text = "Робот-помощник";
            ClientSize = new Size(420, 600);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            // Takes the icon of the first open form when any form is open.
            if (Application.OpenForms.Count > 0)
                Icon = Application.OpenForms[0].Icon;
            browser = new WebBrowser();
            browser.Dock = DockStyle.Fill;
            browser.ScriptErrorsSuppressed = true;
            Controls.Add(browser);
        }

        /// <summary>
        /// Показывает окно чата; страница загружается заново только при другом адресе
        /// </summary>
        public void openChatWindow(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                GenericArmGUI.getInstance().showWarningMessage("Адрес чата с роботом-помощником не задан в настройках (GUI/KranikUrl)!");
                return;
            }
            // Reopening with the same address skips Navigate, so the chat in progress is not
            // reloaded.
            if (url != currentUrl)
            {
                currentUrl = url;
                browser.Navigate(url);
            }
            if (!Visible)
                Show();
            Activate();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only user closes are turned into hiding; shutdown and other close reasons go on to
            // the base handler, so the form can close and be disposed.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
