/*
 * Static UI helpers: waiting until a file or a named mutex is free, message boxes that share one
 * title and are also logged through RennefenLogger, loading a bitmap without keeping its file
 * locked, and a progress label and bar. The progress controls are static fields that a form has to
 * assign; until then showProgressForm and hideProgressForm fail inside their try blocks and do
 * nothing.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using MelveLin;
using System.Drawing;
using System.Net.Mail;

namespace MelveLin.util {
    public class GUIUtils {
        public static string SETTINGS_PATH = "./config/settings.xml";

        /// <summary>
        /// Ожидаем, пока файл указанный файл не освободится от блокировок. Метод возвращает true в случае, если файл освободился в течение указанного количества времени timeoutMs.
        /// Если timeoutMs==0, то пытаемся открыть файл до бесконечности, если timeoutMs<0, то пытаемся открыть файл один раз
        /// </summary>
        public static bool waitForLockedFile(string file, int timeoutMs) {
            while (true) {
                try {
                    // A file counts as free once it can be opened for writing, and it is closed at
                    // once; File.OpenWrite also creates a missing file, so an absent file counts
                    // as free.
                    using (FileStream fs = File.OpenWrite(file)) {
                        return true;
                    }
                } catch {
                }
                if (timeoutMs == 0) Thread.Sleep(100);
                else if (timeoutMs > 0) {
                    Thread.Sleep(100);
                    timeoutMs -= 100;
                    // Landing exactly on zero would switch to the endless mode, so it is pushed to
                    // -1 and the next failed attempt returns false. Example: 200 ms gives attempts
                    // at 0, 100 and 200 ms, then false; 250 ms steps through 150, 50 and -50,
                    // giving four attempts.
                    if (timeoutMs == 0) timeoutMs--;
                } else
                    return false;

            }
        }

        public static bool waitForLockedFile(string file) {
            return waitForLockedFile(file, 0);
        }


        /// <summary>
        /// Признак того, что в системе запущено основное приложение
        /// </summary>
        public static bool isMainAppMutexActive(string mainAppMutex) {
            try {
                Mutex mutex = new Mutex(false, mainAppMutex);
                // If another owner holds the named mutex, the 100 ms wait fails, which counts as
                // the main application running; if this process gets the mutex, it is released at
                // once so the probe leaves nothing held.
                if (!mutex.WaitOne(100, false)) {
                    return true;
                } else
                    mutex.ReleaseMutex();
            } catch {
                return true; //если мьютекс не удается создать или получить, то лучше считать, что главное приложение с данным GUID'ом запущено 
            }
            return false;
        }

        internal static bool showConfirmDlg(string message) {
            bool answer = showMsgBox(message, MessageBoxIcon.Question, MessageBoxButtons.OKCancel) == DialogResult.OK;
            RennefenLogger.info(message + "=>" + answer);
            return answer;
        }

        /// <summary>
        /// Ожидает не более 5 секунд, пока основное приложение не освободит указанный мьютекс.
        /// Возвращает true, если мьютекс освободился
        /// </summary>
        public static bool waitForMutex(string mainAppMutex) {
            // Up to 50 polls. Each poll may wait 100 ms inside isMainAppMutexActive before its own
            // 100 ms sleep, so the real wait can approach 10 seconds rather than 5.
            int timeoutMs = 5000;
            while (timeoutMs > 0) {
                if (!isMainAppMutexActive(mainAppMutex)) {
                    return true;
                }
                Thread.Sleep(100);
                timeoutMs -= 100;
            }
            return false;
        }

        public static void showMessage(string message) {
            RennefenLogger.info(message);
            showMsgBox(message, MessageBoxIcon.Asterisk, MessageBoxButtons.OK);
        }

        public static DialogResult showWarningMessage(string message, MessageBoxButtons buttons = MessageBoxButtons.OK) {
            RennefenLogger.warn(message);
            return showMsgBox(message, MessageBoxIcon.Exclamation, buttons);
        }

        public static void showErrorMessage(string message, Exception ex) {
            RennefenLogger.error(message, ex);
            showMsgBox(message + ":\r\n" + ex.Message, MessageBoxIcon.Error, MessageBoxButtons.OK);
        }

        internal static void showErrorMessage(string message) {
            RennefenLogger.error(message);
            showMsgBox(message, MessageBoxIcon.Error, MessageBoxButtons.OK);
        }


        /// <summary>
        /// Загружает битмап из файла, копируя его, таким образом, выпускает его из файла сразу же - после загрузки
        /// </summary>
        public static Bitmap loadBitmapNoLock(string filename) {
            try {
                // The copy is a separate in-memory bitmap, so disposing the file-backed original
                // at the end of the using block releases the file. Any failure yields a blank
                // 16x16 bitmap instead of an exception.
                using (Bitmap bmpLocked = new Bitmap(filename))
                    return new Bitmap(bmpLocked);
            } catch {
                return new Bitmap(16, 16);
            }
        }

        internal static bool showErrorDlg(string message) {
            bool answer = showMsgBox(message, MessageBoxIcon.Error, MessageBoxButtons.OKCancel) == DialogResult.OK;
            RennefenLogger.error(message + "=>" + answer);
            return answer;
        }


        public static DialogResult showMsgBox(string message, MessageBoxIcon icon = MessageBoxIcon.Information, MessageBoxButtons buttons = MessageBoxButtons.OK) {
            // The active form becomes the dialog owner. When the call comes from another thread,
            // InvokeRequired is set and the box is shown through Invoke on the form's thread.
            Form frm = System.Windows.Forms.Form.ActiveForm;

            DialogResult dr = DialogResult.None;
            string title = "Утилита диагностики";

            MethodInvoker dlg = delegate {
                dr = MessageBox.Show(System.Windows.Forms.Form.ActiveForm, message, title, buttons, icon);
            };

            try {
                if (frm != null && frm.Visible && !frm.Disposing && frm.InvokeRequired) {
                    // Invoke is synchronous, so the closure has already assigned dr when it is
                    // returned below.
                    frm.Invoke(dlg);
                } else
                    dr = MessageBox.Show(frm, message, title, buttons, icon);
            } catch (Exception) {
                dr = MessageBox.Show(null, message, title, buttons, icon);
            }

            return dr;
        }

        //Отображение хода длительных операций с помощью метки и прогрессбара главной формы

        #region progress form

        public static Label ProgressLabel;
        public static ProgressBar PBar;
        public static string ProductName;
        public static string ProductVersion;

        public static void hideProgressForm() {
            try {
                ProgressLabel.Visible = false;
                PBar.Value = 0;
                PBar.Style = ProgressBarStyle.Continuous;
            } catch {
            }
        }

        internal static void showProgressForm(string text, int value) {
            try {
                ProgressLabel.Text = text;
                ProgressLabel.Visible = true;

                // Negative values, and values of 100 or more, switch the bar to Marquee for work
                // of unknown length, as the database routines do with -1. Values from 0 to 99 set
                // a real position; for example, the checklist loop over 3 files sends 0, 33 and
                // 66.
                if (value < 0 || value >= 100) {
                    if (PBar.Style != ProgressBarStyle.Marquee)
                        PBar.Style = ProgressBarStyle.Marquee;
                } else {
                    if (PBar.Style != ProgressBarStyle.Continuous)
                        PBar.Style = ProgressBarStyle.Continuous;
                    PBar.Value = value;
                }

                // Pumps pending window messages so the label and bar repaint while the caller
                // keeps the UI thread busy; other queued UI events can also run here.
                Application.DoEvents();
            } catch {
            }
        }
        #endregion
    }

}
