/*
 * Shows a modal dialog that lists the current user's certificates from the application database
 * and returns the ones the user picks. fillCertList reads each stored certificate, hides
 * out-of-date or revoked ones unless asked to show all, checks each against the CurrentUser "My"
 * store, and marks it with an icon, colour and tooltip. chooseCertificates fills the list, shows
 * the dialog and collects the CourierCert objects attached to the selected rows. The OK handler
 * then acts on the row icons: it can refuse a row, install the certificate into the store, or bind
 * it to key media and refill the list before the dialog may close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;

using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using Courier.NET.Services;

namespace Courier.NET {
    /// <summary>
    /// Each chooseCertificates overload calls fillCertList before ShowDialog, so the list is ready
    /// when the dialog opens; the form can be refilled later from its own click handlers.
    /// </summary>
    public class ChooseCertForm : MelveLin.w7.GlassedPanelsForm {
        /// <summary>
        /// Kept from the last fillCertList call so that the refills triggered by clicks reuse the
        /// same exclusion list.
        /// </summary>
        protected System.Collections.Generic.List<string> certsToExclude;

        /// <summary>
        /// Показывать в таблице кастомные данные
        /// </summary>
        public bool showExtraColumnInfo = false;

        /// <summary>
        /// Отпечатки сертификатов, которые следует отображать (при включенных кастомных данных)
        /// </summary>
        public System.Collections.Generic.List<string> certsToDisplay;

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        public Courier.NET.VisualComponents.ComitaListView CertList;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private WindowsFormsAero.ThemeText.ThemedLabel themedLabel2;
        private WindowsFormsAero.ThemeText.ThemedLabel themedLabel3;
        private System.Windows.Forms.Panel panel4;
        public WindowsFormsAero.ThemeText.ThemedLabel showAllCertsLabel;
        public System.Windows.Forms.Panel panel3;

        /// <summary>
        /// Field initializers run before the constructor body, so this is already set when the
        /// constructor assigns the list's image list.
        /// </summary>
        protected CourierGUI gui = CourierEngine.Instance.getGUI();

        /// <summary>
        /// These indexes are static and shared by every instance; each constructor overwrites them.
        /// button2_Click tells row states apart by comparing ImageIndex against them, so they must
        /// stay the same between a fill and an OK click. Revoked rows reuse IMG_INDEX_EXPIRED.
        /// </summary>
        public static int IMG_INDEX_HAS_KEY_MEDIA = -1; //иконка сертификата с привязанным ключевым носителем
        public static int IMG_INDEX_NO_KEY_MEDIA = -1; //иконка сертификата без привязанного ключевого носителя
        public static int IMG_INDEX_NOT_IN_STORE = -1; //иконка сертификата, не установленного в хранилище "личные"
        public static int IMG_INDEX_EXPIRED = -1; //просроченный сертификат
		public ChooseCertForm() {
			//
			// Требуется для поддержки Конструктора Windows Forms
			//
			InitializeComponent();

            // The image list has to be in place before setImageIndexes and fillCertList assign
            // indexes into it.
            CertList.SmallImageList = gui.getSmallIconImageList();

            setImageIndexes();

            // Failures while loading images or colours are swallowed, so a missing icon does not
            // stop the dialog from opening; in design mode none of this runs.
            try {
                if (!this.DesignMode) {
                    this.pictureBox1.Image = (Image)MelveLin.GUI.GenericArmGUI.iconsCache.getIcon("usb.png", 64);

                    this.panel1.BackgroundImage = MelveLin.GUI.GenericArmGUI.ToolbarGradientImage;
                    this.panel2.BackgroundImage = MelveLin.GUI.GenericArmGUI.ToolbarGradientImage;

                    this.okBtn.Image = MelveLin.GUI.GenericArmGUI.OKBtnImg;
                    this.cancelBtn.Image = MelveLin.GUI.GenericArmGUI.CancelBtnImg;

                    MelveLin.GUI.GenericArmGUI.setListViewColors(CertList);

                    // Borrows the icon of the first open form, if there is one.
                    if (Application.OpenForms.Count > 0) {
                        this.Icon = Application.OpenForms[0].Icon;
                    }
                }
            } catch {
            }
		}

        /// <summary>
        /// Looks each small icon up by file name in the shared GUI instance and stores its index in
        /// the static fields used when filling and checking rows.
        /// </summary>
        public static void setImageIndexes() {
            MelveLin.GUI.GenericArmGUI instance = MelveLin.GUI.GenericArmGUI.getInstance();
            IMG_INDEX_HAS_KEY_MEDIA = instance.getSmallIconIndex("usb.png");
            IMG_INDEX_NO_KEY_MEDIA = instance.getSmallIconIndex("yellowled.png");
            IMG_INDEX_NOT_IN_STORE = instance.getSmallIconIndex("messagebox_warning.png");
            IMG_INDEX_EXPIRED = instance.getSmallIconIndex("editdelete.png");
        }

        /// <summary>
        /// Rebuilds the list from scratch. Rows are read from the database for the current user and
        /// filtered. Each surviving row carries its CourierCert in Tag for the caller. Only rows
        /// not in the exclusion list get a state icon and can be preselected.
        /// </summary>
        public void fillCertList(System.Collections.Generic.List<string> certsToExclude, bool showAllCerts, LoadCertHandler loadCertHandler) {
            CertList.Items.Clear();
            this.certsToExclude = certsToExclude;
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            // Disabled on every fill and turned on below as soon as one certificate is hidden;
            // chooseCertificates reads it to pick its empty-list message.
            this.showAllCertsLabel.Enabled = false;
            try {
                CourierCert dummy = new CourierCert(CourierEngine.Instance.getDBConnection());
                bool atLeastOneSelected = false;
                string sql = "CERT_USER_ID = {0}";
                if (certsToDisplay!=null && certsToDisplay.Count>0) {
                    sql = "CERT_USER_ID = {0}";
                }
                // The reader is disposed by the using block; the "" argument is passed to getAll
                // unchanged.
                using (System.Data.Common.DbDataReader reader = dummy.getAll(string.Format(sql, CourierEngine.Instance.User.Id), "")) {
                    while (reader.Read()) {
                        // The certificate is rebuilt from the stored bytes. The same reader row is
                        // then read into a CourierCert for the thumbprint, rights, revocation flag
                        // and owner details.
                        X509Certificate2 crt = getCert(reader);
                        CourierCert oldCert = new CourierCert(CourierEngine.Instance.getDBConnection());
                        oldCert.read(reader);
                        // When extra columns are on and certsToDisplay is not empty, only the
                        // thumbprints it lists are shown.
                        if (showExtraColumnInfo && certsToDisplay.Count>0 && !certsToDisplay.Contains(oldCert.Thumbprint)) continue;
                        System.Collections.Generic.Dictionary<string, string> subjectParsed = MelveLin.util.ASN1Parser.parse(crt.Subject);
                        string name = MelveLin.util.ASN1Parser.getName(subjectParsed);
                        // A certificate counts as expired when now falls outside [NotBefore,
                        // NotAfter]. This includes one that is not valid yet.
                        bool expired = DateTime.Now > crt.NotAfter || DateTime.Now < crt.NotBefore;
                        // With showAllCerts false, an expired or revoked row is skipped. The first
                        // such skip enables showAllCertsLabel. Both branches continue, so the
                        // result is the same either way.
                        if (!showAllCerts && (expired || oldCert.IsRevoked)) {
                            if (showAllCertsLabel.Enabled) {
                                continue;
                            } else {
                                showAllCertsLabel.Enabled = true;
                                continue;
                            }
                        }
                        // Sub-items are added in column order: name, rights, issued, valid to,
                        // thumbprint.
                        ListViewItem item = CertList.Items.Add(name);
                        item.SubItems.Add(CourierEngine.Instance.SignRights.getSignRightsString(oldCert.SignRights));
                        item.SubItems.Add(crt.NotBefore.ToShortDateString());
                        item.SubItems.Add(crt.NotAfter.ToShortDateString());
                        item.SubItems.Add(crt.Thumbprint);
                        if (showExtraColumnInfo) {
                            try {
                                // If the request status lookup throws, the error is logged and a
                                // fixed "request not created" text goes into the column instead,
                                // so the row is still shown.
                                string certRequestStatus = CertRequestStore.cerStatus(CertRequestStore.getCertNode(crt.Thumbprint,true));
                                item.SubItems.Add(certRequestStatus);
                            }
                            catch (Exception ex) {
                                MelveLin.util.ComitaLogger.warn("При заполнении кастомной формы выбора сетификата произошла ошибка получения статуса запроса сертификата: " + ex.Message, false);
                                item.SubItems.Add("Запрос не создан");
                            }
                        }

                        item.Tag = oldCert;
                        item.ToolTipText = oldCert.OwnerFIO + "\r\n" + oldCert.OwnerPosition + " в " + oldCert.OwnerCompany + "\r\n" + oldCert.StartDate + " - " + oldCert.EndDate;
                        bool showCert = true;
                        // The handler can edit the row and returns whether to keep it. A false
                        // result removes the row only when showAllCerts is false.
                        if (loadCertHandler != null) {
                            showCert = loadCertHandler(item, oldCert, crt);
                        }
                        if (!showCert && !showAllCerts) {
                            item.Remove();
                            continue;
                        }

                        // Thumbprints are upper-cased before the lookup, so excluded thumbprints
                        // must be given in upper case to match. Excluded rows stay visible but get
                        // no icon and are never preselected.
                        if (certsToExclude==null || !certsToExclude.Contains(oldCert.Thumbprint.ToUpper())) {
                            //selectable cert
                            X509Certificate2Collection mystore = store.Certificates.Find(X509FindType.FindByThumbprint, crt.Thumbprint, false);
                            // Checks run in a fixed order and the first match wins. A certificate
                            // missing from the personal store gets the NOT_IN_STORE icon even if
                            // it is also expired or revoked. Clicking OK on it then offers
                            // installation rather than the expiry warning.
                            if (mystore.Count == 0) {
                                item.ImageIndex = IMG_INDEX_NOT_IN_STORE;
                                item.ToolTipText += "\r\nЭтот сертификат отсутствует в хранилище \"Личные\" (может привести к проблемам подписи и шифрования)";
                            } else if (expired) {
                                item.ImageIndex = IMG_INDEX_EXPIRED;
                                item.ForeColor = Color.Gray;
                                item.UseItemStyleForSubItems = true;
                                item.ToolTipText += "\r\nЭтот сертификат ПРОСРОЧЕН";
                            } else if (oldCert.IsRevoked) {
                                item.ImageIndex = IMG_INDEX_EXPIRED;
                                item.ForeColor = Color.Red;
                                item.UseItemStyleForSubItems = true;
                                item.ToolTipText += "\r\nЭтот сертификат ОТОЗВАН";
                            } else if (mystore[0].HasPrivateKey) {
                                // Only the first usable certificate with a private key is
                                // preselected, so the dialog opens with at most one row selected.
                                if (!atLeastOneSelected) item.Selected = true;
                                item.ImageIndex = IMG_INDEX_HAS_KEY_MEDIA;
                                item.ToolTipText += "\r\nСертификат привязан к ключевому носителю";
                                atLeastOneSelected = true;
                            } else {
                                item.ImageIndex = IMG_INDEX_NO_KEY_MEDIA;
                                item.ToolTipText += "\r\nЭтот сертификат не привязан к ключевому носителю (может привести к проблемам подписи и шифрования)";
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // Any exception stops the fill and is shown to the user. Rows added before the
                // failure stay in the list.
                gui.showErrorMessage("Ошибка заполнения списка сертификатов",ex);
            }
            // The store is closed after the try block, on both the normal and the error path.
            store.Close();
            CertList.Focus();
        }

        /// <summary>
        /// Writes the CERT_FILE column bytes to a temporary file and loads the certificate from
        /// that path. The file is deleted after loading. The column must hold a byte array, or the
        /// cast throws.
        /// </summary>
        public static X509Certificate2 getCert(System.Data.Common.DbDataReader reader) {
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(file, (byte[])reader["CERT_FILE"]);
            X509Certificate2 crt = new X509Certificate2(file);
            System.IO.File.Delete(file);
            return crt;
        }

        /// <summary>
        /// Uses no exclusion list and no handler, and delegates to the four-argument overload.
        /// </summary>
        public System.Collections.Generic.List<CourierCert> chooseCertificates(string caption, bool multipleChoice) {
            return this.chooseCertificates(caption, multipleChoice, (System.Collections.Generic.List<string>)null, (LoadCertHandler)null);
        }

        public System.Collections.Generic.List<CourierCert> chooseCertificates(string caption, bool multipleChoice, LoadCertHandler loadCertHandler) {
            return this.chooseCertificates(caption, multipleChoice, (System.Collections.Generic.List<string>)null, loadCertHandler);
        }

        /// <summary>
        /// Returns null when the filled list is empty (after a warning) or when the dialog closes
        /// without OK. Otherwise it returns the Tags of the rows selected at that moment, in list
        /// order.
        /// </summary>
        public System.Collections.Generic.List<CourierCert> chooseCertificates(string caption, bool multipleChoice, System.Collections.Generic.List<string> certsToExclude, LoadCertHandler loadCertHandler) {
            fillCertList(certsToExclude,false,loadCertHandler);

            if (CertList.Items.Count == 0) {
                // The enabled state of showAllCertsLabel shows whether anything was hidden as
                // expired or revoked. It decides which explanation the user sees.
                string message = "Список доступных сертификатов пуст!\r\nЭто может быть вызвано следующими причинами:\r\n" +
                    (showAllCertsLabel.Enabled
                        ? "- Ваши сертификат(ы) просрочены или отозваны\r\n" +
                            "Нажмите на кнопку \"Настройки\", потом выберите пункт \"Мои организация (абонент)\", на закладке \"Сертификаты\" добавьте свой сертификат через кнопку \"Добавить из Личных\" и укажите ему полномочия с помощью правой клавиши мыши.\r\nТакже, не забудьте удалить неактуальные/просроченные сертификаты."

                        : "- не задано ни одного сертификата подписи для Вас (с необходимыми полномочиями).\r\n" +
                            "Нажмите на кнопку \"Настройки\", потом выберите пункт \"Мои организация (абонент)\", на закладке \"Сертификаты\" добавьте свой сертификат через кнопку \"Добавить из Личных\" и укажите ему полномочия с помощью правой клавиши мыши.");
                // Adds a note when an exclusion list was given, since excluded certificates may be
                // why nothing is usable.
                if (certsToExclude!=null && certsToExclude.Count>0) {
                    message += "\r\nВаши сертификаты уже использованы для операций с выбранными документами и потому исключены из списка (возможно, документ должен быть подписан кем-то еще?)";
                }
                gui.showWarningMessage(message);
                return null;
            }
            // MultiSelect is set after filling, so the preselection done in fillCertList is a
            // single row either way.
            CertList.MultiSelect = multipleChoice;
            this.Text = caption;
            if (ShowDialog() != DialogResult.OK) {
                return null;
            }
            System.Collections.Generic.List<CourierCert> certs = new System.Collections.Generic.List<CourierCert>();
            foreach (ListViewItem item in CertList.Items) {
                if (item.Selected) {
                    certs.Add(item.Tag as CourierCert);
                }
            }
            return certs;
        }

        /// <summary>
        /// Unlike the four-argument overload, this one does not warn on an empty list. It opens the
        /// dialog anyway and returns null only when the dialog is cancelled.
        /// </summary>
        public System.Collections.Generic.List<CourierCert> chooseCertificates(string caption, bool multipleChoice, System.Collections.Generic.List<string> certsToExclude) {
            fillCertList(certsToExclude,false,null);
            CertList.MultiSelect = multipleChoice;
            this.Text = caption;
            if (ShowDialog() != DialogResult.OK) {
                return null;
            }
            System.Collections.Generic.List<CourierCert> certs = new System.Collections.Generic.List<CourierCert>();
            foreach (ListViewItem item in CertList.Items) {
                if (item.Selected) {
                    certs.Add(item.Tag as CourierCert);
                }
            }
            return certs;
        }

        /// <summary>
        /// Handles OK, and Enter through AcceptButton. Selected rows are checked in order. The
        /// first row whose icon marks a problem stops the close by returning; that row is usually
        /// deselected first. The form closes with OK only if every selected row passes. Rows still
        /// selected then make up the result.
        /// </summary>
        private void button2_Click(object sender, EventArgs e) {
            if (CertList.SelectedItems.Count == 0) {
                return;
            }
            foreach (ListViewItem item in CertList.SelectedItems) {
                // An expired or revoked row is deselected. The message comes from the database
                // dates: if they are past or not yet started, it says so. If a date is missing,
                // the catch shows a general message. A row revoked but in date gets no message,
                // yet still blocks closing.
                if (item.ImageIndex == IMG_INDEX_EXPIRED) {
                    //просроченный сертификат
                    CourierCert cc = (CourierCert)item.Tag;
                    item.Selected = false;
                    try {
                        DateTime endDate = cc.EndDate.Value;
                        if (endDate.CompareTo(DateTime.Now) < 0) {
                            gui.showWarningMessage("Срок действия сертификата \"" + item.Text + "\" закончился " + endDate.ToString("dd.MM.yyyy HH:mm:ss") + "!");
                            return;
                        }
                        endDate = cc.StartDate.Value;
                        if (endDate.CompareTo(DateTime.Now) > 0) {
                            gui.showWarningMessage("Срок действия сертификата \"" + item.Text + "\" начнется с " + endDate.ToString("dd.MM.yyyy HH:mm:ss") + "!");
                            return;
                        }
                    } catch {
                        gui.showWarningMessage("Срок действия сертификата \"" + item.Text + "\" закончился или еще не наступил!");
                    }
                    return;
                }
                // If the user declines, the row is deselected and closing stops. After an install
                // attempt, success or failure, the loop goes on to the next row. The row keeps its
                // old icon until the next fill.
                if (item.ImageIndex == IMG_INDEX_NOT_IN_STORE) {
                    bool result = gui.showWarningDlg("Сертификат \"" + item.Text + " не установлен в хранилище \"Личные\". Установить его?");
                    if (!result) {
                        item.Selected = false;
                        return;
                    }
                    CourierCert ccert = (CourierCert)item.Tag;
                    try {
                        MelveLin.util.CryptUtils.addCertToX509StoreMY(MelveLin.util.CryptUtils.getCertFromBytes(ccert.CertFile));
                    } catch (Exception ex) {
                        gui.showErrorMessage("Ошибка добавления сертификата в хранилище",ex);
                    }
                }
                // Binding is attempted once the user confirms the media is inserted. The list is
                // then refilled with showAllCerts false and no handler, so icons show the new
                // state. The refill clears the current selection, and the user has to pick again.
                if (item.ImageIndex == IMG_INDEX_NO_KEY_MEDIA) {
                    if (!gui.showWarningDlg("Сертификат \"" + item.Text + "\" не привязан к ключевому носителю. Произвести привязку?")) {
                        item.Selected = false;
                        return;
                    }
                    gui.showMessage("Пожалуйста, вставьте ключевой носитель (дискету, токен) в компьютер, и ТОЛЬКО ПОСЛЕ ЭТОГО нажмите ОК!");
                    CourierCert ccert = (CourierCert)item.Tag;
                    if (!MelveLin.util.CryptUtils.bindCertToKeyMedia(MelveLin.util.CryptUtils.getCertFromBytes(ccert.CertFile))) {
                        gui.showErrorMessage("Ошибка привязки ключевого носителя - убедитесь, что носитель вставлен (обратите внимание, есть ли признаки его активности в момент привязки)");
                    }
                    this.fillCertList(certsToExclude, false, null);
                    return;
                }
            }
            // Reached only when no selected row returned early, so at least one row is still
            // selected.
            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        /// <summary>
        /// Cancel closes with DialogResult.Cancel, which makes chooseCertificates return null.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ChooseCertForm_FormClosing(object sender, FormClosingEventArgs e) {

        }

        /// <summary>
        /// Opens the crypto FAQ under the Help folder next to the executable through the shell.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            MelveLin.engine.GenericArmEngine.viewInShell(@"file://"+System.Windows.Forms.Application.StartupPath+@"/Help/faq-crypto.htm");
        }

        /// <summary>
        /// Wired to both showAllCertsLabel.Click and panel3.Click. It refills with showAllCerts
        /// true and the stored exclusion list, but without any LoadCertHandler passed to the last
        /// fill.
        /// </summary>
        private void themedLabel1_Click(object sender, EventArgs e) {
            this.fillCertList(certsToExclude, true,null);
        }

        private void themedLabel2_Click(object sender, EventArgs e) {
            MelveLin.engine.GenericArmEngine.viewInShell(@"file://" + System.Windows.Forms.Application.StartupPath + @"/Help/faq-crypto.htm");
        }

        /// <summary>
        /// Refills with the same arguments as themedLabel1_Click.
        /// </summary>
        private void showAllCertsLabel_MouseClick(object sender, MouseEventArgs e) {
            this.fillCertList(certsToExclude, true, null);
        }

        private void label1_Click(object sender, EventArgs e) {
            gui.showMessage(@"dcdscdscdsc!");
        }

        #region прочие методы
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing) {
			// Disposes the designer-created components only when called through Dispose(), not
			// from a finalizer.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором Windows Forms
		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.showAllCertsLabel = new WindowsFormsAero.ThemeText.ThemedLabel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CertList = new Courier.NET.VisualComponents.ComitaListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panel2 = new System.Windows.Forms.Panel();
            this.themedLabel2 = new WindowsFormsAero.ThemeText.ThemedLabel();
            this.themedLabel3 = new WindowsFormsAero.ThemeText.ThemedLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.showAllCertsLabel);
            this.panel1.Controls.Add(this.okBtn);
            this.panel1.Controls.Add(this.cancelBtn);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 251);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(668, 48);
            this.panel1.TabIndex = 0;
            // 
            // showAllCertsLabel
            // 
            this.showAllCertsLabel.BackColor = System.Drawing.Color.Transparent;
            this.showAllCertsLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.showAllCertsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.showAllCertsLabel.ForeColor = System.Drawing.Color.Blue;
            this.showAllCertsLabel.GlowSize = 5;
            this.showAllCertsLabel.Location = new System.Drawing.Point(12, 13);
            this.showAllCertsLabel.Name = "showAllCertsLabel";
            this.showAllCertsLabel.Size = new System.Drawing.Size(422, 23);
            this.showAllCertsLabel.TabIndex = 3;
            this.showAllCertsLabel.Text = "Показать все мои сертификаты, включая просроченные и отозванные";
            this.showAllCertsLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.showAllCertsLabel.TextAlignVertical = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.showAllCertsLabel.Click += new System.EventHandler(this.themedLabel1_Click);
            this.showAllCertsLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.showAllCertsLabel_MouseClick);
            // 
            // okBtn
            // 
            this.okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okBtn.BackColor = System.Drawing.Color.Transparent;
            this.okBtn.Location = new System.Drawing.Point(500, 13);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "OK";
            this.okBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.button2_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(581, 13);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Отмена";
            this.cancelBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel3.Location = new System.Drawing.Point(12, 13);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(367, 23);
            this.panel3.TabIndex = 4;
            this.panel3.Click += new System.EventHandler(this.themedLabel1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CertList);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 77);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(668, 174);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Сертификаты";
            // 
            // CertList
            // 
            this.CertList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader5,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.CertList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CertList.EvenBackColor = System.Drawing.Color.Gainsboro;
            this.CertList.FullRowSelect = true;
            this.CertList.Location = new System.Drawing.Point(3, 16);
            this.CertList.Name = "CertList";
            this.CertList.OddBackColor = System.Drawing.Color.White;
            this.CertList.OwnerDraw = true;
            this.CertList.SelectedItemColor1 = System.Drawing.Color.Gold;
            this.CertList.SelectedItemColor2 = System.Drawing.Color.Yellow;
            this.CertList.ShowItemToolTips = true;
            this.CertList.Size = new System.Drawing.Size(662, 155);
            this.CertList.TabIndex = 0;
            this.CertList.UseCompatibleStateImageBehavior = false;
            this.CertList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ФИО";
            this.columnHeader1.Width = 151;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Полномочия";
            this.columnHeader5.Width = 110;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Выдан";
            this.columnHeader2.Width = 111;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Годен по";
            this.columnHeader3.Width = 102;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Отпечаток";
            this.columnHeader4.Width = 176;
            // 
            // panel2
            // 
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.themedLabel2);
            this.panel2.Controls.Add(this.themedLabel3);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(668, 77);
            this.panel2.TabIndex = 2;
            // 
            // themedLabel2
            // 
            this.themedLabel2.BackColor = System.Drawing.Color.Transparent;
            this.themedLabel2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.themedLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.themedLabel2.ForeColor = System.Drawing.Color.Blue;
            this.themedLabel2.GlowSize = 5;
            this.themedLabel2.Location = new System.Drawing.Point(73, 42);
            this.themedLabel2.Name = "themedLabel2";
            this.themedLabel2.Size = new System.Drawing.Size(306, 23);
            this.themedLabel2.TabIndex = 8;
            this.themedLabel2.Text = " Возникли проблемы с криптографией? Прочтите FAQ!";
            this.themedLabel2.TextAlignVertical = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.themedLabel2.Click += new System.EventHandler(this.themedLabel2_Click);
            // 
            // themedLabel3
            // 
            this.themedLabel3.BackColor = System.Drawing.Color.Transparent;
            this.themedLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.themedLabel3.ForeColor = System.Drawing.Color.Blue;
            this.themedLabel3.Location = new System.Drawing.Point(73, 9);
            this.themedLabel3.Name = "themedLabel3";
            this.themedLabel3.SingleLine = false;
            this.themedLabel3.Size = new System.Drawing.Size(592, 33);
            this.themedLabel3.TabIndex = 9;
            this.themedLabel3.Text = " Убедитесь, что ключевой носитель (дискета, eToken) выбранного сертификата подкл" +
    "ючен к компьютеру. ";
            this.themedLabel3.TextAlignVertical = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.themedLabel3.WordBreak = true;
            this.themedLabel3.WordEllipsis = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel4.Location = new System.Drawing.Point(73, 42);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(306, 23);
            this.panel4.TabIndex = 10;
            this.panel4.Click += new System.EventHandler(this.themedLabel2_Click);
            // 
            // ChooseCertForm
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(668, 299);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.GlassBottomPanel = this.panel1;
            this.GlassTopPanel = this.panel2;
            this.IsGlassEnabled = true;
            this.Name = "ChooseCertForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Выбор сертификатов";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChooseCertForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
    }
}
