using System.Drawing;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.updates;
using MelveLin.engine;

namespace Courier.NET
{
    /// <summary>
    /// Окно обновления программы: списки обновлений и файлов, прогресс загрузки. "Загрузить" - список обновлений
    /// с сайта поддержки и загрузка новых (UpdatesLoader), "Установить" - утилита обновления, "Проверить файлы" -
    /// сверка файлов программы с эталонным списком сайта (FileChecker).
    /// </summary>
    public class OnlineUpdateForm : Form
    {
        /// <summary>
        /// The fields are public so UpdatesLoader and FileChecker can drive the controls directly.
        /// </summary>
        public ListView updatesListView = new ListView { View = View.Details, Dock = DockStyle.Top, Height = 150, CheckBoxes = true };
        public ListView checkListView = new ListView { View = View.Details, Dock = DockStyle.Fill };
        public Button loadUpdatesBtn = new Button { Text = "Загрузить" };
        public Button installUpdatesBtn = new Button { Text = "Установить" };
        public Button checkFilesButton = new Button { Text = "Проверить файлы" };
        public ProgressBar downloadBar = new ProgressBar { Width = 200 };
        public ProgressBar totalDownloadBar = new ProgressBar { Width = 200 };
        public Label fileLabel = new Label { AutoSize = true };
        public Label speedLabel = new Label { AutoSize = true };
        public Label timeLabel = new Label { AutoSize = true };
        public Label totalFilesLabel = new Label { AutoSize = true };
        public Label totalTimeLabel = new Label { AutoSize = true };

        public OnlineUpdateForm()
        {
            Text = "Обновление программы";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 420);
            updatesListView.Columns.Add("Версия", 80);
            updatesListView.Columns.Add("Дата", 80);
            updatesListView.Columns.Add("Файл", 160);
            updatesListView.Columns.Add("Размер", 80);
            updatesListView.Columns.Add("Описание", 220);
            checkListView.Columns.Add("Файл", 300);
            checkListView.Columns.Add("Результат", 200);
            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 90 };
            bottom.Controls.AddRange(new Control[] { loadUpdatesBtn, installUpdatesBtn, checkFilesButton, downloadBar, fileLabel, speedLabel, timeLabel, totalDownloadBar, totalFilesLabel, totalTimeLabel });
            // Fill is added first and the Bottom panel last. Docking lays out the last-added
            // control first, so the bottom panel and the top list take their space before
            // checkListView fills what is left.
            Controls.Add(checkListView);
            Controls.Add(updatesListView);
            Controls.Add(bottom);
            // Every click creates a new loader, and each loader subscribes to this form's
            // FormClosing.
            loadUpdatesBtn.Click += (s, e) => new UpdatesLoader(this).load();
            installUpdatesBtn.Click += (s, e) => CourierEngine.Instance.runUpdater();
            // The check compares files in the program's start folder against the running product
            // version.
            checkFilesButton.Click += (s, e) => new FileChecker { Form = this, ProgramDirectory = Application.StartupPath }.check(GenericArmEngine.ProductVersion);
        }
    }
}
