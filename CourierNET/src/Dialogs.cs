using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

// Небольшие диалоги хоста Courier.NET, которые открывают движок, главное окно и плагины.
namespace Courier.NET
{
    /// <summary>Основа простых диалогов: область содержимого и кнопки OK/Отмена внизу.</summary>
    public class CourierDialogBase : Form
    {
        /// <summary>
        /// Subclasses put their content above this bottom strip, and may add their own controls
        /// into it.
        /// </summary>
        protected Panel buttonsPanel = new Panel { Dock = DockStyle.Bottom, Height = 44 };
        public Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right };
        public Button cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        public CourierDialogBase()
        {
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(460, 220);
            buttonsPanel.Controls.Add(okButton);
            buttonsPanel.Controls.Add(cancelButton);
            // The buttons are right-aligned again on every resize. For a width of 460, Cancel sits
            // at x=360 and OK at x=264, which leaves a 6 px gap between the two 90 px buttons.
            buttonsPanel.Resize += (s, e) =>
            {
                cancelButton.Location = new Point(buttonsPanel.Width - 100, 8);
                okButton.Location = new Point(buttonsPanel.Width - 196, 8);
            };
            Controls.Add(buttonsPanel);
            // Enter presses OK and Esc presses Cancel, and the buttons' DialogResult closes the
            // form.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }
    }

    /// <summary>Окно длительной операции (текст и бегущая полоса).</summary>
    public class ProgressForm : Form
    {
        public Label label = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter };
        public ProgressBar progress = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee };

        public ProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 60);
            ControlBox = false;
            // The control added later is docked first, so the label sits above the bar. Swapping
            // these two calls swaps their places.
            Controls.Add(progress);
            Controls.Add(label);
        }
    }

    /// <summary>О программе: продукт, версия, база данных.</summary>
    public class CourierAboutBox : CourierDialogBase
    {
        public CourierAboutBox()
        {
            Text = "О программе";
            // Only OK is shown, and this dialog has nothing to cancel.
            cancelButton.Visible = false;
            Controls.Add(new Label
            {
                Location = new Point(12, 12), Size = new Size(430, 150),
                Text = GenericArmEngine.ProductName + "\r\nВерсия " + GenericArmEngine.ProductVersion
                    + "\r\nБаза данных: " + (CourierEngine.Instance == null ? "" : CourierEngine.Instance.dbProv + " " + GenericArmEngine.DBName)
            });
        }
    }

    /// <summary>Просмотр HTML-страницы.</summary>
    public class ViewDocForm : Form
    {
        public WebBrowser WebBrowser = new WebBrowser { Dock = DockStyle.Fill };

        public ViewDocForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(900, 650);
            Controls.Add(WebBrowser);
        }
    }

    /// <summary>Страница с вопросом и двумя кнопками (OK - первая).</summary>
    public class ModalWebDialog : CourierDialogBase
    {
        protected WebBrowser browser = new WebBrowser { Dock = DockStyle.Fill };
        protected Label header = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };

        public ModalWebDialog()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            Controls.Add(browser);
            Controls.Add(header);
        }

        public void init(Icon icon, string caption, string pageFile, string okText, string cancelText, int width, int height)
        {
            if (icon != null) Icon = icon;
            Text = caption;
            header.Text = caption;
            okButton.Text = okText;
            cancelButton.Text = cancelText;
            ClientSize = new Size(width, height);
            GenericArmGUI.navigate(browser, "file://" + pageFile);
        }
    }

    /// <summary>Подтверждение запроса на выпуск сертификата; можно выбрать выпуск вместе с лицензией на программу.</summary>
    public class ReissueCertInfoForm : ModalWebDialog
    {
        private CheckBox programmBox = new CheckBox { Text = "Вместе с лицензией на программу", AutoSize = true, Location = new Point(10, 12) };
        public FZ63CertHandleHelper FZ63 { get; set; }
        public bool isProgramm { get { return programmBox.Checked; } }

        public ReissueCertInfoForm()
        {
            // The check box goes into the button strip at its left edge, so it stays next to OK
            // and Cancel when the form is resized.
            buttonsPanel.Controls.Add(programmBox);
        }

        public void initRCIF(Icon icon, string caption, string pageFile, string okText, string cancelText, int width, int height)
        {
            init(icon, caption, pageFile, okText, cancelText, width, height);
        }
    }

    /// <summary>Результат проверки формата: текст документа и список ошибок; OK - продолжить несмотря на ошибки.</summary>
    public class CheckResultForm1 : CourierDialogBase
    {
        /// <summary>
        /// This is the same button as the inherited cancelButton, exposed under a second name.
        /// </summary>
        public Button cancelBtn;

        public CheckResultForm1(string docText, List<com.rennefen.mns.formatchecker.intf.IMNSFormatError> errors)
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = new Size(760, 480);
            cancelBtn = cancelButton;
            okButton.Text = "Продолжить";
            ListView list = new ListView { View = View.Details, Dock = DockStyle.Top, Height = 200, FullRowSelect = true };
            list.Columns.Add("Ошибка", 700);
            // A null error list shows as an empty list.
            foreach (var e in errors ?? new List<com.rennefen.mns.formatchecker.intf.IMNSFormatError>()) list.Items.Add(e.ToString());
            TextBox text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = docText ?? "" };
            Controls.Add(text);
            Controls.Add(list);
        }
    }

    /// <summary>Шаги мастера подписи и отправки.</summary>
    public class DocWizardForm : Form
    {
        private Label title = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private Label text = new Label { Dock = DockStyle.Fill };
        private PictureBox pic = new PictureBox { Dock = DockStyle.Left, Width = 72, SizeMode = PictureBoxSizeMode.CenterImage };

        public DocWizardForm()
        {
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(520, 200);
            Text = "Мастер";
            // Text is added first and docked last, so it fills whatever space the title and the
            // picture leave.
            Controls.Add(text);
            Controls.Add(pic);
            Controls.Add(title);
        }

        public void setState(string caption, string description, string iconName)
        {
            setState(caption, description, iconName, 0);
        }

        public void setState(string caption, string description, string iconName, int progress)
        {
            title.Text = caption;
            text.Text = description;
            pic.Image = GenericArmGUI.iconsCache.getIcon(iconName, 64);
            // The first call shows the form. Refresh and DoEvents make each step visible while the
            // caller keeps the UI thread busy.
            if (!Visible) Show();
            Refresh();
            Application.DoEvents();
        }
    }

    /// <summary>Отправка диагностических сведений об ошибке в Службу Поддержки.</summary>
    public class SendDiagInfoForm : CourierDialogBase
    {
        public string HtmlPageFile { get; set; }
        public string ScreenshotFileName { get; set; }
        private TextBox comment = new TextBox { Multiline = true, Location = new Point(12, 30), Size = new Size(430, 120) };

        public SendDiagInfoForm()
        {
            Text = "Сообщение об ошибке";
            okButton.Text = "Отправить";
            Controls.Add(new Label { Text = "Опишите, что Вы делали перед ошибкой:", AutoSize = true, Location = new Point(12, 8) });
            Controls.Add(comment);
            // The comment is HTML-encoded and appended to the page before sending. It stays in the
            // file even when the send fails.
            okButton.Click += (s, e) =>
            {
                if (!string.IsNullOrEmpty(HtmlPageFile) && File.Exists(HtmlPageFile))
                    File.AppendAllText(HtmlPageFile, "<p>" + System.Net.WebUtility.HtmlEncode(comment.Text) + "</p>");
                try
                {
                    send();
                }
                catch (Exception ex)
                {
                    // as the engine's sendLetterToSupport does: not sent - the mail client is offered instead
                    RennefenLogger.error("Ошибка отправки диагностической информации на портал", ex);
                    GenericArmGUI.getInstance().showErrorMessage("Не удалось отправить ошибку через портал", ex);
                    // This overrides the OK result that the button has already set, so the caller
                    // sees Cancel when the send failed.
                    DialogResult = DialogResult.Cancel;
                }
            };
        }

        /// <summary>
        /// Страница ошибки (и снимок экрана) - архивом в ящик Службы Поддержки (MailServer/SOEDHTTPPortalSupportEmail)
        /// через портал оператора от учетной записи текущей организации.
        /// </summary>
        private void send()
        {
            // Only files that exist are packed, so a missing screenshot is left out.
            List<string> files = new List<string>();
            foreach (string f in new[] { HtmlPageFile, ScreenshotFileName })
                if (!string.IsNullOrEmpty(f) && File.Exists(f)) files.Add(f);
            // The name has second precision, so two sends within the same second share one archive
            // path.
            string zip = Path.Combine(GenericArmEngine.TempPath, "diag_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".zip");
            ZipUtils.zip(zip, files, 9);
            CourierAbonent org = CourierEngine.Instance.LocalOrganization;
            string warning;
            // the portal's refusal (null, its reason in warning) is reported as a failure
            if (new MelveLin.network.SOEDHttpPortalClient { Url = org.getWebPortalUrl(), Email = org.email, Password = org.getPassword() }
                .PostMessage(Path.GetFileName(zip), Guid.NewGuid().ToString(), CourierEngine.Instance.getSetting("MailServer", "SOEDHTTPPortalSupportEmail"),
                    File.ReadAllBytes(zip), out warning, 0, "Сообщение об ошибке " + org.code) == null)
                throw new Exception(warning);
        }
    }

    /// <summary>Роли пользователей и разрешенные им действия.</summary>
    public class UserRolesForm : CourierDialogBase
    {
        public CourierEngine Engine { get; set; }
        private ListView roles = new ListView { View = View.Details, Location = new Point(12, 12), Size = new Size(530, 260), FullRowSelect = true };

        public UserRolesForm()
        {
            Text = "Роли пользователей";
            ClientSize = new Size(560, 330);
            cancelButton.Visible = false;
            roles.Columns.Add("Роль", 150);
            roles.Columns.Add("Описание", 180);
            roles.Columns.Add("Действия", 190);
            Controls.Add(roles);
            Load += (s, e) =>
            {
                // Roles are loaded when the form loads, ordered by ROLE_NAME. Each role's granted
                // actions are shown as one comma-separated cell.
                foreach (CourierUserRole r in AGenericDBRecord.getAll<CourierUserRole>("", "ROLE_NAME"))
                    roles.Items.Add(new ListViewItem(new[] { r.Name, r.description, string.Join(",", r.grantedActions) }));
            };
        }
    }

    /// <summary>Параметры удаленного доступа (имя подключения в настройках Connection/RASEntry).</summary>
    public class RASSettingsForm : CourierDialogBase
    {
        private TextBox entry = new TextBox { Location = new Point(150, 20), Width = 290 };

        public RASSettingsForm()
        {
            Text = "Подключение удаленного доступа";
            ClientSize = new Size(460, 110);
            Controls.Add(new Label { Text = "Имя подключения:", AutoSize = true, Location = new Point(12, 23) });
            Controls.Add(entry);
            Load += (s, e) => entry.Text = CourierEngine.Instance.getSetting("Connection", "RASEntry");
            okButton.Click += (s, e) =>
            {
                // The trimmed name is saved to the settings store at once. Cancel leaves the
                // stored value untouched.
                CourierEngine.Instance.setSetting("Connection", "RASEntry", entry.Text.Trim());
                CourierEngine.Instance.saveSettings();
            };
        }
    }

    /// <summary>Проверка всех подписей документа со списком результатов.</summary>
    public class CheckSignaturesForm : CourierDialogBase
    {
        private ListView list = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true };

        public CheckSignaturesForm()
        {
            Text = "Проверка подписей";
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = new Size(640, 300);
            cancelButton.Visible = false;
            list.Columns.Add("Подписант", 200);
            list.Columns.Add("Результат", 400);
            Controls.Add(list);
        }

        public void ShowAndCheck(CourierDocument doc)
        {
            Text = "Проверка подписей " + doc.filename;
            // Each signature is checked on its own, and a failure lists its exception message
            // instead of stopping the loop. check() also validates the certificate chain, so a
            // rejected certificate appears as a failed signature.
            foreach (CourierSignature sig in doc.getSignatures())
            {
                string res;
                try
                {
                    sig.check();
                    res = "Подпись верна";
                }
                catch (Exception e)
                {
                    res = e.Message;
                }
                list.Items.Add(new ListViewItem(new[] { sig.FIO, res }));
            }
            // The dialog opens only after every signature has been checked, so slow checks delay
            // it.
            ShowDialog();
        }
    }

    /// <summary>Отладочный генератор SQL-запросов (режим разработчика).</summary>
    public class ReqQueryGeneratorForm : CourierDialogBase
    {
        private TextBox sql = new TextBox { Multiline = true, Location = new Point(12, 12), Size = new Size(430, 60) };
        private TextBox result = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Location = new Point(12, 80), Size = new Size(430, 100) };

        public ReqQueryGeneratorForm()
        {
            Text = "Запрос к БД";
            okButton.Text = "Выполнить";
            // None keeps the form open after a click, so several queries can be run in turn.
            okButton.DialogResult = DialogResult.None;
            Controls.Add(sql);
            Controls.Add(result);
            okButton.Click += (s, e) =>
            {
                try
                {
                    // Each row becomes "key=value" pairs joined by "; ", and rows are separated by
                    // CRLF. An error replaces the output with its message.
                    result.Text = string.Join("\r\n", DBHelper.executeQuery(sql.Text).Select(r => string.Join("; ", r.Select(p => p.Key + "=" + p.Value))));
                }
                catch (Exception ex)
                {
                    result.Text = ex.Message;
                }
            };
        }
    }
}

namespace Courier.NET.Utils
{
    /// <summary>Ошибка проверки НДС-отчетности.</summary>
    public class ExceptionNds : Exception
    {
        public ExceptionNds(string message) : base(message) { }
    }
}

namespace Courier.NET.DB
{
    /// <summary>Уровни записей истории документа (DH_ALERT_LEVEL).</summary>
    public static class CourierDocHistoryItem
    {
        public const string TYPE_INFO = "INFO";
        public const string TYPE_WARN = "WARN";
    }
}
