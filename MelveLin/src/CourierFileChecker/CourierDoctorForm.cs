/*
 * Runs the diagnostic utility window. On load it sets up images and the shared progress display in
 * GUIUtils, opens local HTML pages in the browsers, and reads the checklist version and product
 * name. Switching tabs reloads the settings view or reruns the system-info and file-version checks
 * through their buttons. Links in the main and database pages are handled in Navigating: they
 * either switch tabs or run an SQL CE operation. The Stop button calls the cancel action that the
 * file check installs. The critical-operation flag blocks closing while a database operation runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelveLin.util;

namespace CourierFileChecker
{
	public partial class CourierDoctorForm : Form
	{
		/// <summary>
		/// Set by CheckFileBtn_Click to cancel its FileVersionChecker and mark the run as
		/// user-cancelled; buttonStop_Click calls it only when it is not null.
		/// </summary>
		private Action cancelBtnAction = null;
		/// <summary>
		/// Set to true by MainBrowser_Navigating just before it changes the tab, and set back to
		/// false at the end of tabControl1_SelectedIndexChanged.
		/// </summary>
		private bool isHyperLinkPressed = false;
		/// <summary>
		/// True only while a #SQLCE_ operation runs; while it is true,
		/// CourierDoctorForm_FormClosing refuses to close the form.
		/// </summary>
		private bool isCriticalOperationInProgress = false;

		public CourierDoctorForm()
		{
			InitializeComponent();
		}

		private void CloseBtn_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.tabControl1.SelectedIndex = 0;

			// --- Инициализация ---
			//Загружаем логотип из файла:
			try
			{
				// Every step up to the navigations shares this try, so an exception at any point
				// skips all later steps in it, including the progress-bar wiring and the page
				// loads.
				this.LogoBox.Image = GUIUtils.loadBitmapNoLock(Application.StartupPath + "/images/logosmall.png");

				//Инициализируем ProgressBar
				GUIUtils.PBar = this.progressBar;
				// GUIUtils keeps these two controls as shared static targets for progress display,
				// so they must be assigned before any operation that reports progress.
				GUIUtils.ProgressLabel = this.ProgressLabel;
				GUIUtils.hideProgressForm();

				//добавляем картинки:
				this.CheckFileBtn.Image = this.DiagInfoBtn.Image =
				GUIUtils.loadBitmapNoLock(Application.StartupPath + "/images/16x16/reload.png");

				this.CloseBtn.Image = GUIUtils.loadBitmapNoLock(Application.StartupPath + "/images/16x16/cancel.png");
				this.buttonStop.Image = GUIUtils.loadBitmapNoLock(Application.StartupPath + "/images/16x16/stop.png");

				//Иконка формы:
				try
				{
					// If the icon can't be extracted, the form keeps its default icon.
					this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
				}
				catch { }

				try
				{
					this.MainBrowser.Navigate("file://" + Application.StartupPath + "/html/CourierDoctorMainPage.htm");
					this.DiagInfoBox.Navigate("file://" + Application.StartupPath + "/html/CourierDoctorPressStart.htm");
					this.SQLDBBrowser.Navigate("file://" + Application.StartupPath + "/html/CourierDoctorDBPage.htm");
				}
				catch { }
			}
			catch (Exception)
			{
			}


			//Определим версию CheckList.xml
			try
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load("checklist.xml");
				// A missing file, missing root node or missing attribute throws here, and the
				// catch falls back to the placeholder. The relative path is resolved against the
				// current working directory, not StartupPath.
				GUIUtils.ProductVersion = doc.SelectSingleNode("/CheckList").Attributes["Version"].Value;
			}
			catch
			{
				GUIUtils.ProductVersion = "<Не удалось определить!>";
			}

			//Определим название продукта из файла настроек
			try
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load(GUIUtils.SETTINGS_PATH);
				// The name comes from the name attribute of the first ProductInfo element in the
				// settings file.
				GUIUtils.ProductName = MelveLin.util.XmlUtil.getAttrValue(MelveLin.util.XmlUtil.getFirstSubnodeByTag(doc.DocumentElement, "ProductInfo"), "name");
			}
			catch
			{
				GUIUtils.ProductName = "<Не удалось определить!>";
			}

			this.Text = "Диагностическая утилита ПО " + GUIUtils.ProductName;

			CheckListVersLabel.Text = "Версия CheckList.xml: " + GUIUtils.ProductVersion;
		}

		private void CheckFileBtn_Click(object sender, System.EventArgs e)
		{
			// The tabs are locked and Close is swapped for Stop during the check; the finally
			// block always undoes this, even after an error.
			this.tabControl1.Enabled = false;
			this.CloseBtn.Visible = false;
			this.buttonStop.Visible = true;

			try
			{
				//Задаём действия по кнопке остановки:
				FileVersionChecker fvc = new FileVersionChecker();
				bool isUserCancelled = false;

				// The closure captures fvc and the local isUserCancelled, so a Stop click lets the
				// code below, after checkFileVersions returns, tell a cancelled run from a real
				// failure.
				this.cancelBtnAction = delegate()
				{
					fvc.cancel();
					isUserCancelled = true;
				};

				//---------------------------------------

				fvc.logBox = fileCheckBox;
				this.CheckListVersLabel.Text = "Версия CheckList.xml: " + GUIUtils.ProductVersion;

				//Проверяем результат модуля:
				if (fvc.checkFileVersions()) //Ошибок не найдено
				{
					GUIUtils.showMessage("Ошибок при сверке не обнаружено!");
				}
				else //Есть ошибки!
				{
					string str = "";
					// Each error is logged as a warning and added to the text as its own
					// CRLF-terminated line; the text then replaces the log box content.
					foreach (string err in fvc.errors)
					{
						RennefenLogger.warn(err);
						str += err + "\r\n";
					}
					fileCheckBox.Text = str;

					if (isUserCancelled)
						GUIUtils.showWarningMessage("Процесс сверки был прерван по желанию пользователя!\r\nВозможно не все ошибки были обнаружены.",
							MessageBoxButtons.OK);
					else
						GUIUtils.showWarningMessage("Обнаружены ошибки, они перечислены в текстовом окне и записаны в лог приложения.",
							MessageBoxButtons.OK);
				}

				//Обновим версию CheckList.xml на основании данных, полученных при сверке:
				GUIUtils.ProductVersion = fvc.CheckListVersion;
				// The label now shows the version the checker read, not the one read at load.
				this.CheckListVersLabel.Text = "Версия CheckList.xml: " + GUIUtils.ProductVersion;
			}
			catch (Exception ex)
			{
				GUIUtils.showErrorMessage("Ошибка сверки файлов", ex);
			}
			finally
			{
				this.tabControl1.Enabled = true;
				this.CloseBtn.Visible = true;
				this.buttonStop.Visible = false;
			}
		}

		private void DiagInfoBtn_Click(object sender, System.EventArgs e)
		{
			this.tabControl1.Enabled = false;

			try
			{
				//Загружаем информацию о системе:
				this.DiagInfoBox.DocumentText = "";
				// Clearing DocumentText first blanks the old report; afterwards the browser is
				// pointed at tmp/sysinfo.htm under StartupPath.
				DiagInfo di = new DiagInfo(); //Инициализируем
				di.run();

				this.DiagInfoBox.Url = new System.Uri("file://" + Application.StartupPath + "/tmp/sysinfo.htm");
			}
			catch (Exception ex)
			{
				GUIUtils.showErrorMessage("Ошибка сверки файлов", ex);
			}
			finally
			{
				this.tabControl1.Enabled = true;
			}
		}

		/// <summary>
		/// Each visit to the system-info or file-version tab simulates its refresh button, so the
		/// check reruns on every switch.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			//Загружаем содержимое файла настроек для просмотра:
			if (this.tabControl1.SelectedTab == this.SettingsPage)
			{
				try
				{
					this.SettingsBox.Navigate("file://" + Application.StartupPath + "/config/settings.xml");
				}
				catch (Exception ex)
				{
					GUIUtils.showErrorMessage("Не удалось загрузить файл настроек для просмотра", ex);
				}
			}

			if (this.tabControl1.SelectedTab == this.DiagInfoPage)
			{
				this.DiagInfoBtn.PerformClick();
			}

			if (this.tabControl1.SelectedTab == this.FileVersPage)
			{
				this.CheckFileBtn.PerformClick();
			}

			this.isHyperLinkPressed = false;
		}

		#region Обработка гиперссылок

		private void MainBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			try
			{
				// For example, a link ending in #FileVersPage selects the tab whose Name is
				// FileVersPage; the navigation is then cancelled, so the main page stays loaded.
				if (e.Url.Fragment.StartsWith("#"))
				{
					string urlId = e.Url.Fragment.Substring(1);

					this.isHyperLinkPressed = true;
					this.tabControl1.SelectedIndex = this.tabControl1.TabPages.IndexOfKey(urlId);

					e.Cancel = true;
				}
			}
			catch
			{
			}
		}

		private void SQLDBBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			try
			{
				// Uppercasing makes matching case-insensitive, so #sqlce_verify runs the same as
				// #SQLCE_VERIFY. An unrecognised #SQLCE_ suffix still cancels the navigation and
				// briefly locks the UI, but runs nothing.
				string urlStr = e.Url.Fragment.ToUpper();

				if (urlStr.StartsWith("#"))
				{
					if (urlStr.StartsWith("#SQLCE_"))
					{
						e.Cancel = true;
						this.isCriticalOperationInProgress = true;

						this.tabControl1.Enabled = false;
						this.CloseBtn.Enabled = false;

						try
						{
							if (urlStr.Equals("#SQLCE_VERIFY"))
							{
								SQLCEDBUtils.verifyDB(false);
							}
							else if (urlStr.Equals("#SQLCE_COMPACT"))
							{
								SQLCEDBUtils.compactDB();
							}
							else if (urlStr.Equals("#SQLCE_REPAIR"))
							{
								SQLCEDBUtils.repairDB();
							}
							else if (urlStr.Equals("#SQLCE_BACKUP"))
							{
								SQLCEDBUtils.backupDB(true);
							}
						}
						catch (Exception ex)
						{
							GUIUtils.showErrorMessage("Ошибка работы с БД", ex);
						}
						finally
						{
							this.tabControl1.Enabled = true;
							this.CloseBtn.Enabled = true;

							this.isCriticalOperationInProgress = false;
						}
					} //#SQLCE_...
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Обработка закрытия формы

		/// <summary>
		/// Setting e.Cancel keeps the form open until the running database operation's finally
		/// block clears the flag.
		/// </summary>
		private void CourierDoctorForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.isCriticalOperationInProgress)
			{
				GUIUtils.showWarningMessage("Извините, сейчас выполняется критическая операция, прерывание которой может привести к порче ПО и данных.\r\nПожалуйста, дождитесь ее завершения!",
					MessageBoxButtons.OK);
				e.Cancel = true;
			}
		}

		#endregion

		#region Обработка кнопок

		private void buttonStop_Click(object sender, EventArgs e)
		{
			if (this.cancelBtnAction != null)
				this.cancelBtnAction();
		}

		#endregion
	}
}
