/*
 * Shows a server exchange session in a small window with a status line, two progress bars, a log
 * list and a cancel button. The button only sets the static isCancelPressed flag and changes the
 * status text, and stopping the exchange is left to code that reads the flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Courier.NET.forms
{
    /// <summary>
    /// Окно хода сессии обмена с сервером (StandardExchangeAction): состояние, ход текущей передачи и всей сессии,
    /// журнал сессии; кнопка "Прервать" просит прервать обмен между учетными записями.
    /// </summary>
    public class MailExchangeForm : Form
    {
        /// <summary>
        /// Static, so every instance shares it, and nothing in this form ever sets it back to
        /// false.
        /// </summary>
        public static bool isCancelPressed = false;
        public static bool isExchangeRunning = false;

        public Label StatusLabel;
        public ProgressBar CurrentProggressBar;
        public ProgressBar TotalProgressBar;
        public ListView LogList;
        private Button CancelBtn;

        public MailExchangeForm()
        {
            InitializeComponent();
            // the exchange writes its state through BeginInvoke also when the window is not shown (mailbox check)
            CreateHandle();
        }

        private void InitializeComponent()
        {
            this.StatusLabel = new Label();
            this.CurrentProggressBar = new ProgressBar();
            this.TotalProgressBar = new ProgressBar();
            this.LogList = new ListView();
            this.CancelBtn = new Button();
            this.SuspendLayout();
            // StatusLabel
            this.StatusLabel.Location = new Point(12, 9);
            this.StatusLabel.Size = new Size(460, 18);
            // CurrentProggressBar
            this.CurrentProggressBar.Location = new Point(12, 30);
            this.CurrentProggressBar.Size = new Size(460, 14);
            // TotalProgressBar
            this.TotalProgressBar.Location = new Point(12, 50);
            this.TotalProgressBar.Size = new Size(460, 14);
            // LogList
            this.LogList.Location = new Point(12, 72);
            this.LogList.Size = new Size(460, 180);
            this.LogList.View = View.Details;
            this.LogList.HeaderStyle = ColumnHeaderStyle.None;
            this.LogList.Columns.Add("Время", 60);
            this.LogList.Columns.Add("Сообщение", 380);
            // CancelBtn
            this.CancelBtn.Location = new Point(372, 260);
            this.CancelBtn.Size = new Size(100, 24);
            this.CancelBtn.Text = "Прервать";
            this.CancelBtn.Click += new EventHandler(this.CancelBtn_Click);
            // MailExchangeForm
            this.ClientSize = new Size(484, 292);
            this.Controls.AddRange(new Control[] { this.StatusLabel, this.CurrentProggressBar, this.TotalProgressBar, this.LogList, this.CancelBtn });
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Обмен с сервером";
            this.ResumeLayout(false);
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            isCancelPressed = true;
            StatusLabel.Text = "Прерывание обмена...";
        }
    }
}
